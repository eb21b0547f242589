/*
 * Base MonoBehaviour for units in play, holding their managers, model control, unit info and state
 * flags. Unity's Awake assigns a CUID, caches the transform and game object, calls the virtual
 * CreateManager, then finds or adds a ModelControl. Start then runs InitManager and OnSpawn and
 * marks the unit ready. OnUpdate and OnPause do nothing until that ready flag is set, and most
 * event hooks are empty virtual methods that subclasses override.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;

public class Unit : MonoBehaviour
{
    protected int                   m_CUID;
    protected Transform             m_Trans;
    protected GameObject            m_GameObject;

    protected AdventureMode         m_getAdventureMode;
    protected AnimationManager      m_AnimationManager;
    protected EffectManager         m_EffectManager;
    protected MoveManager           m_MoveManager;
    protected ModelControl          m_ModelControl;
    protected UnitInfo              m_UnitInfo;

    /// <summary>
    /// Bit set of the sources currently asking for the holy bullet effect. The effect shows while
    /// any bit is set.
    /// </summary>
    private int                     m_nShowHollyBulletEffect = 0;

    /// <summary>
    /// Set at the end of Start, after the managers are initialised and OnSpawn has run.
    /// </summary>
    protected bool                  m_bReady;
    public bool                     m_bActive;
    protected bool                  m_bDead;
    protected bool                  m_bDeadHide;
    protected bool                  m_bDeadAniDone;
    protected bool                  m_bRevival;
    protected bool                  m_bPause;
    protected bool                  m_bHold;
    protected UNIT_DETAIL_TYPE      m_eUnitDetailType;
    protected float                 m_fScale = 1.0f;

    public Unit()
    {
        
    }

    public virtual UNIT_TYPE GetUnitType()
    {
        return UNIT_TYPE.UT_NONE;
    }

    public virtual UNIT_DETAIL_TYPE GetUnitDetailType()
    {
        return m_eUnitDetailType;
    }

    protected virtual void Awake()
    {
        m_CUID = GlobalFuntion.GetCreateCUID();
        m_Trans = transform;
        m_GameObject = gameObject;

        // CreateManager runs before the ModelControl is found, so overrides cannot use
        // m_ModelControl. InitManager runs later in Start, so it can.
        CreateManager();

        m_ModelControl = gameObject.GetComponent<ModelControl>();
        if(m_ModelControl == null)
        {
            m_ModelControl = gameObject.AddComponent<ModelControl>();
        }
        if (m_ModelControl != null)
        {
            m_ModelControl.Init(this);
        }
    }

    protected virtual void Start()
    {
        InitManager();
        OnSpawn();
        m_bReady = true;
    }

    public virtual void InitState()
    {
        // Resets the life-cycle flags so the unit can be reused. m_bActive and m_bReady are left
        // as they are.
        m_bDead = false;
        m_bDeadHide = false;
        m_bDeadAniDone = false;
        m_bPause = false;
        m_bHold = false;
        m_bRevival = false;
        m_MoveManager.EnabelNav(false);
        if (m_ModelControl != null)
        {
            m_ModelControl.SetModelVisibility(1.0f);
        }
    }

    /// <summary>
    /// 초기 이동 데이터가 고정 또는 설정되야할때 사용한다.
    /// </summary>
    public void InitMoveData(Vector3 vPos, Vector3 vDir)
    {
        // Sets the transform directly and stops movement, unlike SetPosition and SetDirection,
        // which go through the move manager.
        m_Trans.position = vPos;
        m_Trans.rotation = Quaternion.LookRotation(vDir);
        m_MoveManager.InitMove(vPos, vDir);
        m_MoveManager.ForceMoveStop();
    }

    public virtual void OnDestroy()
    {

    }

    protected virtual void CreateManager()
    {
        m_AnimationManager = new AnimationManager();
        m_EffectManager = new EffectManager();
        m_EffectManager.Init(this);
    }

    protected virtual void InitManager()
    {
        m_AnimationManager.Init(this, m_Trans, CreateAniEvent());
    }

    protected virtual UnitAnimationEvent CreateAniEvent()
    {
        return new UnitAnimationEvent();
    }

    public virtual void OnUpdate(GameModePhase modePhase)
    {
        if (!m_bReady)
        {
            return;
        }

        m_AnimationManager.OnUpdate();

        if (m_UnitInfo != null)
        {
            m_UnitInfo.OnUpdate(this);
        }
    }

    public virtual void OnPostUpdate()
    {
        m_EffectManager.OnUpdate();
    }

    public virtual void OnSpawn()
    {
        
    }

    public virtual void OnDead(HitInfo hitInfo)
    {

    }

    public virtual void OnDeSpawn()
    {

    }

    public virtual void OnPause(bool bPause)
    {
        // A pause request is ignored on an inactive or not-yet-ready unit, so m_bPause keeps its
        // previous value.
        if (m_bActive == false || m_bReady == false)
        {
            return;
        }

        m_bPause = bPause;

        if (m_bPause)
        {
            // Speed 0 freezes the animation; the call without arguments is used to resume it.
            m_AnimationManager.PlaySpeed(0.0f);
        }
        else
        {
            m_AnimationManager.PlaySpeed();
        }

        m_EffectManager.SetPause(bPause);
    }

    public virtual void OnHide()
    {

    }

    public virtual void OnRevival()
    {
        // SetRevival clears this flag again.
        m_bRevival = true;
        m_bDead = false;
    }

    public virtual void OnHit(HitInfo hitInfo)
    {

    }

    public virtual void OnDotHit(Unit unitAttacker, double fDamage)
    {

    }

    public virtual void OnHitAlarm(Unit unit, Unit unitAttacker)
    {

    }

    public virtual void OnHeal(double dHeal, string strEffectName = "FX_Heal")
    {

    }

    public virtual void OnBuff(HitInfo hitInfo)
    {

    }

    public virtual void OnLevelUp(int nNextLevel)
    {
        // 해당레벨의 유닛정보를 새로 기록한다.
        // 최대체력 변경한 만큼 늘어남. 체력 최대로 회복.
        m_UnitInfo.ChangeLevel(nNextLevel);
        m_UnitInfo.AddHp(m_UnitInfo.GetMaxHp());
    }

    public int GetCUID()
    {
        return m_CUID;
    }

    public Transform GetTrans()
    {
        return m_Trans;
    }

    public GameObject GetGameObject()
    {
        return m_GameObject;
    }

    public AdventureMode GetAdventureMode()
    {
        return m_getAdventureMode;
    }

    public ModelControl GetModelControl()
    {
        return m_ModelControl;
    }

    public virtual AnimationManager GetAnimationManager()
    {
        return m_AnimationManager;
    }

    public virtual EffectManager GetEffectManager()
    {
        return m_EffectManager;
    }

    public virtual MoveManager GetMoveManager()
    {
        return m_MoveManager;
    }

    public virtual StateManager GetStateManager()
    {
        return null;
    }

    public virtual BuffManager GetBuffManager()
    {
        return null;
    }

    public virtual SkillManager GetSkillManager()
    {
        return null;
    }

    public virtual AI GetAI()
    {
        return null;
    }

    public virtual Unit GetMasterUnit()
    {
        return null;
    }

    public virtual Vector3 GetPosition()
    {
        return m_Trans.position;
    }

    public Vector3 GetDirection()
    {
        // Rotates the local forward axis by the unit's rotation, which gives its world-space
        // facing.
        return m_Trans.rotation * Vector3.forward;
    }

    public Quaternion GetRotation()
    {
        return m_Trans.rotation;
    }

    public float GetScale()
    {
        return m_fScale;
    }

    public float GetColRadius()
    {
        return m_MoveManager.GetColRadius();
    }

    public float GetColHeight()
    {
        return m_MoveManager.GetColHeight();
    }

    public UnitInfo GetUnitInfo()
    {
        return m_UnitInfo;
    }

    public GameItemInfo GetGameItem(GAMEITEM_TYPE type)
    {
        if(m_UnitInfo != null)
        {
            return m_UnitInfo.GetGameItem(type);
        }

        return null;
    }

    public virtual bool CheckEnemyUnit(Unit unit)
    {
        return false;
    }

    public virtual bool CheckAllyUnit(Unit unit)
    {
        return false;
    }

    public float GetUnitHpRate()
    {
        if(m_UnitInfo == null)
        {
            return 0.0f;
        }

        // Both values are doubles, so 250 of 1000 HP gives 0.25, which is then cast to float.
        double fHpRate = m_UnitInfo.GetCurHp()/m_UnitInfo.GetMaxHp();
        return (float)fHpRate;
    }

    public bool IsDead()
    {
        return m_bDead;
    }

    public bool IsDeadHide()
    {
        return m_bDeadHide;
    }

    public bool IsPause()
    {
        return m_bPause;
    }

    public bool IsReady()
    {
        return m_bReady;
    }

    public bool IsRevival()
    {
        return m_bRevival;
    }

    public void SetAdventureMode(AdventureMode adventureMode)
    {
        m_getAdventureMode = adventureMode;
    }

    public void SetNavMesh()
    {
        m_MoveManager.SetNavMesh();
    }

    public virtual void SetUnitInfo(UnitInfo info)
    {
        m_UnitInfo = info;
        // The transform and collision scale follow the info's unit scale, so 1.5 sets localScale
        // to (1.5, 1.5, 1.5).
        SetSacle(m_UnitInfo.GetUnitScale());
        m_UnitInfo.InitInfo();
    }

    public virtual void SetMasterUnit(Unit masterUnit)
    {

    }

    public virtual void SetPosition(Vector3 vPos)
    {
        m_MoveManager.SetForceMove(vPos);
    }

    public virtual void SetDirection(Vector3 vDir)
    {
        m_MoveManager.SetForceRotate(vDir);
    }

    public void SetSacle(float fScale)
    {
        m_fScale = fScale;
        m_Trans.localScale = new Vector3(fScale, fScale, fScale);
        // The move manager may not exist yet when the scale is set, so the collision scale is
        // reset only if it does.
        if (m_MoveManager != null)
        {
            m_MoveManager.ResetColScale();
        }
    }

    public void SetGameItem(GameItemInfo item, bool bUse)
    {
        if(m_UnitInfo != null)
        {
            m_UnitInfo.SetGameItem(item, bUse);
        }

        // The item is read even when there is no unit info, so it must not be null. A holy bullet
        // item turns the effect on or off under the GameItem source.
        if(item.GetGameItemType() == GAMEITEM_TYPE.GAT_HOLYBULLET)
        {
            ShowHolyBulletEffect(HollyBulletEffectUse.HBEU_GameItem, bUse);
        }
    }

    public void ShowHolyBulletEffect(HollyBulletEffectUse eUseType, bool bUse)
    {
        if (bUse)
        {
            BitwiseOperation.SetBitSet(ref m_nShowHollyBulletEffect, (int)eUseType);
        }
        else
        {
            BitwiseOperation.ClearBitSet(ref m_nShowHollyBulletEffect, (int)eUseType);
        }

        // When both a game item and another source are set, clearing the game item leaves the
        // effect on. It stops only once every bit is clear.
        if(m_nShowHollyBulletEffect > 0)
        {
            // Checking first keeps repeated calls from stacking a second copy of the effect.
            if (m_EffectManager.IsEffectPlay("FX_holybullet") == false)
            {
                m_EffectManager.CreateEffect("FX_holybullet");
            }
        }
        else
        {
            m_EffectManager.StopEffect("FX_holybullet");
        }
    }

    public virtual void AddTargetUnit(Unit unitTarget)
    {

    }

    public virtual void DelTargetUnit(Unit unitTarget)
    {

    }

    public void SetRevival()
    {
        m_bRevival = false;
    }

    public virtual void SetSpeed(float fSpeed)
    {
        // Unlike OnPause, this changes animation speed without touching m_bPause or the effects.
        m_AnimationManager.PlaySpeed(fSpeed);
    }
}
