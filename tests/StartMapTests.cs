// The start and title, the world map, options and language, persistence, tooltips, the log and anti-cheat, and the title's quit popup Cancel.
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.Detectors;
using UnityEngine;
using Xunit;

public class StartMapTests : GameTest
{
	/// <summary>
	/// Looks a key up in the text table and takes its Korean column by casting the language enum to
	/// an index, so expected strings follow the table rather than literals.
	/// </summary>
	static string Ko(string key) => CDataBase.text[key].text[(int)enumLanguage.korean];

	/// <summary>
	/// A tower counts as unlocked when its UIButton reports isEnabled, which is a separate check
	/// from whether the button is shown.
	/// </summary>
	static bool Enabled(string path) => Find(path).GetComponent<UIButton>().isEnabled;

	[Fact]
	public void FirstRunWalksIntroGiftAndTitleToTheMap()
	{
		// The intro has three pages, intro0 to intro2, and each must be visible before its OnHide
		// and hidden after it.
		for (int i = 0; i < 3; i++)
		{
			Assert.True(Shown("intro" + i));
			Send("intro" + i, "OnHide");
			Assert.False(Shown("intro" + i));
		}
		Assert.False(Shown("IntroUI(Clone)"));
		Assert.True(Shown("TitleUI(Clone)"));

		// The gift depends on the build: 10 gems when CCommon.isFree is set and 60 otherwise, so
		// the popup label reads "X 10" or "X 60".
		int gift = CCommon.isFree ? 10 : 60;
		Assert.Equal(gift, (int)CCommon.curGem);
		Assert.Equal("X " + gift, Text("gemQntyTxt"));
		Send("StartGiftPop(Clone)", "OnOkBtn");
		Assert.False(Shown("StartGiftPop(Clone)"));

		// The cloud's x is read before the back presses, so a larger x after the half-second wait
		// shows the title kept animating while the quit popup opened and closed.
		float cloudX = Find("TitleUI(Clone)/cloud0").transform.localPosition.x;
		Back();
		Assert.True(Shown("TitleUI(Clone)/quitPop"));
		Back();
		StandIn.Wait(0.5f);
		Assert.False(Shown("TitleUI(Clone)/quitPop"));
		Assert.True(Find("TitleUI(Clone)/cloud0").transform.localPosition.x > cloudX);

		Launch();   // the gift was saved once: no intro, no second gift
		Assert.False(Shown("IntroUI(Clone)"));
		Assert.False(Shown("StartGiftPop(Clone)"));
		// Reading the gem count again after relaunch catches a second gift, which would give 20 or
		// 120.
		Assert.Equal(gift, (int)CCommon.curGem);
		Send("TitleUI(Clone)", "OnTouchScreen");
		Assert.Equal("MinimapMode", CurrentMode());
		Assert.Empty(StandIn.Exceptions);
	}

	/// <summary>The quit popup's Cancel closes it as the back key does, the banner gone with it.</summary>
	[Fact]
	public void QuitPopupCancelledReopensOnOneBackKeyWithTheBannerGone()
	{
		Send("IntroUI(Clone)", "OnSkipBtn");
		Send("StartGiftPop(Clone)", "OnOkBtn");
		// Back on the title opens the quit popup, and the banner that the next assertion expects
		// appears with it.
		Back();
		Assert.True(GoogleMobileAd.lastBanner.IsOnScreen);
		Send("TitleUI(Clone)", "ClosePop");   // Cancel
		StandIn.Wait(0.5f);
		Assert.False(Shown("TitleUI(Clone)/quitPop"));
		Assert.False(GoogleMobileAd.lastBanner.IsOnScreen);
		// One back key after Cancel must reopen the popup, so Cancel may leave no state behind
		// that would swallow the key.
		Back();
		Assert.True(Shown("TitleUI(Clone)/quitPop"));
	}

	[Fact]
	public void FirstRunTakesTheSystemLanguageThenTheSavedOne()
	{
		// Launch() resets the system language, so this first launch is made by hand.
		File.Delete(PlayerPrefs.FilePath);
		StandIn.Reset();
		Application.systemLanguage = SystemLanguage.Korean;
		SceneBuilder.Build();
		StandIn.Step();
		StandIn.Step();
		Assert.Equal(Ko("introtext1"), Text("introText0"));

		Launch();   // the system says English now; the saved Korean stays
		Assert.Equal(enumLanguage.korean, CCommon.language);
		Assert.Equal(Ko("introtext1"), Text("introText0"));
	}

	[Fact]
	public void MapShowsPurseAndUnlocksAndStartsATowerRun()
	{
		// The fractional gold checks that the label goes through CCommon.NumberToString, and the
		// unlock levels give tower 0 level 3 and tower 1 level 1.
		CCommon.curGold = 12345.6m;
		CCommon.unlockLevel[0] = 3;
		CCommon.unlockLevel[1] = 1;
		ToMap();
		StandIn.Wait(0.2f);
		Assert.Equal(CCommon.NumberToString(CCommon.curGold), Text("goldText"));
		Assert.Equal(((int)CCommon.curGem).ToString("#,##0"), Text("gemText"));
		for (int i = 0; i < 6; i++)
		{
			// A button is enabled when its level is above zero, and star j+1 shows when the level
			// is at least j+2: level 3 shows stars 1 and 2, and level 1 shows none.
			Assert.Equal(CCommon.unlockLevel[i] > 0, Enabled("towerBtn" + i));
			for (int j = 0; j < 3; j++)
				Assert.Equal(CCommon.unlockLevel[i] >= j + 2, Shown("towerBtn" + i + "/nameTag/star/star_" + (j + 1)));
		}
		Assert.True(Enabled("towerBtn6"));    // infinity opens after the first tower

		// OnTower2Btn opens tower index 1, so the popup title comes from CDataBase.tower[1].
		Send("MinimapUI(Clone)", "OnTower2Btn");
		Assert.Equal(CDataBase.GetText(CDataBase.tower[1].name2TextCode), Text("difficultyPopWnd/TitleBg/Title"));
		Assert.True(Enabled("Button_easy"));
		Assert.False(Enabled("Button_normal"));   // locked difficulties
		Assert.False(Enabled("Button_hard"));

		Back();   // closes the popup, then back to the title
		StandIn.Wait(0.3f);
		Assert.False(Shown("difficultyPop"));
		Back();
		Assert.Equal("TitleMode", CurrentMode());

		Send("TitleUI(Clone)", "OnTouchScreen");
		Send("MinimapUI(Clone)", "OnTower2Btn");
		Send("MinimapUI(Clone)", "OnDifficultyPopEasyBtn");
		Assert.Equal(CDataBase.GetText("uiloadingtip"), Text("LoadingUI(Clone)/tipTxt"));
		// The tip label is fixed, but the tip text must match one of uiloadingtip1 to
		// uiloadingtip15.
		Assert.Contains(Text("LoadingUI(Clone)/tip"), Enumerable.Range(1, 15).Select(i => CDataBase.GetText("uiloadingtip" + i)));
		StandIn.Wait(2.5f);
		Assert.Equal("GameMode", CurrentMode());
		// Assert.Same requires the very tower object from the table.
		Assert.Same(CDataBase.tower[1], CCommon.curTowerData);
		Assert.Equal(enumDifficulty.easy, CCommon.difficulty);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void OptionsSaveSoundAndLanguageRelabelsTheMap()
	{
		ToMap();
		Send("MinimapUI(Clone)", "OnOptionBtn");
		Assert.True(Shown("optionPop"));
		// One toggle from the default turns sound off, setting both CCommon.volume and
		// AudioListener.volume to 0 and swapping the On button for Off.
		Send("MinimapUI(Clone)", "setSndChangeState");
		Assert.Equal(0, CCommon.volume);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Shown("OffStateBtn"));
		Assert.False(Shown("OnStateBtn"));
		Send("MinimapUI(Clone)", "OnOptionPopCancelBtn");
		StandIn.Wait(0.3f);
		Assert.False(Shown("optionPop"));

		Send("MinimapUI(Clone)", "SetLanguageState");
		Assert.True(Shown("langPopPanel"));
		Send("MinimapUI(Clone)", "OnKoreaBtn");
		StandIn.Wait(0.2f);
		Assert.False(Shown("langPopPanel"));
		Assert.Equal(Ko("towername1"), Text("towerName0"));
		Assert.Equal(Ko("uishopitemname4"), Text("getFreeGemBtn/Label"));

		// After relaunch, both the language and the muted sound must come back from what was
		// saved.
		Launch();
		ToMap();
		Assert.Equal(enumLanguage.korean, CCommon.language);
		Assert.Equal(Ko("towername1"), Text("towerName0"));
		Assert.True(Shown("OffStateBtn"));
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void GoingToTheBackgroundInARunSavesForTheNextLaunch()
	{
		StartRun(1);
		CCommon.curGold = 4321.5m;   // as the run would have earned
		CCommon.unlockLevel[1] = 2;
		// The pause is the only save trigger here, so the values seen after relaunch must have
		// been written at pause.
		StandIn.ApplicationPause(true);

		Launch();
		Assert.Equal(4321.5m, (decimal)CCommon.curGold);
		Assert.Equal(2, CCommon.unlockLevel[1]);
		Assert.False(Shown("IntroUI(Clone)"));
		ToMap();
		StandIn.Wait(0.2f);
		Assert.Equal(CCommon.NumberToString(4321.5m), Text("goldText"));
		Assert.True(Enabled("towerBtn1"));
	}

	[Fact]
	public void IconTooltipShowsInTheSharedPanelAndHides()
	{
		StartRun(1);
		string icon = "soldierListGrid/SoldierListItem(Clone)/icon";
		// The first soldier item's tooltip fills the shared UI Root panel from unit 0's name and
		// description text IDs.
		Send(icon, "ActiveToolTip");
		Assert.True(Shown("UI Root/toolTip"));
		Assert.Equal(CDataBase.GetText(CDataBase.unit[0].nameTextID), Text("UI Root/toolTip/title"));
		Assert.Equal(CDataBase.GetText(CDataBase.unit[0].descTextID), Text("UI Root/toolTip/description"));
		Send(icon, "InActiveToolTip");
		Assert.False(Shown("UI Root/toolTip"));
	}

	[Fact]
	public void PurchasePushesALogLineAndACheatQuits()
	{
		ToMap();
		Send("MinimapUI(Clone)", "OnShopPopBtn");
		Send("ShopPop(Clone)", "OnBuyExpBoosterBtn");
		// Buying the booster sends exactly one web request, and its URL carries the item code and
		// value as query parameters.
		string url = Assert.Single(WWW.requested);
		Assert.Contains("code=Boost_Exp&value=5", url);

		Assert.False(Application.quitRequested);
		// A detection from the anti-cheat detector must turn an unrequested quit into a requested
		// one.
		ObscuredCheatingDetector.SimulateDetection();
		Assert.True(Application.quitRequested);
	}
}
