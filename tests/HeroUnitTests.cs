// A run's game UI (soldiers, heroes, active skills, artifacts) and the rules under them: a hero's own stats
// and passives, summons outside the unit slots, the artifact grid's layout.
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroUnitTests : GameTest
{
	/// <summary>
	/// Index 0 has no suffix; Row("soldierListGrid", "SoldierListItem", 3) gives
	/// "soldierListGrid/SoldierListItem(Clone)#3".
	/// </summary>
	static string Row(string list, string item, int i) => list + "/" + item + "(Clone)" + (i > 0 ? "#" + i : "");
	static string Soldier(int i) => Row("soldierListGrid", "SoldierListItem", i);
	static string Hero(int i) => Row("heroListTable", "HeroListItem", i);
	static string Artifact(int i) => Row("artifactUiGrid", "ArtifactItem", i);
	/// <summary>
	/// Reads a non-public field declared on CUnitBase through GameTest.Field.
	/// </summary>
	static T Field<T>(object o, string name) => Field<T>(o, typeof(CUnitBase), name);
	static bool Enabled(string path) => Find(path).GetComponent<UIButton>().isEnabled;
	/// <summary>
	/// A 10^12 hit at level 1 without push, sent as a message to whatever handles SetDamage on the
	/// object.
	/// </summary>
	static void Kill(GameObject go) => go.SendMessage("SetDamage", new CDamageData { damage = 1e12m, level = 1, push = false });

	// ---- Soldiers
	[Fact]
	public void Soldiers_LevelWithGoldOrGems_BulkButtons_StatsShown_NextSpawnUsesThem()
	{
		StartRun(1);
		CPlayerUnit u = CCommon.unit[0];
		CUnitData row = CDataBase.unit[0];
		// p1 is the price of the next level from the start level 1, p2 that of level 2, so one buy
		// leaves exactly 10 × p2.
		decimal p1 = u.price, p2 = CommonRulesTests.UnitPrice(0, 2);
		CCommon.curGold = p1 + 10 * p2;
		Send(Soldier(0), "OnLvUpBtn");
		Assert.Equal(2m, u.level);
		Assert.Equal(10 * p2, (decimal)CCommon.curGold);
		// Gold for ten of the next price shows the x10 button; the x100 one stays hidden.
		Assert.True(Shown(Soldier(0) + "/upgrade10Btn"));
		Assert.False(Shown(Soldier(0) + "/upgrade100Btn"));

		// x10 buys while the gold lasts
		decimal gold = CCommon.curGold, level = 2;
		// Mirrors the x10 buy: at most ten levels, each at the current level's price, stopping at
		// the first it cannot pay; the first costs p2, later ones more, so fewer than ten fit.
		for (int i = 0; i < 10 && gold >= CommonRulesTests.UnitPrice(0, level); i++) gold -= CommonRulesTests.UnitPrice(0, level++);
		Send(Soldier(0), "OnUpgrade10Btn");
		Assert.Equal(level, u.level);
		Assert.Equal(gold, (decimal)CCommon.curGold);
		Assert.Equal("LV. " + level, Text(Soldier(0) + "/lvTxt"));
		Assert.Equal(CCommon.NumberToString(CommonRulesTests.UnitPrice(0, level)), Text(Soldier(0) + "/upPriceTxt"));
		Assert.Equal((row.power * level).ToString("#,##0"), Text(Soldier(0) + "/dmgTxt"));
		Assert.Equal((row.hp * level).ToString("#,##0"), Text(Soldier(0) + "/lifeTxt"));
		// Units on the field of this kind against the cap of 10.
		Assert.Equal("( " + CCommon.unitCnt[0] + " / 10 )", Text(Soldier(0) + "/limitTxt"));

		// A full spawn timer makes a soldier appear within the next frames, carrying the new
		// level's stats.
		u.spawnTime = u.spawnTimeMax;
		StandIn.Wait(0.1f);
		Assert.Contains(Object.FindObjectsOfType<CUnitPlayer>(), p => !(p is CUnitHero) && Field<decimal>(p, "level") == level
			&& Field<decimal>(p, "power") == row.power * level && Field<decimal>(p, "maxHP") == row.hp * level);

		// from index 10 an unbought unit costs gems
		Assert.Equal("gem", Find(Soldier(10) + "/upBtn/icon").GetComponent<UISprite>().spriteName);
		// Exactly the price in gems, so after the buy none are left and gold is untouched.
		CCommon.curGem = (int)CCommon.unit[10].price;
		Send(Soldier(10), "OnLvUpBtn");
		Assert.Equal(1m, CCommon.unit[10].level);
		Assert.Equal(0, (int)CCommon.curGem);
		Assert.Equal(gold, (decimal)CCommon.curGold);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void Soldiers_NotEnoughGold_ButtonDisabledAndNothingBought()
	{
		StartRun(1);
		// One gold below the price; the wait lets the UI refresh the button's enabled state.
		CCommon.curGold = CCommon.unit[1].price - 1;
		StandIn.Wait(0.2f);
		Assert.False(Enabled(Soldier(1) + "/upBtn"));
		// The handler refuses too, not only the disabled button.
		Send(Soldier(1), "OnLvUpBtn");
		Assert.Equal(0m, CCommon.unit[1].level);
		Assert.Equal(CCommon.unit[1].price - 1, (decimal)CCommon.curGold);
	}

	// ---- Heroes
	[Fact]
	public void Heroes_UpgradePassiveWithGold_UnlockWithGems_SelectChangesFieldHeroAndSkillBar()
	{
		StartRun(1);
		CPlayerHero knight = CCommon.hero[0];
		CSkillData passive = Skill(0, 0);   // the knight's passive: hero_power
		// Exactly the price of the first passive level, so the upgrade leaves 0 gold.
		CCommon.curGold = knight.skillPrice[0];
		Send(Hero(0) + "/activePanel/tweenObect/HeroSkillItem(Clone)", "OnUpgradeBtn");
		Assert.Equal(1, knight.skillLevel[0]);
		Assert.Equal(0m, (decimal)CCommon.curGold);
		// The next price is SkillPrice(1) = 10000.
		Assert.Equal(CommonRulesTests.SkillPrice(1), knight.skillPrice[0]);
		// Base power × level × (1 + value / 100): a value of 10 gives × 1.1.
		decimal power = CDataBase.hero[0].power * knight.unitData.level * (1 + passive.value / 100);
		Assert.Equal(power, knight.unitData.power);
		// The label shows the floored power.
		Assert.Equal(System.Math.Floor(power).ToString("#,##0"), Text(Hero(0) + "/activePanel/dmgTxt"));

		int gem = CDataBase.hero[1].gem;
		CCommon.curGem = gem - 1;
		StandIn.Wait(0.2f);
		// One gem short of the hero row's unlock price: disabled button, and the handler below
		// refuses as well.
		Assert.False(Enabled(Hero(1) + "/inActivePanel/Button"));
		Send(Hero(1), "OnUnlockHeroBtn");
		Assert.Equal(0m, CCommon.hero[1].unitData.level);
		CCommon.curGem = gem;
		Send(Hero(1), "OnUnlockHeroBtn");
		Assert.Equal(1m, CCommon.hero[1].unitData.level);
		Assert.Equal(0, (int)CCommon.curGem);
		Assert.True(Shown(Hero(1) + "/activePanel"));
		// the new marker: a skill of this hero's own below its maximum level, and gold for it
		CCommon.curGold = 1000000000m;
		StandIn.Wait(0.2f);
		Assert.True(Shown(Hero(1) + "/newSpr"));
		// Every skill at a maxLevel of 1 and learned to 1 leaves nothing to upgrade, so the marker
		// goes despite the gold.
		for (int k = 0; k < 5; k++) { Skill(1, k).maxLevel = 1; CCommon.hero[1].skillLevel[k] = 1; }
		StandIn.Wait(0.2f);
		Assert.False(Shown(Hero(1) + "/newSpr"));
		CCommon.curGold = 0;

		// The old hero object is deactivated rather than removed, so it stays readable.
		GameObject old = CCommon.curHeroGameObject;
		Send(Hero(1), "OnSelectHeroBtn");
		Assert.Equal(1, CCommon.curHeroIdx);
		Assert.False(old.activeSelf);
		Assert.Equal(CDataBase.hero[1].id, CCommon.curHeroGameObject.GetComponent<CUnitHero>().heroID);
		Sprite[] icons = Resources.LoadAll<Sprite>("UI/skill_icon");
		Transform bar = Find("GameUI(Clone)/useSkillBg").transform;
		// Four buttons for the active slots 1 to 4; the passive in slot 0 has none.
		Assert.Equal(4, bar.childCount);
		for (int k = 0; k < 4; k++)
			Assert.Same(icons[Skill(1, k + 1).iconIndex], bar.GetChild(k).FindChild("Button/icon").GetComponent<UI2DSprite>().sprite2D);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void Heroes_DeadHeroCoolsDown_ComesBackAfter_OrRevivedForGems()
	{
		ToMap();
		CCommon.hero[0].unitData.level = 11;   // above level 10 a death costs (level - 10) minutes
		CCommon.Calc();
		StartRun(1);
		Kill(CCommon.curHeroGameObject);
		// Time for the death to resolve and the field hero to be cleared.
		StandIn.Wait(1.5f);
		Assert.Null(CCommon.curHeroGameObject);
		// Level 11 is one level above 10, so one minute: 60 s.
		Assert.Equal(60m, CCommon.hero[0].coolTimeMax);
		int left = (int)CCommon.GetLeftTimeFromTick(CCommon.hero[0].coolTime);
		// A few seconds below 60 allow for the frames since death.
		Assert.InRange(left, 57, 60);
		// Shown as mm:ss of the seconds left or one more: 59 s gives "00:59".
		Assert.Contains(Text("GameUI(Clone)/reviveTime"), new[] { left, left + 1 }.Select(s => (s / 60).ToString("00") + ":" + (s % 60).ToString("00")));
		Assert.True(Shown(Hero(0) + "/activePanel/reviveBtn"));

		// A cooldown ending now lets the hero come back within the next frames.
		CCommon.hero[0].coolTime = CCommon.GetNextTickTime(0);   // the minute has passed
		StandIn.Wait(0.2f);
		Assert.NotNull(CCommon.curHeroGameObject);
		Assert.False(Shown("GameUI(Clone)/reviveTime"));

		Kill(CCommon.curHeroGameObject);
		StandIn.Wait(1.5f);
		Send("GameUI(Clone)", "OnHeroReviveBtn");
		// One gem per started 600 s: 59 s left gives 0 + 1 = 1 gem.
		int price = (int)(CCommon.GetLeftTimeFromTick(CCommon.hero[0].coolTime) / 600) + 1;
		Assert.Equal(price.ToString(), Text("revivePop/revivePopWnd/revivePriceTxt"));
		CCommon.curGem = price;
		Send("GameUI(Clone)", "OnPopReviveBtn");
		Assert.Equal(0, (int)CCommon.curGem);
		Assert.NotNull(CCommon.curHeroGameObject);
		Assert.Empty(StandIn.Exceptions);
	}

	/// <summary>An unlocked hero's stats come from its hero row, not the soldier row of its index.</summary>
	[Fact]
	public void Heroes_UnlockedHeroShowsAndSpawnsWithItsOwnHeroStats()
	{
		StartRun(1);
		CCommon.curGem = CDataBase.hero[1].gem;
		Send(Hero(1), "OnUnlockHeroBtn");
		// Hero row stats at level 1, so the row's power and hp themselves.
		Assert.Equal(CDataBase.hero[1].power.ToString("#,##0"), Text(Hero(1) + "/activePanel/dmgTxt"));
		Assert.Equal(CDataBase.hero[1].hp.ToString("#,##0"), Text(Hero(1) + "/activePanel/lifeTxt"));
		Send(Hero(1), "OnSelectHeroBtn");
		Assert.Equal(CDataBase.hero[1].power, Field<decimal>(CCommon.curHeroClass, "power"));
	}

	/// <summary>A hero back on the field counts his passives again, though a purchase recomputed without them.</summary>
	[Fact]
	public void Heroes_KnightKeepsHisPassiveAfterASwitchAndBack()
	{
		// The knight owned at level 1 with his passive learned, and selected.
		WithSkill(0, 0);   // Brave Heart: hero_power
		CCommon.curGem = CDataBase.hero[1].gem;
		Send(Hero(1), "OnUnlockHeroBtn");
		Send(Hero(1), "OnSelectHeroBtn");
		CCommon.curGold = CCommon.unit[0].price;
		// A soldier purchase recomputes while hero 1 is on the field, without the knight's
		// passive.
		Send(Soldier(0), "OnLvUpBtn");
		Send(Hero(0), "OnSelectHeroBtn");
		// Level 1, so the hero row's power raised by the passive's percent.
		Assert.Equal(CDataBase.hero[0].power * (1 + Skill(0, 0).value / 100), Field<decimal>(CCommon.curHeroClass, "power"));
	}

	// ---- Active skills
	[Fact]
	public void Skills_UseStartsActiveAndCooldown_EffectWhileActive_CoolingTapOffersReset()
	{
		WithSkill(0, 1);
		CPlayerHero h = CCommon.hero[0];
		CSkillData sd = Skill(0, 1);   // Rage: hero_boost
		// WithSkill learned level 1; raising it to 2 before use.
		h.skillLevel[1] = 2;   // level 2 adds one activeTimeInc and one valueInc
		Send("useSkillBg/UseSkillBtn(Clone)", "OnUseSkillBtn");
		float time = (float)(sd.activeTime + sd.activeTimeInc);
		// Half a second below the full active time for the frames after the tap.
		Assert.InRange(h.skillActiveTime[1], time - 0.5f, time);
		Assert.False(CCommon.CanUseByTicks(h.skillCoolTime[1]));
		// Just used: active gauge near full, cooldown gauge near empty.
		Assert.InRange(Find("UseSkillBtn(Clone)/activeTimeGauge").GetComponent<UISlider>().value, 0.9f, 1f);
		Assert.InRange(Find("UseSkillBtn(Clone)/coolTimeGauge").GetComponent<UISlider>().value, 0f, 0.1f);
		Assert.Equal(sd.value + sd.valueInc, CCommon.GetActiveSkillCodeValue(sd.effectCode));
		// The shown power includes the running active boost as a percent, floored.
		Assert.Equal(System.Math.Floor(h.unitData.power * (1 + (sd.value + sd.valueInc) / 100)).ToString("#,##0"), Text(Hero(0) + "/activePanel/dmgTxt"));

		CCommon.curGem = 5;
		// A second tap while cooling opens the reset popup instead of using the skill.
		Send("useSkillBg/UseSkillBtn(Clone)", "OnUseSkillBtn");
		Assert.True(Shown("resetSkillCoolPop"));
		Assert.Equal("5", Text("resetSkillCoolPriceTxt"));
		Send("GameUI(Clone)", "OnPopResetSkillCoolBtn");
		Assert.Equal(0, (int)CCommon.curGem);
		Assert.True(CCommon.CanUseByTicks(h.skillCoolTime[1]));
		// The cooldown gauge is full again once the reset clears it.
		Assert.Equal(1f, Find("UseSkillBtn(Clone)/coolTimeGauge").GetComponent<UISlider>().value);
	}

	/// <summary>A summon has no unit slot, so it neither counts in nor indexes unitCnt.</summary>
	[Fact]
	public void Skills_SummonUnitsComeAndDieWithoutAUnitSlot()
	{
		int shaman = CDataBase.hero.FindIndex(d => d.skillId.Skip(1).Any(id => CDataBase.GetSkillDataByID(id).effectCode == "summon"));
		int k = Enumerable.Range(1, 4).First(i => Skill(shaman, i).effectCode == "summon");
		WithSkill(shaman, k);
		// A copy, so later comparisons are against the counts before the summon.
		int[] counted = (int[])CCommon.unitCnt.Clone();
		// A negative timer keeps soldiers from spawning and changing the counts meanwhile.
		CCommon.unit[0].spawnTime = -100;   // no soldier spawns meanwhile
		Send("useSkillBg/UseSkillBtn(Clone)", "OnUseSkillBtn");
		string name = Skill(shaman, k).effectPrefabName[0].Split('/').Last();
		CUnitPlayer[] summons = Object.FindObjectsOfType<CUnitPlayer>().Where(p => p.name.StartsWith(name)).ToArray();
		Assert.NotEmpty(summons);
		Assert.Equal(counted, CCommon.unitCnt);
		Kill(summons[0].gameObject);
		// Killing a summon leaves the counts unchanged as well.
		Assert.Equal(counted, CCommon.unitCnt);
		Assert.Empty(StandIn.Exceptions);
	}

	// ---- Artifacts
	[Fact]
	public void Artifacts_BuyRandomForGems_PriceRises_UpgradeForGems_EffectApplies_BossRewardsNamed()
	{
		ToMap();
		// A getStyle 0 artifact, the kind the random buy hands out, as the assertion on the bought
		// one checks.
		CArtifactData banner = CDataBase.artifact.First(a => a.getStyle == 0 && a.effectCode == "unit_power");
		CCommon.artifactList.Add(new CArtifact { id = banner.id, level = 1 });
		CCommon.Calc();
		StartRun(1);
		// 10 plus 15 per owned artifact: one owned gives 25, and after the buy 40.
		int price = 10 + 15 * 1;
		Assert.Equal(price.ToString(), Text("getArtifactBtnPrice"));
		CCommon.curGem = price - 1;
		StandIn.Wait(0.2f);
		Assert.False(Enabled("GameUI(Clone)/getArtifactBtn"));
		CCommon.curGem = price;
		StandIn.Wait(0.2f);
		Send("GameUI(Clone)", "OnRandomArtifact");
		Assert.Equal(2, CCommon.artifactList.Count);
		CArtifactData got = CDataBase.GetArtifactDataByID(CCommon.artifactList[1].id);
		Assert.Equal(0, got.getStyle);
		// The random pick skips the one already owned.
		Assert.NotEqual(banner.id, got.id);
		Assert.Equal(0, (int)CCommon.curGem);
		Assert.Equal((price + 15).ToString(), Text("getArtifactBtnPrice"));
		Assert.Equal("LV. 1/" + got.maxLevel, Text(Artifact(CDataBase.artifact.IndexOf(got)) + "/activePanel/lv"));

		int row = CDataBase.artifact.IndexOf(banner);
		// Five gems raise the banner from level 1 to 2 and leave none.
		CCommon.curGem = 5;
		Send(Artifact(row), "OnUpBtn");
		Assert.Equal(2, CCommon.GetArtifactByID(banner.id).level);
		Assert.Equal(0, (int)CCommon.curGem);
		// The banner's value × level as a percent on soldier power: a value of 10 at level 2 gives
		// × 1.2.
		decimal power = CDataBase.unit[0].power * CCommon.unit[0].level * (1 + (decimal)banner.value * 2 / 100);
		Assert.Equal(power, CCommon.unit[0].power);
		Assert.Equal(power.ToString("#,##0"), Text(Soldier(0) + "/dmgTxt"));

		int order = 0;
		// Towers with a time limit are numbered in table order, and each one's reward text ends
		// with that number.
		foreach (CTowerData t in CDataBase.tower.Where(t => t.timeLimit > 0))
		{
			order++;
			// Artifact ids are 1-based, so id n sits at index n - 1 of the table and of the grid
			// rows.
			Assert.Equal(1, CDataBase.artifact[t.rewardArtifactID - 1].getStyle);
			Assert.Equal(CDataBase.GetText("uibosstowerclearreward") + order, Text(Artifact(t.rewardArtifactID - 1) + "/inActivePanel/inActiveMsg"));
		}
		Assert.Empty(StandIn.Exceptions);
	}

	/// <summary>The artifact list lays out its own grid as it fills it, whatever Start runs first
	/// (here the grid's own Start is kept out by disabling it in the prefab).</summary>
	[Fact]
	public void Artifacts_ListLaysOutItsGrid()
	{
		ToMap();
		// The UIGrid is disabled on the game UI held by CUiManager before the run builds it, so
		// only the list's own layout can place the items.
		GameObject.Find("UI Root").GetComponent<CUiManager>().gameUI.transform.FindChild("artifactUiGrid").GetComponent<UIGrid>().enabled = false;
		StartRun(1);
		Transform grid = Find("GameUI(Clone)/artifactUiGrid").transform;
		var at = Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).localPosition).ToList();
		// Every item at a different position shows the list laid them out itself.
		Assert.Equal(CDataBase.artifact.Count, at.Distinct().Count());
	}
}
