// The rules the game rests on: CCommon's effect sums, UseSkill, save and load, ticks; unit, hero, revive and skill-reset prices.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CommonRulesTests : GameTest
{
	/// <summary>CPlayerUnit.Setting's price without discounts: the unlock price at level 0, else each level adds an increment that rises 3% a level.</summary>
	public static decimal UnitPrice(int i, decimal level)
	{
		CUnitData r = CDataBase.unit[i];
		// Level 0 means not bought yet, so the unlock price stands alone and the increments never
		// apply.
		if (level == 0) return r.unlockPrice;
		decimal p = r.priceStart, inc = r.priceInc;
		for (int l = 0; l < level; l++) { p += inc; inc *= 1.03m; }
		return Math.Floor(p);
	}

	/// <summary>CPlayerHero.Setting's skill price without discounts: 5000 plus a step that doubles each level.</summary>
	public static decimal SkillPrice(int level)
	{
		// Each level adds the current step and doubles it: level 3 gives 5000 + 5000 + 10000 +
		// 20000 = 40000, i.e. 5000 × 2^level.
		decimal p = 5000, step = 5000;
		for (int l = 0; l < level; l++) { p += step; step *= 2; }
		return p;
	}

	/// <summary>
	/// Level 1 is the base value and each further level adds valueInc: level 4 gives value + 3 ×
	/// valueInc.
	/// </summary>
	static decimal Value(CSkillData s, int level) => s.value + (level - 1) * s.valueInc;
	/// <summary>
	/// Adds every artifact row with this effect code at the given level, then Calc so prices and
	/// stats pick them up; with no matching row nothing is added, which is why callers assert the
	/// sum is above zero.
	/// </summary>
	static void Own(string code, int level)
	{
		foreach (CArtifactData a in CDataBase.artifact.Where(a => a.effectCode == code)) CCommon.artifactList.Add(new CArtifact { id = a.id, level = level });
		CCommon.Calc();
	}

	[Fact]
	public void PassiveSum_ArtifactsValueTimesLevel_PlusTheCurrentHerosLearnedPassives()
	{
		CSkillData passive = Skill(0, 0);
		string code = passive.effectCode;
		Assert.Equal(0m, CCommon.GetPassiveSkillCodeValue(code));   // the passive not learned yet

		Own(code, 3);
		// Own added all matching rows, so the expected sum is value × 3 over each of them.
		decimal artifacts = CDataBase.artifact.Where(a => a.effectCode == code).Sum(a => (decimal)a.value * 3);
		Assert.True(artifacts > 0);
		Assert.Equal(artifacts, CCommon.GetPassiveSkillCodeValue(code));

		// No Calc follows: the sum is expected to read the current hero's skill levels when asked.
		CCommon.hero[0].skillLevel[0] = 4;
		Assert.Equal(artifacts + Value(passive, 4), CCommon.GetPassiveSkillCodeValue(code));

		// another hero on the field: the knight's passive no longer counts, an active skill of the same code never does
		int other = CDataBase.hero.FindIndex(h => h.skillId.Skip(1).Any(id => CDataBase.GetSkillDataByID(id).effectCode == code));
		int k = Enumerable.Range(1, 4).First(i => Skill(other, i).effectCode == code);
		// Switching the field hero drops the knight's learned passive, leaving only the artifacts.
		CCommon.curHeroIdx = other;
		CCommon.hero[other].skillLevel[k] = 2;
		CCommon.hero[other].skillActiveTime[k] = 5;
		Assert.Equal(artifacts, CCommon.GetPassiveSkillCodeValue(code));
	}

	[Fact]
	public void ActiveSum_OnlyLearnedActiveSkillsWhileTheirTimeRuns()
	{
		CPlayerHero h = CCommon.hero[0];
		CSkillData active = Skill(0, 1), passive = Skill(0, 0);
		// Time set before the skill is learned, to show a running time alone adds nothing.
		h.skillActiveTime[1] = 5;
		Assert.Equal(0m, CCommon.GetActiveSkillCodeValue(active.effectCode));   // not learned
		h.skillLevel[1] = 2;
		Assert.Equal(Value(active, 2), CCommon.GetActiveSkillCodeValue(active.effectCode));
		h.skillActiveTime[1] = 0;
		Assert.Equal(0m, CCommon.GetActiveSkillCodeValue(active.effectCode));
		// Slot 0 is the passive: learned and with time running, it still never counts as active.
		h.skillLevel[0] = 1;
		h.skillActiveTime[0] = 5;
		Assert.Equal(0m, CCommon.GetActiveSkillCodeValue(passive.effectCode));
	}

	[Fact]
	public void UseSkill_AThrowStartsOnTheFieldHero()
	{
		int mage = CDataBase.hero.FindIndex(d => d.skillId.Skip(1).Any(id => CDataBase.GetSkillDataByID(id).effectCode == "throw"));
		int t = Enumerable.Range(1, 4).First(k => Skill(mage, k).effectCode == "throw");
		WithSkill(mage, t);
		// The bullet is matched by the last segment of the first effect prefab path, with
		// StartsWith since spawned copies carry a suffix.
		string bullet = Skill(mage, t).effectPrefabName[0].Split('/').Last();
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<CGuideBullet>(), b => b.name.StartsWith(bullet));
		CCommon.UseSkill(t);
		bool thrown = false;
		// Checked on every one of ten frames and OR-ed, so a bullet that is spawned and gone
		// before the last frame still counts.
		for (int i = 0; i < 10; i++) { StandIn.Step(); thrown |= UnityEngine.Object.FindObjectsOfType<CGuideBullet>().Any(b => b.name.StartsWith(bullet)); }
		Assert.True(thrown);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void SaveAndLoad_RestoreAllProgress()
	{
		CCommon.curGold = 12345.5m; CCommon.curGem = 77;
		CCommon.boostExpTime = 100f; CCommon.boostSpeedTime = 200f; CCommon.boostFairyTime = 300f; CCommon.showAdTime = 400f;
		CCommon.isFirstRun = false; CCommon.inAppPurchase = 1; CCommon.curSelectedHeroIndex = 1;
		// Eighteen-digit values: the exact equalities after loading need every digit kept through
		// save.
		CCommon.unlockLevel[2] = 3; CCommon.maxFloor[2, 1] = 25; CCommon.sealedFloor[1, 2] = 20; CCommon.coolTime[0, 8] = 638000000000000000m;
		CPlayerHero h = CCommon.hero[1];
		h.unitData.level = 12; h.curExp = 33; h.coolTime = 638000000000000001m; h.coolTimeMax = 120; h.skillLevel[2] = 4; h.skillCoolTime[3] = 638000000000000002m;
		CCommon.unit[5].level = 9;
		CCommon.artifactList.Add(new CArtifact { id = 3, level = 2 });
		CCommon.artifactList.Add(new CArtifact { id = 21, level = 5 });
		CCommon.Save();

		Launch();
		Assert.Equal(12345.5m, (decimal)CCommon.curGold); Assert.Equal(77, (int)CCommon.curGem);
		float[] left = { CCommon.boostExpTime, CCommon.boostSpeedTime, CCommon.boostFairyTime, CCommon.showAdTime };   // the launch's frames count them down
		// For i = 1 boostSpeedTime must lie in [199.5, 200]: the half second covers the launch's
		// frames.
		for (int i = 0; i < 4; i++) Assert.InRange(left[i], 100f * (i + 1) - 0.5f, 100f * (i + 1));
		Assert.False(CCommon.isFirstRun); Assert.Equal(1, CCommon.inAppPurchase);
		// The field hero index follows the saved selected hero.
		Assert.Equal(1, CCommon.curSelectedHeroIndex); Assert.Equal(1, CCommon.curHeroIdx);
		Assert.Equal(3, CCommon.unlockLevel[2]); Assert.Equal(25, CCommon.maxFloor[2, 1]); Assert.Equal(20, CCommon.sealedFloor[1, 2]);
		Assert.Equal(638000000000000000m, CCommon.coolTime[0, 8]);
		h = CCommon.hero[1];
		Assert.Equal(new decimal[] { 12, 33, 638000000000000001m, 120 }, new[] { h.unitData.level, h.curExp, h.coolTime, h.coolTimeMax });
		Assert.Equal(4, h.skillLevel[2]); Assert.Equal(638000000000000002m, h.skillCoolTime[3]);
		// unit[0] was left alone, so the level 1 of a fresh start must come back too.
		Assert.Equal(9m, CCommon.unit[5].level); Assert.Equal(1m, CCommon.unit[0].level);
		// Compared as a sequence, so the order of the artifact list must survive as well.
		Assert.Equal(new[] { "3:2", "21:5" }, CCommon.artifactList.Select(a => a.id + ":" + a.level));
		// Load ran Calc: stats and prices follow the restored levels
		Assert.Equal(UnitPrice(5, 9), CCommon.unit[5].price);
		Assert.Equal(SkillPrice(4), h.skillPrice[2]);
	}

	[Fact]
	public void Ticks_OnTheRealClock_UsableOnceTheirTimeHasPassed()
	{
		// A tick one second in the past is usable, one second ahead is not; an hour ahead leaves
		// between 3599 and 3600 seconds.
		Assert.True(CCommon.CanUseByTicks(CCommon.GetNextTickTime(-1)));
		Assert.False(CCommon.CanUseByTicks(CCommon.GetNextTickTime(1)));
		Assert.InRange(CCommon.GetLeftTimeFromTick(CCommon.GetNextTickTime(3600)), 3599f, 3600f);
	}

	[Fact]
	public void Unit_PriceGrowsByARisingIncrement_StatsLinearInLevel_PassivesDiscountAndShortenSpawn()
	{
		CPlayerUnit u = CCommon.unit[3];
		CUnitData r = CDataBase.unit[3];
		foreach (int level in new[] { 0, 10 })
		{
			u.level = level;
			CCommon.Calc();
			// At level 0 the price is the unlock price and every stat is level times the row's
			// value, so all are zero.
			Assert.Equal(UnitPrice(3, level), u.price);
			Assert.Equal(new[] { r.power * level, r.armor * level, r.hp * level }, new[] { u.power, u.armor, u.maxHP });
			// Ten seconds is the spawn time without any unit_cooltime passive.
			Assert.Equal(10f, u.spawnTimeMax);
		}
		Own("unit_price", 2);
		Own("unit_cooltime", 1);
		decimal off = CCommon.GetPassiveSkillCodeValue("unit_price"), faster = CCommon.GetPassiveSkillCodeValue("unit_cooltime");
		Assert.True(off > 0 && faster > 0);
		// The discount is a percent of the price: off = 10 gives 90% of UnitPrice(3, 10).
		Assert.Equal(UnitPrice(3, 10) * (1 - off / 100), u.price);
		// The shortening is a percent of 10 s: faster = 20 gives 8 s.
		Assert.Equal(10f - 10f * (float)(faster / 100), u.spawnTimeMax);
	}

	[Fact]
	public void Hero_ExpNeededGrowsBy40ALevel_LevelUpCarriesExpOver_SkillPriceDoubles()
	{
		CPlayerHero h = CCommon.hero[0];
		// Need(1) = 100, Need(2) = 140, Need(3) = 100 + 0 + 40 + 80 = 220.
		decimal Need(int level) => 100 + Enumerable.Range(0, level).Sum(i => 40m * i);
		Assert.Equal(Need(1), h.maxExp);
		// Seven over the need, so after LevelUp exactly 7 must carry into level 2.
		h.curExp = Need(1) + 7;
		h.LevelUp();
		Assert.Equal(2m, h.unitData.level);
		Assert.Equal(7m, h.curExp);
		Assert.Equal(Need(2), h.maxExp);
		// Stats are linear in level, so level 2 doubles the row's power.
		Assert.Equal(CDataBase.hero[0].power * 2, h.unitData.power);

		h.skillLevel[2] = 5;
		CCommon.Calc();
		Assert.Equal(SkillPrice(5), h.skillPrice[2]);
		Own("hero_skillprice", 1);
		Assert.Equal(SkillPrice(5) * (1 - CCommon.GetPassiveSkillCodeValue("hero_skillprice") / 100), h.skillPrice[2]);
		Own("hero_criticalrate", 1);   // a percent, as the soldiers' one
		// A 0.05 base plus the passive as a percent: a passive of 10 gives 0.15.
		Assert.Equal(0.05f + (float)CCommon.GetPassiveSkillCodeValue("hero_criticalrate") / 100f, h.unitData.criticalRate);
	}

	[Theory]
	[InlineData(1250, 3)]
	public void RevivePrice_OneGemPerStarted600SecondsLeft(float left, int gems)
	{
		StartRun(1);
		CCommon.hero[0].coolTime = CCommon.GetNextTickTime(left);
		// One gem short of the price, so the label turns red and the revive is refused.
		CCommon.curGem = gems - 1;
		Send("GameUI(Clone)", "OnHeroReviveBtn");
		Assert.Equal(gems.ToString(), Text("revivePriceTxt"));
		Assert.Equal(Color.red, Find("revivePriceTxt").GetComponent<UILabel>().color);
		Send("GameUI(Clone)", "OnPopReviveBtn");   // one gem short: nothing happens
		Assert.Equal(gems - 1, (int)CCommon.curGem);
		// The refused revive leaves the cooldown running.
		Assert.False(CCommon.CanUseByTicks(CCommon.hero[0].coolTime));
	}

	[Fact]
	public void SkillReset_FiveGems_ClearsEveryCooldownOfTheFieldHero()
	{
		StartRun(1);
		CPlayerHero h = CCommon.hero[0];
		// All five skill slots cooling for 100 s.
		for (int k = 0; k < 5; k++) h.skillCoolTime[k] = CCommon.GetNextTickTime(100);
		CCommon.curGem = 4;
		Send("GameUI(Clone)", "OnResetSkillCoolPopOkBtn");
		Assert.Equal("5", Text("resetSkillCoolPriceTxt"));
		// With 4 gems the reset is refused and the first slot still cools.
		Send("GameUI(Clone)", "OnPopResetSkillCoolBtn");
		Assert.Equal(4, (int)CCommon.curGem);
		Assert.False(CCommon.CanUseByTicks(h.skillCoolTime[0]));
		CCommon.curGem = 5;
		// With exactly 5 gems every slot's cooldown is cleared and the gems go to 0.
		Send("GameUI(Clone)", "OnPopResetSkillCoolBtn");
		Assert.Equal(0, (int)CCommon.curGem);
		Assert.All(h.skillCoolTime.Take(5), t => Assert.True(CCommon.CanUseByTicks(t)));
	}
}
