// The tests' start: a fresh launch through the example's scene, and taps sent the way the example sends them.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");

	/// <summary>Every test starts as a new player's first launch.</summary>
	protected GameTest()
	{
		File.Delete(prefsFile);
		PlayerPrefs.FilePath = prefsFile;
		UM_InAppPurchaseManager.ResetStandIn();
		UM_GameServiceManager.ResetStandIn();
		Nas.Plugin.ResetStandIn();
		Launch();
	}

	/// <summary>Starts the game again on what was saved, as a new process would; beforeStart changes the scene before its first frame.</summary>
	protected static void Launch(Action beforeStart = null)
	{
		StandIn.Reset();
		PlayerPrefs.FilePath = prefsFile;
		SceneBuilder.Build();
		beforeStart?.Invoke();
		StandIn.Step();
		StandIn.Step();
	}

	protected static GameObject Find(string path)
	{
		GameObject go = Program.Resolve(path);
		Assert.True(go != null, "no active object at " + path);
		return go;
	}

	protected static bool Shown(string path) => Program.Resolve(path) != null;

	/// <summary>A field the game keeps to itself, declared in type t.</summary>
	protected static T Field<T>(object o, Type t, string name) => (T)t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

	/// <summary>A tap: the handler gets the message, then a moment of frames passes.</summary>
	protected static void Send(string path, string method, object arg = null)
	{
		GameObject go = Find(path);
		if (arg == null) go.SendMessage(method); else go.SendMessage(method, arg);
		StandIn.Wait(0.2f);
	}

	protected static void Back()
	{
		StandIn.PressKeyUp(KeyCode.Escape);
		StandIn.Wait(0.2f);
	}

	protected static string Text(string path) => Find(path).GetComponent<UILabel>().text;

	protected static string CurrentMode() => GameObject.Find("ModeControl").GetComponent<CModeControl>().GetCurrentMode();

	/// <summary>Intro skipped, the first-run gift taken, the title touched: the world map.</summary>
	protected static void ToMap()
	{
		if (Shown("IntroUI(Clone)")) Send("IntroUI(Clone)", "OnSkipBtn");
		if (Shown("StartGiftPop(Clone)")) Send("StartGiftPop(Clone)", "OnOkBtn");
		Send("TitleUI(Clone)", "OnTouchScreen");
		Assert.Equal("MinimapMode", CurrentMode());
	}

	/// <summary>From the map: tower button n (1-based, as the map names them) on the given difficulty button.</summary>
	protected static void StartRun(int towerBtn, string difficultyBtn = "OnDifficultyPopEasyBtn")
	{
		ToMapIfNeeded();
		Send("MinimapUI(Clone)", "OnTower" + towerBtn + "Btn");
		Send("MinimapUI(Clone)", difficultyBtn);
		StandIn.Wait(2.5f);   // the loading screen stays 2 s
		Assert.Equal("GameMode", CurrentMode());
	}

	protected static CSkillData Skill(int hero, int k) => CDataBase.GetSkillDataByID(CDataBase.hero[hero].skillId[k]);

	/// <summary>Before the run, as a save would hold it: hero h owned with skill k learned, and selected.</summary>
	protected static void WithSkill(int h, int k)
	{
		ToMap();
		CCommon.hero[h].unitData.level = 1;
		CCommon.hero[h].skillLevel[k] = 1;
		CCommon.curSelectedHeroIndex = h;
		CCommon.Calc();
		StartRun(1);
	}

	static void ToMapIfNeeded()
	{
		if (CurrentMode() != "MinimapMode") ToMap();
	}
}
