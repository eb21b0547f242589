/*
 * Builds and feeds per-effect object pools. Each effect resource name gets one EffectPoolGroup,
 * created on first request and parented under this manager; later requests for the same name
 * re-initialize that group instead. Preloading goes through CreateEffectPreResource, which needs
 * the preload-ready flag set first, then sizes the group, fills it and marks it preloaded.
 * CreateCommonEffectPreResource and CreateSlotActiveSkillEffectPreResource are batch entry points
 * over that call. SubEffectResource hands a finished particle instance back to the group keyed by
 * its resource name.
 */
using UnityEngine;
using nonstopCommon.Data.Engine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class EffectMemPoolManager : MemPoolManager<EffectMemPoolManager>
{
    public    EffectMemPoolManager()
    {

    }

    /// <summary>
    /// Registers the new group in m_dicPoolGroup under the resource name so GetPoolGroup can find
    /// it later; SetPreResourceInfo only reaches this after GetPoolGroup found no group for that
    /// name.
    /// </summary>
    protected override PoolGroup    CreatePoolGroup(string strResourceName, int nMaxCount = 0, bool bOverCreate = true, bool bNonDestroy = false)
    {
        EffectPoolGroup poolGroup = new EffectPoolGroup();

        poolGroup.Init(nMaxCount, bOverCreate, bNonDestroy);
        poolGroup.CreateParent(transform, "POOL_Effect_" + strResourceName);
        m_dicPoolGroup.Add(strResourceName, poolGroup);

        return poolGroup;
    }

    public void     SubEffectResource(ManagedParticleRes res)
    {
        // The instance's own resource name, set when its pool was created, picks the group; an
        // instance whose group is not found is left untouched.
        EffectPoolGroup poolGroup = GetPoolGroup(res.GetResourceName()) as EffectPoolGroup;
        if (poolGroup == null) return;

        poolGroup.PopUseResource(res);
    }

    private EffectPoolGroup     SetPreResourceInfo(string strResourceName, int nMaxCount, bool bOverCreate = true, bool bNonDestroy = false)
    {
        // Without the ready flag nothing is created and null comes back, which
        // CreateEffectPreResource treats as a stop after this error log.
        if(m_bPreLoadingReadyDone == false)
        {
            Debug.LogError("PreLoading Not Ready!!!! Please StartPreLoad() Call");
            return null;
        }

        EffectPoolGroup poolGroup = GetPoolGroup(strResourceName) as EffectPoolGroup;

        if (poolGroup == null)
        {
            poolGroup = CreatePoolGroup(strResourceName, nMaxCount, bOverCreate, bNonDestroy) as EffectPoolGroup;
        }
        else
        {
            poolGroup.Init(nMaxCount, bOverCreate, bNonDestroy);
        }

        return poolGroup;
    }

    public  void    CreateEffectPreResource(string strEffectName, int nCount = 1, bool bOverCreate = true, bool bNonDestroy = false)
    {
        // Only the empty string is filtered here; a null name is not equal to string.Empty and
        // carries on.
        if (strEffectName == string.Empty) return;

        EffectPoolGroup effectPoolGroup = SetPreResourceInfo(strEffectName, nCount, bOverCreate, bNonDestroy);
        if (effectPoolGroup == null) return;
        Debug.Log("이펙트 : " + strEffectName);
        effectPoolGroup.CreatePreResource(strEffectName);
        effectPoolGroup.SetAllUnuseResource();
        effectPoolGroup.m_bPreLoadDone = true;
    }

    public  void    CreateCommonEffectPreResource()
    {
        CreateEffectPreResource("hero_sword_backblast_frontWave", 1, true, true);
        CreateEffectPreResource("hero_sword_backblast_Trail", 1, true, true);
        CreateEffectPreResource("hero_sword_trail", 1, true, true);
        CreateEffectPreResource("hero_revival", 2, true, true);
        CreateEffectPreResource("FX_Heal", 1, true, true);
        CreateEffectPreResource("hero_levelup", 1, true, true);
        CreateEffectPreResource("FX_spawn", 5, true, true); 
        CreateEffectPreResource("FX_holybullet", 1, true, true);

        // Common Creat.
        CreateEffectPreResource("FX_Shot_Nomal", 5, false, true);
        CreateEffectPreResource("FX_Shot_Critical", 5, false, true);
        CreateEffectPreResource("hero_sword_backblast_Hit", 5, false, true);
        CreateEffectPreResource("FX_Blood", 3, false, true);
        CreateEffectPreResource("FX_UI_acquire_success", 1, true, true);
    }

    public  void    CreateSlotActiveSkillEffectPreResource(CSkillSlotInfo skillInfo)
    {
        // The skill row is looked up by the slot's selected rune index, and its m_RuneEffect name
        // goes through the same preload path, where an empty name stops at the string.Empty check.
        rtDataSkill skillData = (rtDataSkill)NonStopDataManager.GetMethod().GetData(rtDataEnum.TABLE.Skill, skillInfo.m_nSelectRuneIndex);

        if (skillData == null) return;

        //// 해당 룬이 이펙트를 가지고 있는지.
        CreateEffectPreResource(skillData.m_RuneEffect, 1, true, false);       
    }
}
