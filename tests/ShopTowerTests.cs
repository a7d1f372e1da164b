// The shop, the boss towers, the infinity tower, the fairy and ads, the game service, and the rules under them.
using System;
using System.Linq;
using System.Reflection;
using TapjoyUnity;
using UnityEngine;
using Xunit;

public class ShopTowerTests : GameTest
{
	const string Map = "MinimapUI(Clone)", Lobby = "InfinityTowerLobbyUI(Clone)", Item = "listItemGrid/BossTowerListItem(Clone)";

	static bool Enabled(string path) => Find(path).GetComponent<UIButton>().isEnabled;

	/// <summary>A tap with no frames after it, where frames would change what is checked.</summary>
	static void Tap(string path, string method) => Find(path).SendMessage(method);

	/// <summary>The fairy's timer (60 to 120 s of play) runs out, as play would have it, and a frame passes.</summary>
	static void FairyComes()
	{
		typeof(CGameMode).GetField("fairyTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(CGameMode.instance, 0f);
		StandIn.Step();
	}

	static int BossTower => CDataBase.tower.FindIndex(t => t.timeLimit > 0);

	[Fact]
	public void ShopSellsBoostersGoldAndGemPacksOnTheMapInTheLobbyAndInTheRun()
	{
		ToMap();
		Send(Map, "OnShopPopBtn");
		string pop = "ShopPop(Clone)", item = pop + "/popBg/shopItem";
		CCommon.curGem = 15;
		decimal gold = CCommon.curGold;
		Send(pop, "OnBuyTimeBoosterBtn");
		Assert.Equal(10, (int)CCommon.curGem);
		Assert.InRange((float)CCommon.boostSpeedTime, 1190f, 1200f);
		Assert.False(Enabled(item + "0/buyBtn"));   // already running
		Assert.True(Enabled(item + "1/buyBtn") && Enabled(item + "2/buyBtn"));
		Send(pop, "OnBuyGoldBtn");
		Assert.Equal(gold + (CCommon.GetCleardFloor() + 1) * CCommon.goldBuyValue, (decimal)CCommon.curGold);
		// Not enough gems: the button is off and a tap buys nothing.
		Assert.False(Enabled(item + "1/buyBtn"));
		Send(pop, "OnBuyExpBoosterBtn");
		Assert.True(CCommon.boostExpTime <= 0);

		// Gem packs: the store answers "not paid" unless the test makes it pay.
		Send(pop, "OnIap2Btn");
		Assert.Equal(0, (int)CCommon.curGem);
		UM_InAppPurchaseManager.SucceedNextPurchase();
		Send(pop, "OnIap2Btn");
		Assert.Equal(60, (int)CCommon.curGem);

		// Free gems: the offerwall's points become gems (Tapjoy, or AppJJang for Korean).
		Tapjoy.GivePoints(7);
		Send(pop, "OnIap1Btn");
		Assert.Equal(67, (int)CCommon.curGem);
		CCommon.language = enumLanguage.korean;
		Nas.Plugin.GivePoints(5);
		Send(pop, "OnIap1Btn");
		Assert.Equal(72, (int)CCommon.curGem);
		Assert.Equal(1, Nas.Plugin.openCount);
		Send(pop, "OnCloseBtn");

		// The lobby's shop: the fairy booster.
		Send(Map, "OnTowerInfinityBtn");
		Send(Lobby, "OnShopPopBtn");
		Send(pop, "OnBuyAutoFairyBtn");
		Assert.Equal(62, (int)CCommon.curGem);
		Assert.InRange((float)CCommon.boostFairyTime, 3590f, 3600f);
		Assert.False(Enabled(item + "9/buyBtn"));
		Send(Lobby, "OnBackBtn");

		// The run's shop (the game UI's own buttons).
		StartRun(1);
		CCommon.curGem = 5;
		Send("GameUI(Clone)", "OnBuyExpBoosterBtn");
		Assert.Equal(0, (int)CCommon.curGem);
		Assert.True(CCommon.boostExpTime > 590);
		Assert.False(Enabled("GameUI(Clone)/shopItem1/buyBtn"));
		UM_InAppPurchaseManager.SucceedNextPurchase();
		Send("GameUI(Clone)", "OnIap3Btn");
		Assert.Equal(140, (int)CCommon.curGem);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void FreeGemsWhileTheOfferwallIsOfflineDoNothing()
	{
		Launch(() => GameObject.Find("TapJoyManager").GetComponent<TapjoyComponent>().enabled = false);   // offline: Tapjoy never connects
		ToMap();
		int gems = CCommon.curGem;
		Tapjoy.GivePoints(7);
		Send(Map, "OnShopPopBtn");
		Send("ShopPop(Clone)", "OnIap1Btn");
		Assert.Equal(gems, (int)CCommon.curGem);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void BossTowerListShowsLockCooldownAndReadyResetsForGemsAndRunsOnTime()
	{
		ToMap();
		int b = BossTower;
		CTowerData ready = CDataBase.tower[b], cool = CDataBase.tower[b + 1];
		CCommon.unlockLevel[b] = CCommon.unlockLevel[b + 1] = 1;   // as a save would hold it; the third stays locked
		CCommon.coolTime[0, b + 1] = CCommon.GetNextTickTime(cool.coolTime / 2 + 0.5f);
		Send(Map, "OnBossTowerPopBtn");

		Assert.True(Shown(Item + "/enableObj"));
		decimal[] first = { ready.rewardHeroID, ready.rewardArtifactID, ready.rewardGem, ready.rewardGold };
		string[] rewards = first.Select((v, i) => v <= 0 ? null : i < 2 ? "" : "X" + CCommon.NumberToIntString(v)).Where(s => s != null).Take(3).ToArray();
		for (int i = 0; i < rewards.Length; i++) Assert.Equal(rewards[i], Text(Item + "/bg/reward/reward_" + (i + 1) + "/Label"));

		Assert.True(Shown(Item + "#1/timeObj"));
		Assert.Equal(TimeSpan.FromSeconds(cool.coolTime / 2).ToString(@"hh\:mm\:ss"), Text(Item + "#1/timeObj/TimeTxt"));
		Assert.InRange(Find(Item + "#1/timeObj/timeGauge").GetComponent<UISlider>().value, 0.49f, 0.51f);

		// Locked: the button is off and a tap does nothing.
		Assert.True(Shown(Item + "#2/lockedObj"));
		Assert.False(Enabled(Item + "#2"));
		Send(Item + "#2", "OnBtnMe");
		Assert.False(Shown("BossTowerResetPop(Clone)"));

		// A cooling tower offers a reset for gems.
		Send(Item + "#1", "OnBtnMe");
		int price = (int)(cool.coolTime / 2 / 600) + 1;
		Assert.Equal(price.ToString(), Text("BossTowerResetPop(Clone)/wnd/gemTxt"));
		CCommon.curGem = price * 2;
		Send("BossTowerResetPop(Clone)", "OnOkBtn");
		Tap("BossTowerResetPop(Clone)", "OnOkBtn");   // a second tap while it closes takes nothing
		StandIn.Wait(0.5f);
		Assert.Equal(price, (int)CCommon.curGem);
		Assert.Equal(0m, CCommon.coolTime[0, b + 1]);
		Assert.False(Shown("BossTowerResetPop(Clone)"));
		Assert.True(Shown(Item + "#1/enableObj"));

		// A ready tower starts its timed run and its cooldown; the run fails when the time is up.
		Send(Item, "OnBtnMe");
		StandIn.Wait(2.5f);
		Assert.Equal("GameMode", CurrentMode());
		Assert.Equal(b, CCommon.curTowerIdx);
		Assert.InRange(CCommon.bossTowerTimeLimit, ready.timeLimit - 3, ready.timeLimit);
		Assert.InRange(CCommon.GetLeftTimeFromTick(CCommon.coolTime[0, b]), ready.coolTime - 5, ready.coolTime);
		CCommon.bossTowerTimeLimit = 0.5f;
		StandIn.Wait(3);   // the result screen comes 2 s after the end
		Assert.True(CCommon.isFail && !CCommon.isClear);
		Assert.True(Shown("resultUI(Clone)"));
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void InfinityLobbyShowsTheBoardAndMyRecordAndTheRunSubmitsTheFloor()
	{
		ToMap();
		Send(Map, "OnLogInBtn");
		UM_GameServiceManager.SubmitOtherScore("highscore", "rival", "Rival", 50);
		CCommon.unlockLevel[0] = 2;   // the infinity tower opens after the first tower
		Send(Map, "OnTowerInfinityBtn");
		Assert.Equal("InfinityTowerMode", CurrentMode());
		Assert.Equal("50", Text("gridWeek/rankingItem_1/scoreTxt"));
		Assert.False(Shown("gridWeek/rankingItem_2"));
		// back to the week tab while the all-time board is still asked for: that board fills, then the week's
		Tap(Lobby, "OnAllTimeRankTabBtn");
		Tap(Lobby, "OnWeeklyRankTabBtn");
		StandIn.Wait(0.2f);
		Assert.Equal("50", Text("gridAll/rankingItem_1/scoreTxt"));
		Assert.Equal("50", Text("gridWeek/rankingItem_1/scoreTxt"));

		CCommon.difficulty = enumDifficulty.hard;
		Send(Lobby, "OnGameStartBtn");
		StandIn.Wait(2.5f);
		Assert.Equal("GameMode", CurrentMode());
		Assert.Equal(6, CCommon.curTowerIdx);
		Assert.Equal(enumDifficulty.easy, CCommon.difficulty);
		CCommon.maxFloor[0, 6] = 60;   // as the units would climb
		StandIn.Wait(0.2f);
		Send("GameUI(Clone)", "OnGoMapBtn");
		Send("GameUI(Clone)", "OnPopGoMapBtn");
		Send(Map, "OnTowerInfinityBtn");

		Assert.Equal("60", Text("gridWeek/rankingItem_1/scoreTxt"));
		Assert.Equal("50", Text("gridWeek/rankingItem_2/scoreTxt"));
		Assert.Equal(new[] { "1", "60", "60" }, new[] { "myRankTxt", "myWaveTxt", "myScoreTxt" }.Select(t => Text(Lobby + "/" + t)));

		// Two board requests at once: each answer is read once, the later one last.
		int answers = 0;
		Action count = () => answers++;
		CGameCenter.UpdateScoresDisaplay += count;
		CGameCenter.GetScores(25, enumGameCenterLeaderboardTimeSpan.week, enumGameCenterLeaderboardCollectionType.global);
		UM_GameServiceManager.SubmitOtherScore("highscore", "late", "Late", 70);
		CGameCenter.GetScores(25, enumGameCenterLeaderboardTimeSpan.week, enumGameCenterLeaderboardCollectionType.global);
		StandIn.Step();
		CGameCenter.UpdateScoresDisaplay -= count;
		Assert.Equal(2, answers);
		Assert.Equal(70, CGameCenter.GetScore(1).score);
		Assert.Empty(StandIn.Exceptions);
	}

	// CGameCenter keeps the player's id, and the lobby looks the name up by it.
	[Fact]
	public void LeaderboardRowsShowThePlayersNames()
	{
		ToMap();
		Send(Map, "OnLogInBtn");
		UM_GameServiceManager.SubmitOtherScore("highscore", "a1", "Ann", 30);
		UM_GameServiceManager.SubmitOtherScore("highscore", "b2", "Bob", 20);
		Send(Map, "OnTowerInfinityBtn");
		Send(Lobby, "OnAllTimeRankTabBtn");
		Assert.Equal("Ann", Text("gridAll/rankingItem_1/playerNameTxt"));
		Assert.Equal("Bob", Text("gridAll/rankingItem_2/playerNameTxt"));
	}

	[Fact]
	public void FairyRewardsThroughTheAdOrByItselfWithTheBoosterAndFreeBuildsShowTheBanner()
	{
		ToMap();
		Send(Map, "OnTower1Btn");
		Assert.True(GoogleMobileAd.lastBanner.IsOnScreen);
		StartRun(1);
		Assert.False(GoogleMobileAd.lastBanner.IsOnScreen);

		// Both boosters running, the fairy brings gold or a gem.
		CCommon.boostSpeedTime = CCommon.boostExpTime = 1200f;
		CGamePopManager pm = CGamePopManager.instance;
		Assert.False(Shown("Fairy(Clone)"));
		FairyComes();
		Tap("Fairy(Clone)", "OnMouseDown");
		Assert.True(pm.viewADPop.activeSelf);
		bool gold = pm.viewADRewardIcon.spriteName == "shopIcon_buyGold";
		decimal reward = gold ? (CCommon.GetCleardFloor() * CCommon.goldBuyValue + CCommon.goldBuyValue) / 10 : 1;
		Assert.Equal(CCommon.NumberToString(reward), pm.viewADReward.text);
		decimal gold0 = CCommon.curGold;
		int gem0 = CCommon.curGem;
		Tap("GameUI(Clone)", "OnPopVewADBtn");   // the rewarded ad plays to its end
		Assert.Equal(gold0 + (gold ? reward : 0), (decimal)CCommon.curGold);
		Assert.Equal(gem0 + (gold ? 0 : 1), (int)CCommon.curGem);
		Assert.True(CCommon.showAdTime > 0);

		// With the fairy booster the next fairy pays by itself.
		CCommon.boostFairyTime = 3600f;
		StandIn.Wait(0.5f);
		(gold0, gem0) = (CCommon.curGold, CCommon.curGem);
		FairyComes();
		Assert.True(pm.getRewardADPop.activeSelf);
		Assert.False(Shown("Fairy(Clone)"));
		gold = pm.getRewardADRewardIcon.spriteName == "shopIcon_buyGold";
		reward = (CCommon.GetCleardFloor() * CCommon.goldBuyValue + CCommon.goldBuyValue) / 10;
		Assert.True(gold ? CCommon.curGold >= gold0 + reward : CCommon.curGem >= gem0 + 1);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void GameServiceLogsInFromTheMapUnlocksAchievementsAndOpensItsViews()
	{
		ToMap();
		Assert.True(Shown(Map + "/LogInBtn") && !Shown(Map + "/rankingBtn"));
		Send(Map, "OnLogInBtn");
		Assert.True(!Shown(Map + "/LogInBtn") && Shown(Map + "/rankingBtn") && Shown(Map + "/achieveBtn"));
		Send(Map, "OnRankBtn");
		Send(Map, "OnAchieveBtn");
		Assert.Equal(1, UM_GameServiceManager.Instance.leaderBoardsUIShown);
		Assert.Equal(1, UM_GameServiceManager.Instance.achievementsUIShown);

		StartRun(1);
		CCommon.curGold = CCommon.unit[0].price;
		Send("SoldierListItem(Clone)", "OnLvUpBtn");
		Assert.Contains("levelup_unit", UM_GameServiceManager.unlockedAchievements);
	}
}
