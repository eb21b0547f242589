/*
 * Monster is an Actor with monster AI that adds alarms, visual effects and death handling. After a
 * damaging immediate hit, it alarms every active ally and flashes its model. Bosses fade in
 * through a dissolve coroutine on spawn. After death, the unit is flagged hidden either when the
 * dead state reports hiding done or at the end of the Hide coroutine. SetUnitInfo(info, bBoss)
 * must be used to set m_MonsterUnitInfo, which CalDotHitDamage reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using nonstopCommon;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;



public class Monster : Actor
{
    /// <summary>
    /// Filled only by the two-argument SetUnitInfo.
    /// </summary>
    MonsterUnitInfo m_MonsterUnitInfo = null;

    int m_nSpawnIndex = 0;

    public override UNIT_TYPE GetUnitType()
    {
        return UNIT_TYPE.UT_MONSTER;
    }

    protected override void CreateManager()
    {
        base.CreateManager();
        m_AI = new AIMonster(this);
    }

    protected override void InitManager()
    {
        base.InitManager();
        m_ModelControl.ChangeSkin(m_UnitInfo.GetUnitSkinName());
    }

    public override void OnUpdate(GameModePhase modePhase)
    {
        base.OnUpdate(modePhase);

        CheckHideDone();
    }

    public override void OnPostUpdate()
    {
        base.OnPostUpdate();
    }

    /// <summary>
    /// Polled every frame; it does nothing until the monster is dead.
    /// </summary>
    private void CheckHideDone()
    {
        if(IsDead() == false)
        {
            return;
        }

        StateDead stateDead = (StateDead)m_StateManager.GetState(STATES_TYPE.UST_DEAD);
        if (stateDead.IsHideDone())
        {
            m_bDeadHide = true;
        }
    }

    public override void OnHit(HitInfo hitInfo)
    {
        if (IsDead() == true)
        {
            return;
        }

        base.OnHit(hitInfo);

        // The base call has already queued a delayed hit, so alarms and the flash fire only for
        // hits applied now.
        if (hitInfo.fDelayTime > 0.0f)
        {
            return;
        }

        // These are the reverse of the base class's buff-only conditions, so only damaging hits
        // alarm allies. This also happens when the hit was fatal.
        if ((hitInfo.skill.GetSkillType() != SKILL_TYPE.ST_PASSIVE)
            && (hitInfo.skill.GetSkillDamageType() != SKILL_ATTACK_DAMAGE_TYPE.SADT_NONE))
        {
            List<Unit> listAllyInfo = m_AI.GetAllyList();
            int nMax = listAllyInfo.Count;
            for (int i = 0; i < nMax; ++i)
            {
                // Inactive allies are skipped.
                if (listAllyInfo[i].m_bActive == false)
                {
                    continue;
                }
                listAllyInfo[i].OnHitAlarm(this, hitInfo.unitAttacker);
            }

            m_ModelControl.StartFlashOut(0.1f);
        }
    }

    protected override double CalDotHitDamage(double dDamage)
    {
        // For this monster type, every DoT tick is replaced by a configured key value, regardless
        // of the incoming amount.
        if ( m_MonsterUnitInfo.GetMonsterType() == MONSTER_TYPE.MT_Metal )
        {
            return (float)NonStopDataManager.GetMethod().GetKeyValue("MetalMonsterNormalDamage").m_dValue;
        }
        return dDamage;
    }


    public override void OnHitAlarm(Unit unit, Unit unitAttacker)
    {
        m_AI.OnHitAlarm(unit, unitAttacker);
    }

    public override void OnSpawn()
    {
        base.OnSpawn();
        m_ModelControl.OnChangeDefaultMaterial();
        m_ModelControl.OnChangeMaterial(m_UnitInfo.GetMaterialName());

        m_EffectManager.CreateEffect("FX_spawn");

        if (m_eUnitDetailType == UNIT_DETAIL_TYPE.UDT_BOSS)
        {
            StartCoroutine(BossSpawnEffect(3.0f));
        }
    }

    /// <summary>
    /// One step per frame. With fShowTime 3, after 1.5 s the value passed to the shader is 0.5, and
    /// it is clamped at 0 from 3 s on. After that, full visibility and the normal materials return.
    /// </summary>
    IEnumerator BossSpawnEffect(float fShowTime)
    {
        m_ModelControl.OnChangeDissolveShader();

        float fVisibility = 1.0f;
        float fElpasedTime = 0.0f;

        while (true)
        {
            fElpasedTime = fElpasedTime + Time.deltaTime;
            fVisibility = 1.0f - (fElpasedTime / fShowTime);

            if (fVisibility < 0.0f)
            {
                fVisibility = 0.0f;
            }

            m_ModelControl.SetDissolveShaderValue(fVisibility);

            if (fElpasedTime >= fShowTime)
            {
                break;
            }

            yield return null;
        }

        m_ModelControl.SetModelVisibility(1.0f);
        m_ModelControl.OnChangeDefaultMaterial();
        m_ModelControl.OnChangeMaterial(m_UnitInfo.GetMaterialName());
    }

    public override void OnDead(HitInfo hitInfo)
    {
        base.OnDead(hitInfo);
        m_StateManager.StateDead(hitInfo, true);
    }

    /// <summary>
    /// The first argument is a start time; the duration passed is 3 s.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        StartCoroutine(Hide(0, 3f));
    }
    
    /// <summary>
    /// If the dissolve shader was switched in, the shader value rises from 0 to 1 at double speed,
    /// so a 3 s hide ends after 1.5 s. If not, the value falls from 1 to 0 at normal speed and then
    /// waits one more second. Either way the unit is flagged hidden at the end.
    /// </summary>
    public IEnumerator Hide(float fHideStartTime,float fHideTime = 3f)
    {

        bool burnShaderChanged = m_ModelControl.OnChangeDissolveShader();

        float fVisibility = 1.0f;
        float fElpasedTime = 0.0f;
        while (true)
        {
            if (burnShaderChanged)
            {
                fElpasedTime = fElpasedTime + Time.deltaTime * 2.0f;

                if (fElpasedTime >= fHideTime)
                {
                    // Clamping to fHideTime makes the exact equality check below true, which ends
                    // the loop.
                    fElpasedTime = fHideTime;
                }

                fVisibility = fElpasedTime / fHideTime;
            }
            else
            {
                fElpasedTime = fElpasedTime + Time.deltaTime;
                if (fElpasedTime >= fHideTime)
                {
                    fElpasedTime = fHideTime;
                }

                fVisibility = 1.0f - (fElpasedTime / fHideTime);
            }
            

            m_ModelControl.SetDissolveShaderValue(fVisibility);

            if (fElpasedTime == fHideTime)
            {
                break;
            }

            yield return null;
        }

        if (burnShaderChanged == false)
        {
            yield return new WaitForSeconds(1.0f);
        }

        m_bDeadHide = true;
    }

    public void SetUnitInfo(UnitInfo info, bool bBoss)
    {
        base.SetUnitInfo(info);
        // info must be a MonsterUnitInfo; the detail type is reset to monster on each call and
        // becomes boss only when bBoss is true.
        m_MonsterUnitInfo = (MonsterUnitInfo)info;
        m_eUnitDetailType = UNIT_DETAIL_TYPE.UDT_MONSTER;

        if(bBoss == true)
        {
            m_eUnitDetailType = UNIT_DETAIL_TYPE.UDT_BOSS;
        }
    }

    public void SetSpawnIndex(int nIndex)
    {
        m_nSpawnIndex = nIndex;
    }

    public int GetSpawnIndex()
    {
        return m_nSpawnIndex;
    }
}
