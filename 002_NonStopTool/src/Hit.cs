/*
 * Works out which units a skill hits and gives each one a HitInfo through its OnHit, playing hit
 * sounds along the way. GetTargetList chooses one of three target sets: the owner alone, every
 * ally or enemy within the skill's wide range and angle, or just the skill's chosen target. The
 * TargetHit overloads then deliver the hit to each unit. A holy-bullet item or buff takes its own
 * path, which rolls one critical for the whole volley and gives the chosen target a different
 * damage rate from the others.
 */
using UnityEngine;
using System.Collections.Generic;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class Hit
{
  /// <summary>
  /// The unit whose skills this resolves. It is the sole target of self-targeted skills and the
  /// centre of area searches.
  /// </summary>
  protected Unit    m_OwnerUnit;
  /// <summary>
  /// Cached from the owner at construction. Its ally and enemy lists are the pools that area skills
  /// search.
  /// </summary>
  protected AI      m_getAI;

  //------------------------------------------------
  // public Functions
  //------------------------------------------------

  public Hit(Unit ownerUnit)
  {
    m_OwnerUnit = ownerUnit;
    m_getAI = ownerUnit.GetAI();
  }

  public virtual void StartHit(Skill skill, float fDelayTime = 0.0f)
  {
  }

  protected void StartItemHit(Skill skill, GameItemInfo gameItem)
  {
    // Only holy-bullet items fire a hit. Any other item type does nothing and keeps its count. One
    // charge is spent only after the hit is delivered.
    if(gameItem.GetGameItemType() == GAMEITEM_TYPE.GAT_HOLYBULLET)
    {
      HolyBulletItemHit(skill, gameItem.GetSkillInfo());
      gameItem.AddCount(-1);
    }
  }

  protected void StartHollyBulletBuffHit(Skill skill, SkillInfo skillInfo)
  {
    HolyBulletItemHit(skill, skillInfo);
  }

  private void HolyBulletItemHit(Skill skill, SkillInfo itemSkillInfo)
  {
    // Fields are set on an unassigned local, so HitInfo must be a struct. Each TargetHit therefore
    // receives its own copy, and rewriting dDamageRate for a later target cannot change a hit
    // already delivered.
    HitInfo hitInfo;
    hitInfo.unitAttacker = m_OwnerUnit;
    hitInfo.nHitCount = skill.GetHitCount();
    hitInfo.skill = skill.GetSkillInfo();
    // The loop overwrites this for every target, so the skill's own rate never reaches a unit.
    hitInfo.dDamageRate = skill.GetDamageRate();
    hitInfo.dFinalDamageValue = 0;
    hitInfo.bUseHolyBullet = true;
    hitInfo.bBuffHit = false;
    hitInfo.fDelayTime = 0.0f;
    // Rolled once, so either every target of the volley is critical or none is.
    hitInfo.bCritical = CheckCritical(skill);
    List<Unit> listUnitTarget = GetTargetList(skill, itemSkillInfo);

    // Plays once per volley, even when no target is found.
    UnitySingleton<AudioManager>.Instance.SoundPlay("FX_mon_critical_hit");
    for(int i = 0, nTotalCount = listUnitTarget.Count; i < nTotalCount; i++)
    {
      // The skill's chosen target takes the item's rate 0 and every other unit caught in the area
      // takes rate 1.
      if(skill.GetUnitTarget() == listUnitTarget[i])
        hitInfo.dDamageRate = itemSkillInfo.GetSkillDamageRate(0);
      else
        hitInfo.dDamageRate = itemSkillInfo.GetSkillDamageRate(1);
      
      TargetHit(listUnitTarget[i], hitInfo);
    }
  }
  
  public List<Unit> GetTargetList(Skill skill)
  {
    return GetTargetList(skill, skill.GetSkillInfo());
  }

  /// <summary>
  /// In an all-range skill, any target type other than ally searches the enemy list. For example, a
  /// single-range skill with no chosen target returns an empty list, and nothing is hit.
  /// </summary>
  protected List<Unit> GetTargetList(Skill skill, SkillInfo skillInfo)
  {  
    SKILL_ATTACK_TARGET_TYPE attackTargetType   = skillInfo.GetAttackTargetType();
    SKILL_ATTACK_TARGET_RANGE_TYPE attackRangeType = skillInfo.GetAttackTargetRangeType();

    if(attackTargetType == SKILL_ATTACK_TARGET_TYPE.SATT_MINE)
    {
      return new List<Unit>{m_OwnerUnit};
    }

    List<Unit> listUnitTarget = null;
    if(attackRangeType == SKILL_ATTACK_TARGET_RANGE_TYPE.SATRT_ALL)
    {
      List<Unit> listTargetable;
      if(attackTargetType == SKILL_ATTACK_TARGET_TYPE.SATT_ALLY)
        listTargetable = m_getAI.GetAllyList();
      else
        listTargetable = m_getAI.GetEnemyList();
      
      listUnitTarget = FindNearUnits(listTargetable, skill, skillInfo);
    }
    else
    {
      listUnitTarget = new List<Unit>();
      if(skill.GetUnitTarget() != null)
        listUnitTarget.Add(skill.GetUnitTarget());
    }
    
    return listUnitTarget;
  }

  /// <summary>
  /// Keeps the units within the skill's wide range and inside its attack angle around the owner's
  /// facing. Subclasses may override this to change the search.
  /// </summary>
  protected virtual List<Unit> FindNearUnits(List<Unit> listTagettable, Skill skill, SkillInfo skillInfo)
  {
    return FindUnitFuntion.GetFindNearUnitsInAngle(listTagettable, m_OwnerUnit, 
                                                   m_OwnerUnit.GetDirection(),
                                                   skillInfo.GetWideAttackRange(), 
                                                   skillInfo.GetAttackAngle());
  }

  protected void TargetHit(List<Unit> listUnitTarget, HitInfo hitInfo)
  {
    int nTotalCount = 0;

    // One group sound plays for the whole list: the hero sound if any target is a player unit,
    // otherwise the monster sound. Passive skills and empty lists play none.
    if(listUnitTarget.Count > 0 && hitInfo.skill.GetSkillType() != SKILL_TYPE.ST_PASSIVE)
    {
      bool bEnemy = false;
      nTotalCount = listUnitTarget.Count;
      for(int i = 0; i < nTotalCount; i++)
      {
        if(listUnitTarget[i].GetUnitType() == UNIT_TYPE.UT_PLAYER)
        {
          bEnemy = true;
          break;
        }
      }
      
      if(bEnemy)
      {
        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_hero_normal_hit");
      }
      else
      {
        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_mon_normal_hit");
      }
    }

    int nHitCount = 0;
    nTotalCount = listUnitTarget.Count;
    // Each target then also goes through the single-target overload, which plays its own sound as
    // well.
    for(int i = 0; i < nTotalCount; i++)
    {
      TargetHit(listUnitTarget[i], hitInfo);
      nHitCount++;
    }
  }

  protected void TargetHit(Unit unitTarget, HitInfo hitInfo)
  {
    // Passive skills still reach OnHit, only without a sound.
    if(hitInfo.skill.GetSkillType() != SKILL_TYPE.ST_PASSIVE)
    {
      if(unitTarget.GetUnitType() == UNIT_TYPE.UT_PLAYER)
      {
        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_hero_normal_hit");
      }
      else
      {
        UnitySingleton<AudioManager>.Instance.SoundPlay("FX_mon_normal_hit");
      }
    }
    
    unitTarget.OnHit(hitInfo);
  }

  /// <summary>
  /// Succeeds when a uniform roll in 0..1 falls below the owner's critical rate plus the skill's
  /// critical-rate bonus. For example, 0.25 + 0.05 gives 0.30, so a roll of 0.2 is critical and
  /// 0.35 is not. A goal of 0 or less never succeeds, and a goal above 1 always does.
  /// </summary>
  protected bool CheckCritical(Skill skillInfo)
  {
    float fRate     = UnityEngine.Random.Range(0.0f, 1.0f);
    float fGoalRate = m_OwnerUnit.GetUnitInfo().GetCriticalUsableRateValue() + skillInfo.GetSkillInfo().GetSkillAbilityValue(AbilityType.AT_CRITICAL_DAMAGE_USABLE_RATE_UP);
    bool bUseable   = fRate < fGoalRate ? true : false;

    return bUseable;
  }
}
