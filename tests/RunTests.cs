// The tower run, the seal, the back key in a run, and the rules they rest on:
// damage bounds, the result screen's rewards and unlocks, the seal price, the bosses' own attacks.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	static int D => (int)CCommon.difficulty;

	static string DifficultyBtn(enumDifficulty d) => "OnDifficultyPop" + (d == enumDifficulty.easy ? "Easy" : d == enumDifficulty.normal ? "Normal" : "Hard") + "Btn";

	/// <summary>From the map: a regular tower (index t) whose top floor was reached before, so its boss is there at the start.</summary>
	static void StartAtBoss(int t, enumDifficulty d = enumDifficulty.easy, int unlock = 1)
	{
		ToMap();
		CCommon.unlockLevel[t] = unlock;
		CCommon.maxFloor[(int)d, t] = CDataBase.tower[t].maxFloor;
		StartRun(t + 1, DifficultyBtn(d));
	}

	static CUnitMonster Boss() => UnityEngine.Object.FindObjectsOfType<CUnitMonster>()
		.First(m => m.GetType() != typeof(CUnitMonster) && m.gameObject.activeInHierarchy);

	/// <summary>A hit as a collision sends it.</summary>
	static void Hit(Component target, decimal damage, decimal level = 1000000000m, float critRate = 0f, decimal critDamage = 1m) =>
		target.gameObject.SendMessage("SetDamage", new CDamageData { from = CCommon.curHeroGameObject, level = level, damage = damage,
			criticalRate = critRate, criticalDamage = critDamage, push = false });

	/// <summary>The boss falls; the result screen comes 2 s later.</summary>
	static void KillBoss()
	{
		Hit(Boss(), 1e20m);
		StandIn.Wait(2.2f);
		Assert.True(Shown("resultUI(Clone)"), "no result screen");
	}

	static string Reward(int i) => Text("resultUI(Clone)/Anchor/Panel/reward/reward_" + i + "/Label");

	static string Times(decimal v) => "X" + CCommon.NumberToIntString(v);

	/// <summary>A tap on the screen at the height of a floor.</summary>
	static void TapFloor(int floor) => Program.Drag(960, Camera.main.WorldToScreenPoint(new Vector3(0, (floor - 1) * 1.9f - 4.75f, 0)).y, 0);

	// ------------------------------------------------------------------ the tower run

	[Fact]
	public void RunPlaysByItselfToTheResultAndOkReturnsToTheMapWithTheRewardsKept()
	{
		StartRun(1);
		CTowerData tower = CDataBase.tower[0];
		decimal gold0 = CCommon.curGold;
		int most = 0;
		bool tomb = false;
		for (int s = 0; s < 900 && !Shown("resultUI(Clone)"); s += 10)
		{
			StandIn.Wait(10);
			Assert.InRange(CCommon.unitCnt[0], 0, 10);
			most = Math.Max(most, CCommon.unitCnt[0]);
			tomb |= UnityEngine.Object.FindObjectsOfType<CTomb>().Any(t => t.gameObject.activeInHierarchy);
		}
		Assert.True(Shown("resultUI(Clone)"), "the run did not end within 15 minutes");

		// Floors unlocked as units climbed, units spawned and died, coins reached the purse, kills gave exp.
		Assert.Equal(tower.maxFloor, CCommon.maxFloor[0, 0]);
		Assert.All(Enumerable.Range(1, tower.maxFloor), f => Assert.True(CGameMode.instance.GetFloorData(f).isUnlocked()));
		Assert.True(most > 1);
		Assert.True(tomb);
		Assert.True(CCommon.curGold > gold0);
		Assert.True(CCommon.hero[0].unitData.level > 1);

		// The boss ended it: cleared, first-clear rewards (gems, gold), the next tower and difficulty unlocked.
		Assert.True(Shown("resultTxt0"));
		Assert.False(Shown("resultTxt1"));
		Assert.Equal(Times(tower.rewardGem), Reward(1));
		Assert.Equal(Times(tower.rewardGold), Reward(2));
		Assert.Contains(CDataBase.GetText("towerfullname2"), Text("unlockTowerTxt"));
		Assert.Equal(new[] { 2, 1 }, CCommon.unlockLevel.Take(2));
		Assert.Equal(1, CCommon.unlockLevel[6]);

		decimal gold = CCommon.curGold;
		int gem = CCommon.curGem;
		Send("resultUI(Clone)", "OnOkBtn");
		Assert.Equal("MinimapMode", CurrentMode());
		Assert.Equal(gem + tower.rewardGem, (int)CCommon.curGem);
		Assert.True(CCommon.curGold >= gold + tower.rewardGold);
		gold = CCommon.curGold;

		Launch();
		Assert.Equal(gem + tower.rewardGem, (int)CCommon.curGem);
		Assert.Equal(gold, (decimal)CCommon.curGold);
		Assert.Equal(new[] { 2, 1 }, CCommon.unlockLevel.Take(2));
		Assert.Empty(StandIn.Exceptions);
	}

	// The result screen unlocks the next tower only below the number of towers, so clearing the last one indexes nothing past it.
	[Fact]
	public void ClearingTheLastTowerPaysItsFirstRewardsAndUnlocksNothingPastTheEnd()
	{
		int t = CDataBase.tower.Count - 1;
		CTowerData tower = CDataBase.tower[t];
		ToMap();
		CCommon.unlockLevel[t] = 1;
		CCommon.maxFloor[0, t] = tower.maxFloor;
		Send("MinimapUI(Clone)", "OnBossTowerPopBtn");
		int item = Enumerable.Range(0, t).Count(i => CDataBase.tower[i].timeLimit > 0);
		Send("BossTowerListItem(Clone)" + (item > 0 ? "#" + item : ""), "OnBtnMe");
		StandIn.Wait(2.5f);
		Assert.Equal(t, CCommon.curTowerIdx);

		KillBoss();
		Assert.Empty(StandIn.Exceptions);
		Assert.Equal(CDataBase.GetText(CDataBase.hero[tower.rewardHeroID - 1].nameTextID), Reward(1));
		Assert.Equal(CDataBase.GetText(CDataBase.artifact[tower.rewardArtifactID - 1].nameTextCode), Reward(2));
		Assert.Equal(Times(tower.rewardGem), Reward(3));

		int gem = CCommon.curGem;
		Send("resultUI(Clone)", "OnOkBtn");
		Assert.Equal("MinimapMode", CurrentMode());
		Assert.Equal(1m, CCommon.hero[tower.rewardHeroID - 1].unitData.level);
		Assert.NotNull(CCommon.GetArtifactByID(tower.rewardArtifactID));
		Assert.Equal(gem + tower.rewardGem, (int)CCommon.curGem);
		Assert.Equal(2, CCommon.unlockLevel[t]);
		Assert.Empty(StandIn.Exceptions);
	}

	// ------------------------------------------------------------------ the seal

	static decimal SealPrice() =>
		CGameMode.instance.GetCoinDropByLevel(CGameMode.instance.GetMonsterLevelByFloor(CCommon.sealedFloor[D, CCommon.curTowerIdx] + 20)) * 2000
		* (CCommon.difficulty == enumDifficulty.normal ? 3 : CCommon.difficulty == enumDifficulty.hard ? 6 : 1);

	static void StartAtSeal(enumDifficulty d)
	{
		ToMap();
		CCommon.hero[0].unitData.level = 30;   // a hero that lives through floor 1 of tower 2
		CCommon.Calc();
		CCommon.unlockLevel[1] = 3;
		CCommon.maxFloor[(int)d, 1] = 21;
		StartRun(2, DifficultyBtn(d));
		Assert.True(Shown("sealBtn"));
	}

	[Fact]
	public void SealTakesTheGoldClearsTwentyFloorsAndLiftsTheHeroAboveThem()
	{
		StartAtSeal(enumDifficulty.easy);
		decimal price = SealPrice();

		// Not enough gold: the confirm does nothing.
		CCommon.curGold = price - 1;
		Send("GameUI(Clone)", "OnSealBtn");
		Assert.True(Shown("sealPop"));
		Send("GameUI(Clone)", "OnPopSeslBtn");
		Assert.Equal(0, CCommon.sealedFloor[0, 1]);
		Assert.Equal(price - 1, (decimal)CCommon.curGold);

		CCommon.curGold = price;
		Find("GameUI(Clone)").SendMessage("OnPopSeslBtn");
		Assert.Equal(0m, (decimal)CCommon.curGold);
		StandIn.Wait(0.5f);
		Assert.Equal(20, CCommon.sealedFloor[0, 1]);
		Assert.False(Shown("sealPop"));
		Assert.Equal("20", Text("sealedFloorTxt"));
		Assert.All(Enumerable.Range(1, 20), f => Assert.Empty(CGameMode.instance.GetFloorData(f).GetMonster()));
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<CUnitMonster>(), m => m.gameObject.activeInHierarchy && !m.IsDead() && m.GetFloor() <= 20);
		Assert.Equal(21, CCommon.curHeroClass.GetFloor());
		TapFloor(2);   // sealed: no move, no cooldown
		Assert.False(Shown("moveFloorGauge"));
		Assert.False(Shown("sealBtn"));
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void TapMovesTheHeroToAnOpenFloorButNotToALockedOneNorDuringTheCooldownAndDragScrollsUpToTheTopUntilTheNextRun()
	{
		ToMap();
		CCommon.maxFloor[0, 0] = 3;   // floors 1-3 reached before
		StartRun(1);

		TapFloor(5);
		Assert.Equal(1, CCommon.curHeroClass.GetFloor());
		Assert.False(Shown("moveFloorGauge"));
		TapFloor(3);
		Assert.Equal(3, CCommon.curHeroClass.GetFloor());
		Assert.True(Shown("moveFloorGauge"));
		TapFloor(2);
		Assert.Equal(3, CCommon.curHeroClass.GetFloor());

		Program.Drag(960, 900, -5000);
		Assert.Equal((CDataBase.tower[0].maxFloor - 1) * 1.9f - 4.75f, Camera.main.transform.position.y, 3);

		// A new run starts with the camera back at floor 1.
		Back();
		Send("GameUI(Clone)", "OnPopGoMapBtn");
		StartRun(1);
		Assert.Equal(0f, Camera.main.transform.position.y, 3);
	}

	// ------------------------------------------------------------------ the back key in a run

	[Fact]
	public void BackKeyClosesTheTopmostPopupAndWithNoneOffersTheMap()
	{
		StartRun(1);
		Back();
		Assert.True(Shown("goMapPop"));

		Send("GameUI(Clone)", "OnBossTowerPopBtn");
		Assert.True(Shown("BossTowerListPop(Clone)"));
		Back();
		StandIn.Wait(0.2f);
		Assert.False(Shown("BossTowerListPop(Clone)"));
		Assert.True(Shown("goMapPop"));

		Back();
		StandIn.Wait(0.4f);
		Assert.False(Shown("goMapPop"));
		Assert.Equal("GameMode", CurrentMode());

		Back();
		Send("GameUI(Clone)", "OnPopGoMapBtn");
		Assert.Equal("MinimapMode", CurrentMode());
		Assert.Empty(StandIn.Exceptions);
	}

	// The result screen's back key is its OK.
	[Fact]
	public void BackKeyOnTheResultScreenTakesTheRewardsToTheMap()
	{
		StartAtBoss(0);
		KillBoss();
		int gem = CCommon.curGem;
		Back();
		Assert.Equal("MinimapMode", CurrentMode());
		Assert.Equal(gem + CDataBase.tower[0].rewardGem, (int)CCommon.curGem);
		Assert.Empty(StandIn.Exceptions);
	}

	// ------------------------------------------------------------------ rules

	// Damage kept after defence is 1 - armor / (10 x attacker level), within [5%, 100%], halved by a curse;
	// at least 1 before the critical roll, which multiplies by the critical damage.
	[Fact]
	public void DamageKeepsToTheDefenceBoundsTheMinimumAndTheCritical()
	{
		StartRun(1);
		CUnitMonster m = CGameMode.instance.GetFloorData(1).GetMonster().Select(g => g.GetComponent<CUnitMonster>()).First(u => !u.IsDead());
		var cases = new (decimal armor, decimal level, decimal damage, float critRate, decimal critDamage, bool curse)[]
		{
			(5, 2, 100, 0, 1, false),     // armor 5 against level 2 keeps three quarters: the attacker's level pierces
			(100, 1, 100, 0, 1, false),   // never below 5%
			(-10, 1, 100, 0, 1, false),   // never above 100%
			(5, 1, 100, 0, 1, true),      // cursed: half of what defence keeps
			(0, 1, 0.5m, 0, 1, false),    // at least 1
			(0, 1, 100, 1, 2, false),     // critical
			(0, 1, 0.2m, 1, 1.5m, false), // the minimum comes before the critical
		};
		foreach (var c in cases)
		{
			m.SetLevel(1, 0, c.armor, 1000000m, 0f, 0f, 1m);
			m.Curse(c.curse ? 10f : 0f);
			Hit(m, c.damage, c.level, c.critRate, c.critDamage);
			decimal keep = Math.Min(Math.Max(1 - c.armor / (c.level * 10), 0.05m), 1m) / (c.curse ? 2 : 1);
			decimal expected = Math.Max(c.damage * keep, 1m) * (c.critRate >= 1 ? c.critDamage : 1m);
			Assert.Equal(expected, m.GetLastDamage());
		}
		Assert.Empty(StandIn.Exceptions);
	}

	// A soldier's bullet carries its power (times the push factor, 1 without the hero's push skill); a splash gives
	// every other unit near the hit the same share, and the unit struck only the hit.
	[Fact]
	public void ABulletCarriesItsShootersPowerAndASplashGivesEachOtherUnitNearbyTheSameShare()
	{
		StartRun(1);
		Vector3 at = new Vector3(0, 50, 0);
		CUnitMonster[] near = UnityEngine.Object.FindObjectsOfType<CUnitMonster>().Where(m => m.GetType() == typeof(CUnitMonster) && !m.IsDead()).Take(3).ToArray();
		Assert.Equal(3, near.Length);
		foreach (CUnitMonster m in near)
		{
			m.SetLevel(1, 0, 0, 1000000m, 0f, 0f, 1m);
			m.transform.position = at;
		}
		GameObject bulletRes = ((GameObject)CCommon.unit[1].res).GetComponent<CUnitBase>().bulletObj;
		CBullet bomb = CObjectPool.instance.GetObject(bulletRes, at, Quaternion.identity).GetComponent<CBullet>();
		bomb.Init(CCommon.curHeroGameObject, 1000000000m, 100m, 1f, true, 0f, 1m);
		bomb.SetPierce();
		bomb.SetSplash(0.5m);
		bomb.OnTriggerEnter2D(near[0].GetComponent<BoxCollider2D>());
		Assert.Equal(new[] { 100m, 50m, 50m }, near.Select(m => m.GetLastDamage()));

		CCommon.unit[1].level = 1;   // an archer, as bought
		CCommon.Calc();
		CCommon.unit[1].spawnTime = CCommon.unit[1].spawnTimeMax;
		CBullet shot = null;
		for (int i = 0; i < 600 && shot == null; i++)
		{
			StandIn.Step();
			shot = UnityEngine.Object.FindObjectsOfType<CBullet>().FirstOrDefault(b => Field<GameObject>(b, typeof(CBullet), "shooter")?.GetComponent<CUnitPlayer>() is CUnitPlayer p && !(p is CUnitHero));
		}
		Assert.NotNull(shot);
		CUnitPlayer archer = Field<GameObject>(shot, typeof(CBullet), "shooter").GetComponent<CUnitPlayer>();
		Assert.Equal(Field<decimal>(archer, typeof(CUnitBase), "power") * archer.GetPowerValue(), Field<decimal>(shot, typeof(CBullet), "damage"));
		Assert.Empty(StandIn.Exceptions);
	}

	// A unit handed out again by the pool starts clean: no burn, curse, slow or push rate from its last life.
	[Fact]
	public void AUnitBackFromThePoolKeepsNoBurnCurseSlowOrPushFromItsLastLife()
	{
		StartRun(1);
		CUnitMonster m = CGameMode.instance.GetFloorData(1).GetMonster().Select(g => g.GetComponent<CUnitMonster>()).First(u => !u.IsDead());
		m.DotDamageTime(new CDamageData { damage = 5, level = 1 }, 10f);
		m.Curse(10f);
		m.SetSpeedRate(0.5f);
		m.SetPushRate(3f);
		m.gameObject.SetActive(false);   // gone, back in the pool
		m.gameObject.SetActive(true);    // handed out again
		Assert.Equal(0f, m.GetDotDamageTime());
		Assert.Equal(0f, m.GetCurseTime());
		Assert.Equal(1f, Field<float>(m, typeof(CUnitBase), "speedRate"));
		Assert.Equal(1f, Field<float>(m, typeof(CUnitBase), "pushRate"));
	}

	// A clear pays by the tower's unlock level and the difficulty (first clear of a difficulty: the first-clear
	// gems and gold, else the repeat ones; x3 on normal, x6 on hard) and unlocks the next difficulty.
	[Theory]
	[InlineData(2, enumDifficulty.normal)]
	[InlineData(3, enumDifficulty.normal)]
	[InlineData(3, enumDifficulty.hard)]
	[InlineData(4, enumDifficulty.hard)]
	public void ClearRewardsAndUnlocksFollowUnlockLevelAndDifficulty(int unlock, enumDifficulty d)
	{
		StartAtBoss(0, d, unlock);
		KillBoss();
		CTowerData tower = CDataBase.tower[0];
		bool first = unlock == (int)d + 1;
		decimal times = d == enumDifficulty.normal ? 3 : d == enumDifficulty.hard ? 6 : 1;
		Assert.Equal(Times((first ? tower.rewardGem : tower.cleard_rewardGem) * times), Reward(1));
		Assert.Equal(Times((first ? tower.rewardGold : tower.cleard_rewardGold) * times), Reward(2));
		Assert.Equal("", Reward(3));
		Assert.Equal(Math.Max(unlock, (int)d + 2), CCommon.unlockLevel[0]);
		Assert.Equal(1, CCommon.unlockLevel[1]);
		Assert.Equal(d != enumDifficulty.hard, Shown("unlockModeTxt"));
		Assert.Empty(StandIn.Exceptions);
	}

	// The seal costs the coin drop at the level 20 floors above the seal x 2000, x3 on normal and x6 on hard;
	// the popup and the run's seal button judge the same price.
	[Theory]
	[InlineData(enumDifficulty.normal)]
	[InlineData(enumDifficulty.hard)]
	public void SealPriceScalesWithDifficulty(enumDifficulty d)
	{
		StartAtSeal(d);
		decimal price = SealPrice();
		CCommon.curGold = price - 1;
		Send("GameUI(Clone)", "OnSealBtn");
		Assert.Equal(CCommon.NumberToString(price), Text("sealPriceTxt"));
		Assert.False(Find("sealPopOkBtn").GetComponent<UIButton>().isEnabled);
		Assert.Equal(Color.red, Find("sealBtnFloorTxt").GetComponent<UILabel>().color);

		CCommon.curGold = price + 1;
		StandIn.Wait(0.2f);
		Assert.True(Find("sealPopOkBtn").GetComponent<UIButton>().isEnabled);
		Assert.Equal(Color.white, Find("sealBtnFloorTxt").GetComponent<UILabel>().color);
		Assert.Empty(StandIn.Exceptions);
	}

	static int Summoned(string prefab) => CGameMode.instance.GetFloorData(CCommon.curTowerData.maxFloor).GetMonster()
		.Where(g => g.activeSelf && g.name.StartsWith(prefab)).Distinct().Count();

	// Each regular tower's boss (map tower n has CUnitBoss n) with the hero standing 1.4 before it: tough, harmless, still.
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(6)]
	public void EachBossUsesItsOwnAttack(int n)
	{
		StartAtBoss(n - 1);
		int top = CCommon.curTowerData.maxFloor;
		CUnitMonster boss = Boss();
		Assert.Equal("CUnitBoss" + n, boss.GetType().Name);
		foreach (GameObject g in CGameMode.instance.GetFloorData(top).GetMonster())
			if (g != boss.gameObject) g.SetActive(false);   // the floor's own monsters away (still counted: no refill)
		for (int i = 0; i < 90 && CCommon.curHeroClass == null; i++) StandIn.Step();
		CGameMode.instance.SetHero(top, new Vector2(0, 0));
		CUnitHero hero = CCommon.curHeroClass;
		hero.SetLevel(1, 0, 0, 10000000m, 0f, 0f, 1m);
		StandIn.Wait(2f);   // the boss appears

		switch (n)
		{
			case 1:   // homing feathers hurt, the tornado pushes away
				StandIn.Wait(7.5f);
				Assert.True(hero.GetHPRate() < 1);
				Assert.True(hero.transform.position.x < -0.5f);
				break;
			case 2:   // the stomp hurts the whole floor; each hit calls a golem
				StandIn.Wait(7.5f);
				Assert.True(hero.GetHPRate() < 1);
				int golems = Summoned("D_golem_rock");
				Hit(boss, 1);
				Assert.Equal(golems + 1, Summoned("D_golem_rock"));
				break;
			case 3:   // a rolling snowball hurts, and is gone after its fifth hit
				StandIn.Wait(3.5f);
				Assert.True(hero.GetHPRate() < 1);
				CSnowBullet snow = CObjectPool.instance.GetObject(Resources.Load("Prefabs/Eft/eftPrefab_rollingSnow"), boss.transform.position, Quaternion.identity).GetComponent<CSnowBullet>();
				snow.Init(boss.gameObject, 1, 1, -1f, false);
				snow.SetPierce();   // as the boss throws it
				for (int i = 0; i < 5; i++) snow.OnTriggerEnter2D(hero.GetComponent<BoxCollider2D>());
				Assert.False(snow.gameObject.activeSelf);
				break;
			case 4:   // a hit is struck back at once, and the boss regenerates: two half hits 4 s apart leave it alive
				decimal half = CGameMode.instance.GetMonsterLevelByFloor(top) * 150;
				Hit(boss, half);
				Assert.True(hero.GetHPRate() < 1);
				StandIn.Wait(4f);
				Hit(boss, half * 1.1m);
				Assert.False(boss.IsDead());
				break;
			case 5:   // red gargoyles come every 2 s
				StandIn.Wait(2.5f);
				Assert.True(Summoned("N_gargoyle_red") >= 1);
				break;
			case 6:   // skeletons come every 2 s; the life drain hurts and flies back to the boss
				StandIn.Wait(3.3f);
				Assert.True(Summoned("D_skeleton_warrior") >= 1);
				Assert.Contains(UnityEngine.Object.FindObjectsOfType<CLifeDrain>(), l => l.gameObject.activeInHierarchy);
				Assert.True(hero.GetHPRate() < 1);
				break;
		}
		Assert.Empty(StandIn.Exceptions);
	}
}
