using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// 카메라 매니저
/// </summary>
public class CameraManager : MonoBehaviour
{
    public  Unit                target                 = null;                     // 타겟 유닛 
    private TerrainManager      m_getTerrainManager    = null;                     // 터레인 매니저
    public  Camera              m_InGameCamera         = null;                     // UI에서 사용하는 카메라
    private Transform           m_tranInGameCamera     = null;                     // UI에서 사용하는 카메라
    public  Transform           m_tranInGameCameraForUI = null;                    // UI곡테에서 사용하는 카메라
    public  Animation           m_AniCameraEffect   = null;                        // 카메라 이펙트 애니메이션
    private bool                m_bUseCameraForUI      = false;                    // UI곡테에서 사용여부

    public Transform            m_transEnvironmentEffectParent  = null;            // 환경이펙트 불러와질 부분
    private GameObject          m_objEvnironmentEffect          = null;            // 환경 이펙트

    private string              m_strEvnironmentEffectName      = string.Empty;         // 환경 이펙트 이름

    protected Transform         m_Trans                 = null;                     // 자신의 트랜스폼
    protected CameraBase               m_curCamera             = null;                     // 사용중인 카메라

    protected List<CameraBase>         m_listInGameCamera      = new List<CameraBase>();          // 게임 내 카메라 리스트

    protected Dictionary<string, AnimationState> m_AnimationStateList    = new Dictionary<string, AnimationState>();
    protected AnimationState    m_Ani_Current   = null;

    public  Fader               m_FaderCameraForUI = new Fader();                  // UI에서 사용하는 카메라를 보여주기 위한 Fader
    private Fader               m_faderDeadCameraEffect = new Fader();             // 죽는 연출을 위한 Fader

    private Vector3             m_vMoveDir      = Vector3.zero;                    // 이동 방향
    private Vector3             m_vMoveStart    = Vector3.zero;                    // 처음 위치
    //------ For Effect. ------------//
    public ColorCorrectionCurves          m_ColorCorrectionCurves = null;           // 색, 채도  등을 바꿀때 사용
    public VignetteAndChromaticAberration m_Vignette              = null;           // 주변부 흐려짐을 위해 사용
    private float                         m_fInitVignetteValue    = 0.0f;           // 초기 비네트 기본값
    //-------------------------------//

    private static CameraManager m_Instance = null;                                 // 카메라 매니져 인스턴스

    public static CameraManager Instance
    {
        get
        {
            // Searches the scene only while the cached instance is null, so a destroyed manager is
            // searched for again.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<CameraManager>();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        m_Trans = transform;


        // m_InGameCamera and m_Vignette must be assigned in the inspector, because Awake
        // dereferences them at once.
        m_tranInGameCamera = m_InGameCamera.transform;

        InGameCamera inGameCamera = new InGameCamera();
        inGameCamera.Init(m_Trans, target, 0f);
        m_listInGameCamera.Add(inGameCamera);
        m_curCamera = inGameCamera;
        // The same InGameCamera is added a second time, so the list holds it twice. LateUpdate
        // skips both entries because they equal m_curCamera.
        m_listInGameCamera.Add(inGameCamera);

        m_getTerrainManager = GameObject.FindObjectOfType<TerrainManager>();

        //-------------------------------------------------------//
        // For Effect.
        m_fInitVignetteValue = m_Vignette.intensity;
        //-------------------------------------------------------//
    }

    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        foreach(AnimationState item in m_AniCameraEffect)
        {
            // Adding a duplicate clip name to the dictionary throws, so each clip on the effect
            // animation needs its own name.
            m_AnimationStateList.Add(item.clip.name, item);
        }

        m_ColorCorrectionCurves.enabled = false;
    }

    /// <summary>
    /// 초기화 시 세팅해준다.
    /// </summary>
    /// <param name="unitTarget">타겟 유닛</param>
    /// <param name="vCameraDir">카메라 방향</param>
    /// <param name="fDist"></param>
    /// <param name="fHeightOffset"></param>
    public void Init(Unit unitTarget, Vector3 vCameraDir, float fDist, float fHeightOffset)
    {        
        target = unitTarget;
        // vCameraDir holds Euler angles in degrees, not a direction vector. The camera is placed
        // fDist back along the facing it produces.
        m_Trans.rotation = Quaternion.Euler(vCameraDir);
        Vector3 dir = m_Trans.rotation * Vector3.forward;
        if (target != null)
        {
            m_Trans.position = target.GetPosition() - dir * fDist;
        }

        m_curCamera.Init(m_Trans, target, fHeightOffset);
    }

    /// <summary>
    /// 타겟 변경 시 설정
    /// </summary>
    /// <param name="unitTarget"></param>
    public void ChangeTarget(Unit unitTarget)
    {
        // Rotates the camera about the vertical axis so it sits behind the new target. The cross
        // product's y sign picks which way to turn.
        Vector3 vUnitTargetDirection = -unitTarget.GetDirection();

        Vector3 vCameraDir = m_curCamera.m_vDir;

        vUnitTargetDirection = TelrariaMath.NomalizeYZero(vUnitTargetDirection);
        vCameraDir = TelrariaMath.NomalizeYZero(vCameraDir);

        float fHoriAngle = Vector3.Angle(vUnitTargetDirection, vCameraDir);
        Vector3 vUp = Vector3.up;
        if (Vector3.Cross(vUnitTargetDirection, vCameraDir).y > 0.0f)
        {
            vUp = Vector3.down;
        }

        Matrix4x4 matrix = TelrariaMatrix.AxisAngle(fHoriAngle, vUp);

        Vector4 vTempCamera = new Vector4(m_curCamera.m_vDir.x, m_curCamera.m_vDir.y, m_curCamera.m_vDir.z);
        Vector4 vTempTargetCamera = matrix * vTempCamera;
        Vector3 vNewOrgCameraDir = new Vector3();
        vNewOrgCameraDir.x = vTempTargetCamera.x;
        vNewOrgCameraDir.y = vTempTargetCamera.y;
        vNewOrgCameraDir.z = vTempTargetCamera.z;

        // m_vOrgDir is overwritten along with m_vDir, so the camera keeps the new angle as its
        // base direction.
        m_curCamera.m_vOrgDir = m_curCamera.m_vDir = vNewOrgCameraDir;

        m_curCamera.ChangeTarget(unitTarget);
    }

    private void Update()
    {
        //------UI에서 사용하는 카메라를 보여주기 위해 사용----------//
        if (m_FaderCameraForUI.IsDoing())
        {
            // Uses unscaled time so the move still plays while the game is paused or slowed.
            m_FaderCameraForUI.Update(Time.unscaledDeltaTime);
            m_tranInGameCamera.localPosition = m_vMoveStart + m_vMoveDir * m_FaderCameraForUI.GetCurValue();
        }
        //-----------------------------------------------------//

        //------- 사망시 카메라를 위한 코드 ------------------//
        if (m_faderDeadCameraEffect.IsDoing() == true)
        {
            m_faderDeadCameraEffect.Update(Time.unscaledDeltaTime);
            m_ColorCorrectionCurves.saturation = m_faderDeadCameraEffect.GetCurValue();
            // Vignette rises as saturation falls. For example, at saturation 0 the intensity is
            // the initial value plus 0.25.
            m_Vignette.intensity = m_fInitVignetteValue + (0.25f) * (1.0f - m_faderDeadCameraEffect.GetCurValue());
        }
        //-------------------------------------------------//
    }

    /// <summary>
    /// LateUpdate
    /// </summary>
    private void LateUpdate()
    {
        if (m_curCamera == null)
        {
            return;
        }

        if (m_curCamera != null)
        {
            m_curCamera.OnUpdate();
        }

        int nCount = m_listInGameCamera.Count;
        for (int i = 0; i < nCount; ++i)
        {
            CameraBase camera = m_listInGameCamera[i];
            if (m_curCamera != camera)
            {
                camera.OnUpdate();
            }
        }
        UpdateCamera(m_curCamera.m_vPos, m_curCamera.m_vDir);

        if (m_getTerrainManager != null && target != null)
        {
            // Reads target's position and radius, so it runs only while a target is set.
            m_getTerrainManager.TestTransparent(m_curCamera.m_vPos, target.GetPosition(), target.GetColRadius());
        }
    }

    /// <summary>
    /// 카메라 정보 갱신. 본체, 사운드 리스너
    /// </summary>
    /// <param name="vPos">위치</param>
    /// <param name="vDir">바라볼 위치</param>
    private void UpdateCamera(Vector3 vPos, Vector3 vDir)
    {
        if (m_Trans != null)
        {
            m_Trans.position = vPos;
            m_Trans.rotation = Quaternion.LookRotation(vDir);
        }
    }

    /// <summary>
    /// 환경 이펙트 생성
    /// </summary>
    /// <param name="strEffectName"></param>
    public void CreateEnvironmentEffect(string strEffectName)
    {
        if (m_strEvnironmentEffectName == strEffectName)
        {
            return;
        }
        // The previous environment effect is sent back to the pool before the new one is
        // requested.
        EffectManager.DelEffectInPool(m_objEvnironmentEffect, false);
        // The name is stored even when loading fails, so asking again for the same name will not
        // retry.
        m_strEvnironmentEffectName = strEffectName;
        m_objEvnironmentEffect = EffectManager.AddEffectInPool(strEffectName, Vector3.zero, Quaternion.identity);

        if (m_objEvnironmentEffect == null)
        {
            return;
        }

        m_objEvnironmentEffect.transform.parent = m_transEnvironmentEffectParent;
        m_objEvnironmentEffect.transform.localPosition = Vector3.zero;
        m_objEvnironmentEffect.transform.localRotation = Quaternion.identity;
        m_objEvnironmentEffect.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// UI에서 사용하는 카메라 위치를 보여준다. Boss Talk 등
    /// </summary>
    /// <param name="bChange"></param>
    /// <param name="fTime"></param>
    /// <param name="eEaseType"></param>
    public void ChangeCameraForUI(bool bChange, float fTime, TelrariaMath.EaseType eEaseType = TelrariaMath.EaseType.linear)
    {
        m_bUseCameraForUI = bChange;
        if (m_bUseCameraForUI)
        {
            // Keeps the start point and the offset; Update moves the camera by offset times a fade
            // value going from 0 to 1, so fTime sets how long the move takes.
            m_vMoveDir = m_tranInGameCameraForUI.localPosition - m_tranInGameCamera.localPosition;
        }
        else
        {
            // Going back ends at local origin, not at wherever the camera was before the UI view.
            m_vMoveDir = Vector3.zero - m_tranInGameCamera.localPosition;
        }
        m_vMoveStart = m_tranInGameCamera.localPosition;
        m_FaderCameraForUI.Start(0.0f, 1.0f, fTime, eEaseType);
    }

    /// <summary>
    /// 카메라 이펙트 Animation State를 확인
    /// </summary>
    /// <param name="eventInfo">이벤트 정보</param>
    public bool OnEvent_PlayCameraEffect(AniEventInfo eventInfo)
    {
        AniEvent_String AniInfo = (AniEvent_String)eventInfo;
        PlayCameraEffect(AniInfo.m_strValue);
        return true;

    }

    /// <summary>
    /// 카메라 이펙트 사용
    /// </summary>
    /// <param name="strAni">Animation 이름</param>
    public void PlayCameraEffect(string strAni)
    {
        if (strAni == String.Empty || !(m_AnimationStateList.ContainsKey(strAni)))
        {
            return;
        }

        AnimationState CameraEffectState = m_AnimationStateList[strAni];
        m_Ani_Current = CameraEffectState;
        m_AniCameraEffect.Play(m_Ani_Current.clip.name);
    }

    /// <summary>
    /// 카메라 이펙트 체크
    /// </summary>
    /// <param name="strAni">Animation 이름</param>
    public bool IsPlayCameraEffect(string strAni)
    {
        if (!(m_AnimationStateList.ContainsKey(strAni)))
        {
            return false;
        }
        else
        {
            return m_AniCameraEffect.IsPlaying(strAni);
        }
    }

    /// <summary>
    /// 사망 시 카메라 이펙트가 켜지게 한다. 그레이 효과. Y 고정
    /// </summary>
    public void StartDeadCameraEffect()
    {
        m_ColorCorrectionCurves.enabled = true;
        // Saturation eases from 1 to 0 over 4 seconds; Update applies the value each frame.
        m_faderDeadCameraEffect.Start(1f, 0f, 4f, TelrariaMath.EaseType.easeInCubic);
    }

    /// <summary>
    /// 사망 카메라 이펙트를 끔. 초기화
    /// </summary>
    public void EndDeadCameraEffect()
    {
        // Stops the greying only from the next frame if the fader is still running, since the
        // fader is not stopped here.
        m_ColorCorrectionCurves.saturation = 1;
        m_ColorCorrectionCurves.enabled = false;
        m_Vignette.intensity = m_fInitVignetteValue;
    }
}
