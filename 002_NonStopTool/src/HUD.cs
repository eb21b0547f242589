/*
 * Keeps a screen-space UI element over a world unit by projecting the unit's point through the
 * game camera into viewport space and back out through the UI camera. Init must run before
 * SetInfo, which binds the unit and runs one OnUpdate. Each OnUpdate hides the element while the
 * unit is off screen, drops m_bActive once the unit is gone, dead or inactive, and otherwise
 * re-snaps the element while following is on.
 */
using UnityEngine;

/**
* @class    HUD
* @ingroup	KorGame
* @brief    
*/
public class HUD : MonoBehaviour
{
	// Target
	protected Unit m_Unit = null;		// !target needed for world hud.
	protected Camera m_GameCamera = null;	// !target needed for world hud.
	protected Camera m_UICamera = null;	// !target needed for world hud.
	protected Transform m_transform = null;

	protected bool m_bFollow = false;
	protected bool m_bActive = false;

	// Position
	protected Vector3 m_vStartPosition = Vector3.zero;

	// Wait
	float m_fWaitTime = 0;

	public virtual HUD_TYPE GetHUDType()
	{ 
		return HUD_TYPE.HUD_NONE;
	}

	public virtual void Init(Camera gameCamera, Camera uiCamera)
	{
		m_GameCamera = gameCamera;
		m_UICamera = uiCamera;
		m_transform = transform;
	}

	public void SetInfo(Unit unit, Vector3 vStartPos, bool bFollow)
	{
		m_Unit = unit;
		m_vStartPosition = CalcFollowPosition(m_transform, vStartPos);
		m_bActive = true;
		m_bFollow = bFollow;

		OnUpdate();
	}

	public virtual void OnLanguageChangeMode()
	{

	}

	public virtual void OnUpdate()
	{
		UpdateFollowVisible();

		if (m_Unit == null || m_Unit.IsDead() == true || m_Unit.m_bActive == false)
		{
			m_bActive = false;
			return;
		}

		if (m_bFollow == true)
		{
			CalcFollowPosition(m_transform, GetFollowUnitPosition());
		}
	}

	protected void UpdateFollowVisible()
	{
		if (m_bFollow == false || m_UICamera == null || m_GameCamera == null || m_Unit == null)
		{
			return;
		}

		Vector3 vCheckVisiblePos = m_GameCamera.WorldToViewportPoint(GetFollowUnitPosition());
		// Perspective cameras also need z > 0, since points behind the camera can still land
		// inside 0..1. The edges are exclusive.
		bool bInScreen = (m_GameCamera.orthographic == true || vCheckVisiblePos.z > 0) &&
			(vCheckVisiblePos.x > 0 && vCheckVisiblePos.x < 1) && (vCheckVisiblePos.y > 0 && vCheckVisiblePos.y < 1);

		RUITools.SetActive(this, bInScreen);
	}

	protected bool UpdateWaitTime()
	{
		m_fWaitTime -= Time.deltaTime;
		if(m_fWaitTime <= 0)
		{
			m_fWaitTime = 0;
			return true;
		}

		return false;
	}

	protected Vector3 CalcFollowPosition(Transform trans, Vector3 vTargetPos)
	{
		if (m_UICamera == null || m_GameCamera == null)
		{
			return Vector3.zero;
		}

		// WorldToViewportPoint는 0~1
		// ViewportToWorldPoint는 0~1242 500~770의 값을 가지고 있다.
		trans.position = m_UICamera.ViewportToWorldPoint(m_GameCamera.WorldToViewportPoint(vTargetPos));
		Vector3 vPos = trans.localPosition;
		// Snaps to whole UI units; for example, 12.7 becomes 12 and -3.2 becomes -4.
		vPos.x = Mathf.FloorToInt(vPos.x);
		vPos.y = Mathf.FloorToInt(vPos.y);

		// UI의 z좌표를 강제로 0으로 지정한다.( On Screen HUD )
		vPos.z = 0;
		trans.localPosition = vPos;
		return vPos;
	}

	// LocalPlayer || Monster
	protected Vector3 GetFollowUnitPosition()
	{
		// Targets the top of the unit's collision height, not its origin. m_Unit must not be null.
		return m_Unit.GetPosition() + Vector3.up * m_Unit.GetColHeight();
	}

	public Unit GetUnit()
	{
		return m_Unit;
	}

	public bool IsActive()
	{
		return m_bActive;
	}

	public virtual void SetActive(bool bActive)
	{
		// The unit is cleared either way, so SetInfo must run again before following resumes.
		m_Unit = null;
		RUITools.SetActive(this, bActive);
	}

	// Wait
	public void SetWaitTime(float fTime)
	{
		m_fWaitTime = fTime;
	}

	public float GetWaitTime()
	{
		return m_fWaitTime;
	}
}
