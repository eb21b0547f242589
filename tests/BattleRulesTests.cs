/*
 * Checks the battle rules by building real units through the unit pool, landing hits and buffs
 * made from skill table rows, and stepping frames between checks. Make builds the units, Hit turns
 * a skill row into the HitInfo that OnHit and OnBuff take, Dealt measures the HP a hit removes,
 * and Run advances time while updating only the units passed in. Each test starts with
 * Game.NewPlayer, which resets the engine and opens a fresh save folder, so units from an earlier
 * test don't carry over.
 */
using System.Collections.Generic;
using System.Linq;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;
using UnityEngine;
using Xunit;
using static nonstopCommon.CommDefine;

// The rules the battles rest on (damage, hit reactions, cooldowns, buffs, rewards), on the
// hero and monsters the game's unit pools build from the shipped data.
public class BattleRulesTests
{
	/// <summary>
	/// The caller casts the row to the type it expects, so asking for the wrong table throws
	/// InvalidCastException at the cast.
	/// </summary>
	static rtData Data(rtDataEnum.TABLE table, int nIndex) => NonStopDataManager.GetMethod().GetData(table, nIndex);

	// A new player's hero (index 0) or a monster, from the program's blank models; started by one frame.
	static Actor Make(int nEnemy = 0, int nLevel = 1, bool bBoss = false)
	{
		var pool = UnitySingleton<UnitMemPoolManager>.Instance;
		// Zero selects the hero. Any other value is a monster index, placed two units in front of
		// the hero and facing back toward it.
		Actor unit = nEnemy == 0 ? pool.CreatePlayer(UnitySingleton<PlayerGameInfo>.Instance, Vector3.zero, Vector3.forward, UNIT_TYPE.UT_PLAYER)
			: pool.CreateMonster(nEnemy, nLevel, Vector3.forward * 2, Vector3.back, null, bBoss);
		Engine.Frame();
		return unit;
	}

	// Seconds of frames with the units updated as the game mode updates them (AI left out).
	static void Run(float fSeconds, params Unit[] units)
	{
		// The frame count is rounded from seconds at 30 frames per second, so 14.9 s gives 447
		// frames and 0.2 s gives 6. Each round updates every unit, then runs one engine frame.
		for (int i = 0; i < Mathf.RoundToInt(fSeconds * 30); i++, Engine.Frame())
			foreach (Unit unit in units)
				unit.OnUpdate(GameModePhase.GMP_Ready);
	}

	// A hit of the attacker's skill as HitNormal lands it on a target.
	static HitInfo Hit(Unit attacker, int nSkill, bool bCritical = false)
	{
		var skill = new SkillInfo();
		skill.SetInfo((rtDataSkill)Data(rtDataEnum.TABLE.Skill, nSkill));
		// The damage rate comes from the skill's first hit (index 0), so a multi-hit skill is
		// tested as a single hit.
		return new HitInfo { unitAttacker = attacker, skill = skill, nHitCount = 1, dDamageRate = skill.GetSkillDamageRate(0), bCritical = bCritical };
	}

	static double Dealt(Unit target, HitInfo hit)
	{
		double hp = target.GetUnitInfo().GetCurHp();
		target.OnHit(hit);
		// This is the HP before the hit minus the HP after it, so a hit that changes nothing gives
		// zero.
		return hp - target.GetUnitInfo().GetCurHp();
	}

	[Fact]
	public void Damage_IsAttackLessDefenceTimesTheRate_RaisedByCriticalsAndAtLeastOne()
	{
		Game.NewPlayer();
		Actor hero = Make(), slime = Make(101), dragon = Make(152, 30, true);
		UnitInfo h = hero.GetUnitInfo();
		// The 10% upper bound on each range leaves room for any spread above the base formula.
		double normal = h.GetAttackValue() - slime.GetUnitInfo().GetDefenceValue();
		Assert.InRange(Dealt(slime, Hit(hero, 10001)), normal, normal * 1.1);
		// A critical multiplies the normal damage by 1.5 plus the hero's critical damage rate.
		double critical = normal * (1.5 + h.GetCiriticlaDamageRateValue());
		Assert.InRange(Dealt(slime, Hit(hero, 10001, true)), critical, critical * 1.1);
		// Skill 11100 uses the skill attack value rather than the attack value, at a rate of 0.6.
		double skill = (h.GetSkillAttackValue() - slime.GetUnitInfo().GetDefenceValue()) * 0.6;
		Assert.InRange(Dealt(slime, Hit(hero, 11100)), skill, skill * 1.1);
		Assert.True(dragon.GetUnitInfo().GetDefenceValue() > h.GetAttackValue());
		// The level-30 boss's defence exceeds the hero's attack, so the damage is floored at 1.
		Assert.Equal(1, Dealt(dragon, Hit(hero, 10001)));
	}

	[Fact]
	public void HitReaction_KnockbackPushesUnlessResisted_AndAFreezeHoldsBackTheHitMotion()
	{
		Game.NewPlayer();
		Actor hero = Make(), slime = Make(101), dragon = Make(152, 1, true), frozen = Make(103);
		slime.OnHit(Hit(hero, 11105));
		dragon.OnHit(Hit(hero, 11105));
		Assert.Equal((STATES_TYPE.UST_HIT, STATES_TYPE.UST_HIT), (slime.GetStateManager().GetCurStateType(), dragon.GetStateManager().GetCurStateType()));
		// The level-1 boss dragon enters the hit state but is not pushed, so the resist blocks
		// only the knockback.
		Assert.Equal((true, false), (slime.GetMoveManager().IsHitMove(), dragon.GetMoveManager().IsHitMove()));

		frozen.OnBuff(Hit(hero, 11103));
		frozen.OnHit(Hit(hero, 11105));
		Assert.Equal(STATES_TYPE.UST_WAIT, frozen.GetStateManager().GetCurStateType());
		// 3.1 s outlasts the freeze, which ends before the next hit is checked.
		Run(3.1f, frozen);
		Assert.Null(frozen.GetBuffManager().GetUseBuff(BUFF_TYPE.BT_FREEZING));
		frozen.OnHit(Hit(hero, 11105));
		Assert.Equal(STATES_TYPE.UST_HIT, frozen.GetStateManager().GetCurStateType());
	}

	[Fact]
	public void Cooldowns_AHeroSkillWaitsItsTableTime_AfterItsRunesRepeats_AMonsterSkillFirstItsStartDelay()
	{
		PlayerGameInfo info = Game.NewPlayer();
		info.LearnRune(10202, 11110);
		info.LearnRune(10202, 11112);
		info.ChangeRune(10202, 11112);
		// Rune 11112 is learnt and made current on skill 10202 before the skill is equipped, so
		// the hero's active skills include it.
		info.EquipSkill(10202, 1);
		Actor hero = Make(), dragon = Make(152, 1, true);
		SkillInfo jump = hero.GetUnitInfo().GetActiveSkills().Single(s => s.GetSkillIndex() == 11112);
		for (int i = 0; i < 3; i++)
		{
			Assert.True(jump.IsUsable());
			hero.GetUnitInfo().UseSkill(11112);
		}
		// Three uses in a row are allowed, and only then does the 15 s table cooldown start.
		Assert.Equal(15f, jump.GetCurCoolTime());
		Run(14.9f, hero);
		Assert.False(jump.IsUsable());
		// 14.9 s plus 0.2 s crosses 15 s, so the skill becomes usable again.
		Run(0.2f, hero);
		Assert.True(jump.IsUsable());

		// Single throws unless the dragon has exactly one active skill.
		SkillInfo smash = dragon.GetUnitInfo().GetActiveSkills().Single();
		Assert.False(smash.IsMonsterActiveSkillUsable());
		Run(3.1f, dragon);
		Assert.True(smash.IsMonsterActiveSkillUsable());
		dragon.GetUnitInfo().UseSkill(10103);
		// After the start delay, each use waits between 7.9 and 8.1 s.
		Run(7.9f, dragon);
		Assert.False(smash.IsMonsterActiveSkillUsable());
		Run(0.2f, dragon);
		Assert.True(smash.IsMonsterActiveSkillUsable());
	}

	[Fact]
	public void Buffs_TheSameBuffRefreshesItsTimeInsteadOfStacking_AndEndsWhenItRunsOut()
	{
		Game.NewPlayer();
		Player hero = (Player)Make();
		var attackUp = (rtDataBuffItem)Data(rtDataEnum.TABLE.BuffItem, 8001);
		double attack = hero.GetUnitInfo().GetAttackValue();
		hero.AddBuffItem(attackUp, 1f);
		Run(0.5f, hero);
		double buffed = hero.GetUnitInfo().GetAttackValue();
		// The same 1 s buff is added again at 0.5 s. At 1.2 s the attack equals the single-buff
		// value, and at 1.6 s the buff is gone, so the timer was reset to run to 1.5 s rather than
		// doubled.
		hero.AddBuffItem(attackUp, 1f);
		Run(0.7f, hero);
		Assert.True(buffed > attack);
		Assert.Equal(buffed, hero.GetUnitInfo().GetAttackValue());
		Run(0.4f, hero);
		Assert.Null(hero.GetBuffManager().GetUseBuff(BUFF_TYPE.BT_ATTACK));
		Assert.Equal(attack, hero.GetUnitInfo().GetAttackValue());

		// A stun holds the unit until its time runs out, or the next hit clears it.
		Actor slime = Make(101);
		slime.OnBuff(Hit(hero, 11102));
		Assert.True(slime.GetBuffManager().IsUseHoldConditionBuff());
		Run(2.1f, slime);
		Assert.False(slime.GetBuffManager().IsUseHoldConditionBuff());
		slime.OnBuff(Hit(hero, 11102));
		Assert.True(slime.GetBuffManager().IsUseHoldConditionBuff());
		slime.OnHit(Hit(hero, 10001));
		// The hit clears the stun within three frames, well before its own time runs out.
		Run(0.1f, slime);
		Assert.False(slime.GetBuffManager().IsUseHoldConditionBuff());
	}

	[Fact]
	public void BuffResists_FullResistBlocksAStun_HalfResistRollsTheBleeding_WhichTakesItsShareEverySecond()
	{
		Game.NewPlayer();
		Actor hero = Make(), dragon = Make(152, 1, true);
		dragon.OnBuff(Hit(hero, 11102));
		// The dragon fully resists the stun from skill 11102.
		Assert.False(dragon.GetBuffManager().IsUseHoldConditionBuff());
		var landed = new HashSet<bool>();
		for (int i = 0; i < 100; i++)
		{
			// Clearing before each roll keeps a bleed from an earlier round from counting as
			// landed.
			dragon.GetBuffManager().OnAllBuffClear();
			dragon.OnBuff(Hit(hero, 11101));
			landed.Add(dragon.GetBuffManager().GetUseBuff(BUFF_TYPE.BT_BLEEDING) != null);
		}
		// Both outcomes must appear in 100 rolls for the half resist to count as a roll.
		Assert.Equal(2, landed.Count);

		Actor slime = Make(101);
		slime.OnBuff(Hit(hero, 11101));
		double hp = slime.GetUnitInfo().GetCurHp();
		Run(1.1f, slime);
		// One tick in 1.1 s takes a sixth of 30% of max HP, compared to six decimal places.
		Assert.Equal(slime.GetUnitInfo().GetMaxHp() * 0.3 / 6, hp - slime.GetUnitInfo().GetCurHp(), 6);
	}

	[Fact]
	public void Rewards_StageClearDrawsItsCountFromItsGroup_BossRewardsFollowTheAccountLevel()
	{
		PlayerGameInfo info = Game.NewPlayer();
		var stage = (rtDataStage)Data(rtDataEnum.TABLE.SurvivalStage, 2001);
		var drawn = new List<CItemBaseInfo>();
		for (int i = 0; i < 100; i++)
		{
			var rewards = new List<CItemBaseInfo>();
			RewardManager.CalReward(rtDataEnum.TABLE.StageReward, stage.m_StageRewardGroupIndex, stage.m_StageRewardMaxCount, ref rewards);
			// Every draw gives exactly the stage's maximum count of rewards.
			Assert.Equal(stage.m_StageRewardMaxCount, rewards.Count);
			drawn.AddRange(rewards);
		}
		var rows = NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.StageReward).Values.Cast<rtDataReward>().Where(r => r.m_GroupIndex == stage.m_StageRewardGroupIndex);
		// Across 100 draws, every row of the group appears at least once, and no item or count
		// from outside the group appears.
		Assert.Equal(rows.Select(r => (r.linkItem.GetData().Index, (double)r.m_ItemCount)).OrderBy(r => r), drawn.Select(r => (r.m_nDataIndex, (double)r.m_dCount)).Distinct().OrderBy(r => r));

		// The account level weighs the boss reward groups; a title the player owns is not drawn again.
		info.AddItem(new CItemBaseInfo { m_nDataIndex = 7004, m_dCount = 1 });
		var group = new Dictionary<(int, double), int>();
		foreach (rtDataReward row in NonStopDataManager.GetMethod().GetTable(rtDataEnum.TABLE.BossReward).Values)
			group[(row.linkItem.GetData().Index, row.m_ItemCount)] = row.m_GroupIndex;
		foreach (int nLevel in new[] { 1, 10 })
		{
			var boss = new List<CItemBaseInfo>();
			for (int i = 0; i < 300; i++)
				RewardManager.CalBossClearReward(ref boss, nLevel);
			Assert.DoesNotContain(boss, r => r.m_nDataIndex == 7004);
			// Over 300 draws, level 1 draws only from group 1, while level 10 draws from groups 1
			// and 2.
			Assert.Equal(nLevel == 1 ? new[] { 1 } : new[] { 1, 2 }, boss.Select(r => group[(r.m_nDataIndex, r.m_dCount)]).Distinct().OrderBy(g => g));
		}
	}
}
