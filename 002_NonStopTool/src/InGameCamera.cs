/*
 * Makes a gameplay camera follow its target. Each update sets m_vOrgPos from the target position
 * before the base update runs.
 */
using UnityEngine;

public class InGameCamera : CameraBase
{
    public InGameCamera()
    {

    }

    public override CAMERA_TYPE GetCameraType()
    {
        return CAMERA_TYPE.CT_GAMEPLAY;
    }

    public override void Init(Transform owner, Unit target, float fHeightOffset)
    {
        base.Init(owner, target, fHeightOffset);
    }

    public override void OnUpdate()
    {
        if (m_Target == null)
        {
            return;
        }

        UpdateCameraPos();

        base.OnUpdate();
    }

    protected virtual void UpdateCameraPos()
    {
        Vector3 vTargetPos = m_Target.GetPosition();

        vTargetPos.y += m_fHeightOffset;

        // Moves back along m_vOrgDir by m_CalDist from the target point, which has been raised by
        // the height offset.
        m_vOrgPos = vTargetPos - m_vOrgDir * m_CalDist;
    }
}
