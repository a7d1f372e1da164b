// The start's scene: what Unity's scene and prefab files would hold (the scene objects, the prefabs with
// the children the code looks up, placeholder art, the layer matrix), built for the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.Detectors;
using TapjoyUnity;
using UnityEngine;

public static class SceneBuilder
{
	/// <summary>
	/// Separates the game's components from library ones. Add stops right after adding a component
	/// from another assembly, and fills only fields that the game's own classes declare. It also
	/// resolves types by name, as with "C" plus a mode name or "CUnitBoss" plus a digit.
	/// </summary>
	static readonly Assembly game = typeof(CModeControl).Assembly;

	// Prefabs by the name of the inspector field that holds them.
	static readonly Dictionary<string, GameObject> prefabField = new Dictionary<string, GameObject>();

	// Where the inspector's objects sit: "PARENT: field field; ..." where PARENT is a field of the same
	// component or a path under its object ({i} is an array element's index).
	static readonly Dictionary<Type, string> layout = new Dictionary<Type, string>
	{
		[typeof(CTitleUI)] = "quitPop: quitPopWnd; quitPopWnd: quitPopTxt cancelTxt quitTxt",
		[typeof(CStartGiftPop)] = "popWnd: txt gemQntyTxt okBtnTxt",
		[typeof(CIntroUI)] = "intro{i}: introText",
		[typeof(CMinimapUI)] = "difficultyPop: difficultyPopWnd; optionPop: optionPopWnd; langPopPanel: langPopWnd",
		[typeof(CMinimapLanguage)] = "towerBtn{i}/nameTag: towerName; optionPop/optionPopWnd: optionPopLanguageTxt; langPopPanel/langPopWnd: langPopTitleTxt; "
			+ "difficultyPop/difficultyPopWnd/Button_easy: difEasyBtn; difficultyPop/difficultyPopWnd/Button_normal: difNormalBtn; difficultyPop/difficultyPopWnd/Button_hard: difHardBtn",
		[typeof(CShopPop)] = "popBg: shopPopTitle shopItem",
		[typeof(CBossTowerListPop)] = "popBg: listTitleTxt listItemGrid",
		[typeof(CBossTowerListItem)] = "timeObj: TimeTxt timeGauge",
		[typeof(CBossTowerResetPop)] = "wnd: txt timeTxt gemTxt okBtnTxt cancelBtnTxt",
		[typeof(CResultUI)] = "unlockNextTower: unlockTowerTxt; unlockMode: unlockModeTxt",
		[typeof(CGameHeroInfo)] = "activePanel: lvTxt dmgTxt lifeTxt MovSpdTxt reviveGauge reviveTxt toggleBtn reviveBtn tweenObect; inActivePanel: unlockPrice unlockBtn unlockCondition",
		[typeof(CArtifactItem)] = "activePanel: lv upBtn; upBtn: upPrice; inActivePanel: inActiveMsg",
		[typeof(CGameUI)] = "heroDieEffect: dieMsg; heroArtifactReviveEffect: reviveMsg; sealBtn: sealBtnFloorTxt newSealTxt",
		[typeof(CGamePopManager)] = string.Join("; ", new[] { "seal", "revive", "resetSkillCool", "viewAD", "getRewardAD", "goMap" }.Select(s =>
			s + "Pop: " + s + "PopWnd; " + s + "PopWnd: " + string.Join(" ", typeof(CGamePopManager).GetFields().Select(f => f.Name)
				.Where(n => n.StartsWith(s) && n != s + "Pop" && n != s + "PopWnd")))),
	};

	// What the code looks up by path or GetComponent beyond the inspector fields.
	static readonly Dictionary<Type, Action<Component>> extra = new Dictionary<Type, Action<Component>>
	{
		[typeof(CIntroUI)] = c => { foreach (GameObject g in ((CIntroUI)c).intro) Add<CIntroEvent>(g); },
		[typeof(CShopItem)] = c => { Add<UIButton>(c.gameObject, "buyBtn"); Add<UILabel>(c.gameObject, "buyBtn/price"); },
		[typeof(CShopPop)] = c => Add<TweenPosition>(((CShopPop)c).popBg),
		[typeof(CSoldierListItem)] = c =>
		{
			// The soldier row's icon gets a tooltip, its up button an icon sprite, and three stat
			// labels sit at fixed paths under the row.
			var s = (CSoldierListItem)c;
			Add<CToolTip>(s.icon.gameObject);
			Add<UISprite>(s.upBtn.gameObject, "icon");
			for (int i = 1; i <= 3; i++) Add<UILabel>(c.gameObject, "stat/statBg_" + i + "/Label");
			Add<UISprite>(c.gameObject, "stat/statBg_1/Sprite");
		},
		[typeof(CGameHeroInfo)] = c =>
		{
			var h = (CGameHeroInfo)c;
			Add<CToolTip>(h.icon.gameObject);
			Add<UIButton>(h.toggleBtn.gameObject);
			h.unlockBtn.name = "Button";   // the unlock button that the code also finds as inActivePanel/Button
			Add<UILabel>(h.unlockBtn, "UnlockTxt");
			Add<UILabel>(h.unlockCondition, "Label");
		},
		[typeof(CGameHeroSkill)] = c => Add<CToolTip>(((CGameHeroSkill)c).icon.gameObject),
		[typeof(CArtifactItem)] = c => { Add<CToolTip>(Add<UI2DSprite>(c.gameObject, "iconBg/icon").gameObject); Add<UISprite>(c.gameObject, "bg"); },
		[typeof(CUseSkillBtn)] = c =>
		{
			var u = (CUseSkillBtn)c;
			u.btn.name = "Button";   // btn is the Button child that holds the icon
			Add<UI2DSprite>(c.gameObject, "Button/icon");
			Add<UISlider>(u.coolTimeGauge);
			Add<UISlider>(u.activeTimeGauge);
		},
		[typeof(CMinimapUI)] = c =>
		{
			var m = (CMinimapUI)c;
			for (int i = 0; i < 6; i++)
				for (int j = 1; j <= 3; j++) Child(m.towerBtn[i], "nameTag/star/star_" + j);
			Add<UILabel>(m.difficultyPopWnd.gameObject, "TitleBg/Title");
			foreach (string b in new[] { "Button_easy", "Button_normal", "Button_hard" }) Add<UIButton>(m.difficultyPopWnd.gameObject, b);
			Add<TweenPosition>(m.langPopWnd);
		},
		[typeof(CBossTowerListPop)] = c => { var p = (CBossTowerListPop)c; Add<TweenPosition>(p.popBg); Add<UIGrid>(p.listItemGrid); },
		[typeof(CBossTowerListItem)] = c =>
		{
			Add<UIButton>(c.gameObject);
			for (int i = 1; i <= 3; i++) { Add<UISprite>(c.gameObject, "bg/reward/reward_" + i + "/icon"); Add<UILabel>(c.gameObject, "bg/reward/reward_" + i + "/Label"); }
		},
		[typeof(CResultUI)] = c =>
		{
			var r = (CResultUI)c;
			// Placeholder texts, so the result screen shows which of its two texts is active.
			Add<UILabel>(r.resultTxt[0]).text = "CLEAR";
			Add<UILabel>(r.resultTxt[1]).text = "FAIL";
			for (int i = 1; i <= 3; i++) { Add<UISprite>(c.gameObject, "Anchor/Panel/reward/reward_" + i + "/icon"); Add<UILabel>(c.gameObject, "Anchor/Panel/reward/reward_" + i + "/Label"); }
		},
		[typeof(CGameUI)] = c =>
		{
			var g = (CGameUI)c;
			Add<UISprite>(g.topHeroReviveGauge.gameObject, "Background");
			Add<UISprite>(g.topHeroReviveGauge.gameObject, "Foreground");
			Add<UISlider>(g.moveFloorGauge);
			Add<UIGrid>(g.soldierListGrid);
			Add<UITable>(g.heroListTable);
			Add<UIGrid>(g.artifactUiGrid);
			foreach (GameObject msg in new[] { g.heroDieEffect, g.heroArtifactReviveEffect }) Add<CInactiveTimer>(msg).inactiveTimer = 3f;   // the messages hide themselves
		},
		[typeof(CInfinityTowerLobbyUI)] = c =>
		{
			var l = (CInfinityTowerLobbyUI)c;
			// Both ranking grids get 25 rows; each row child carries a CRankingItem and a UISprite
			// on the same object.
			for (int i = 1; i <= 25; i++)
				foreach (GameObject grid in new[] { l.gridAll, l.gridWeek }) { Add<CRankingItem>(grid, "rankingItem_" + i); Add<UISprite>(grid, "rankingItem_" + i); }
		},
	};

	/// <summary>
	/// A fresh game as a new launch has it: the scene loaded (Awakes run), Start at the next step.
	/// Call after StandIn.Reset() when a scene was built before.
	/// </summary>
	public static void Build()
	{
		// The prefab map is rebuilt from nothing, so a second Build never hands out objects from
		// an earlier one.
		prefabField.Clear();
		ClearStatics();
		// Layers runs first because Body assigns layers by name.
		Layers();
		CDataBase.Init();   // the tables name the data-driven prefabs; CModeControl.Start loads them again
		// World reads the tables loaded just above for the data-driven prefab names and icon
		// counts.
		World();
		// The second clear leaves the tables empty again, as a new process has them, and also
		// resets the offerwall subscription.
		ClearStatics();
		// UiPrefabs comes after World because World fills prefabField, for example numberPrefab.
		// Fill hands a prefab only to fields whose names are already in that map.
		UiPrefabs();

		GameObject modeControl = StandIn.NewPrefab("ModeControl");
		var modes = new List<CModeData>();
		foreach (string name in Enum.GetNames(typeof(enumMode)))
		{
			// One child per enumMode name. Each carries the game type named "C" plus that name,
			// and only TitleMode is the default.
			GameObject m = Child(modeControl, name);
			Add(game.GetType("C" + name), m);
			modes.Add(new CModeData { name = name, gameObject = m, isDefault = name == "TitleMode" });
		}
		Add<CModeControl>(modeControl).modeObject = modes.ToArray();

		GameObject uiRoot = StandIn.NewPrefab("UI Root");
		Child(uiRoot, "Camera");
		// The place string puts the title and description fields under the toolTip object; the
		// UISprite then goes on toolTip itself.
		Add<UISprite>(Add<CUiManager>(uiRoot, null, "toolTip: title description").toolTip);

		GameObject mainCamera = StandIn.NewPrefab("Main Camera");
		// The tag is what Camera.main looks for, so ShowScreen's floor positions depend on it.
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.transform.position = new Vector3(0, 0, -10);

		var roots = new List<GameObject> { modeControl, uiRoot, mainCamera };
		foreach (Type t in new[] { typeof(CObjectPool), typeof(CEffectManager), typeof(CSoundManager), typeof(CItemManager), typeof(CDamageNumberManager),
			typeof(GameDataLog), typeof(CBoostManager), typeof(CContainerUtil), typeof(CADManager), typeof(AppJJangManager), typeof(NasServerHandler),
			typeof(TapJoyManager), typeof(CAntiCheatDetectionEvent) })
		{
			roots.Add(StandIn.NewPrefab(t.Name));
			Add(t, roots.Last());
		}
		roots.Find(r => r.name == "AppJJangManager").GetComponent<AppJJangManager>()._handlerName = "NasServerHandler";
		roots.Find(r => r.name == "TapJoyManager").AddComponent<TapjoyComponent>();
		// roots.Last() is the CAntiCheatDetectionEvent object here, because the Tapjoy component
		// went onto an earlier root. A simulated detection reaches its OnDetected.
		ObscuredCheatingDetector.StartDetection(roots.Last().GetComponent<CAntiCheatDetectionEvent>().OnDetected);

		// Loading runs the Awakes. Start waits for the first StandIn.Step.
		StandIn.LoadScene(roots.ToArray());
	}

	// The UI screens and popups, each built before the prefabs that hold it.
	static void UiPrefabs()
	{
		// Makes a prefab with its component filled, then records it under the inspector field
		// name. Any component filled later with a field of that name receives this prefab instead
		// of a new child.
		GameObject P<T>(string field, string name, params (string, int)[] counts) where T : Component
		{
			GameObject go = StandIn.NewPrefab(name);
			Add<T>(go, null, null, counts);
			return prefabField[field] = go;
		}
		// The order matters. Fill checks prefabField at the moment a component is filled, so a
		// prefab must be registered before any prefab holding it. BossTowerListItem therefore
		// comes before BossTowerListPop; reversed, the pop would get a plain child named
		// listItemPrefab.
		P<CStartGiftPop>("startGiftPopPrefab", "StartGiftPop");
		P<CBossTowerResetPop>("popPrefab", "BossTowerResetPop");
		P<CBossTowerListItem>("listItemPrefab", "BossTowerListItem");
		P<CBossTowerListPop>("bossTowerListPrefab", "BossTowerListPop");
		P<CShopPop>("shopPopPrefab", "ShopPop");
		P<CSoldierListItem>("soldierListItemPrefab", "SoldierListItem");
		P<CGameHeroSkill>("skillPrefab", "HeroSkillItem");
		P<CGameHeroInfo>("heroListItemPrefab", "HeroListItem");
		P<CArtifactItem>("artifactItemPrefab", "ArtifactItem");
		P<CUseSkillBtn>("useSkillPrefab", "UseSkillBtn");
		P<CResultUI>("resultUIPrefab", "resultUI");
		P<CEftGetArtifact>("eftGetArtifact", "EftGetArtifact");
		// A bare object: no component, only something for lvUpEftPrefab fields to instantiate.
		prefabField["lvUpEftPrefab"] = StandIn.NewPrefab("LvUpEft");
		// Makes introText an array of three. The layout places element i under intro{i}, so
		// introText0 sits under intro0, and so on.
		P<CIntroUI>("introUI", "IntroUI", ("introText", 3));
		P<CTitleUI>("titleUI", "TitleUI");
		// CMinimapLanguage is added after CMinimapUI has built its children. Its layout paths,
		// such as optionPop/optionPopWnd, then find those objects rather than making new ones.
		Add<CMinimapLanguage>(P<CMinimapUI>("minimapUI", "MinimapUI"));
		Add<CGamePopManager>(P<CGameUI>("gameUI", "GameUI", ("shopItem", 10)));   // the scene's array: the ten rows SetShopBtn fills
		P<CInfinityTowerLobbyUI>("LobbyUI", "InfinityTowerLobbyUI");
		P<CLoadingUI>("LoadingUI", "LoadingUI");
	}

	// ---------------------------------------------------------------- the world's prefabs and art

	static GameObject Reg(string path, GameObject go) { Resources.Register(path, go); return go; }

	/// <summary>
	/// A prefab with a blank sprite named after it; every visible world prefab starts here.
	/// </summary>
	static GameObject Art(string name)
	{
		GameObject go = StandIn.NewPrefab(name);
		go.AddComponent<SpriteRenderer>().sprite = Blank(name);
		return go;
	}

	static Sprite Blank(string name) => new Sprite(name);

	/// <summary>
	/// Sprites are named path_0 to path_(count-1) and registered together under path. Example: a
	/// count of 8 covers indexes 0 to 7.
	/// </summary>
	static Sprite[] Sheet(string path, int count)
	{
		Sprite[] s = Enumerable.Range(0, count).Select(i => Blank(path + "_" + i)).ToArray();
		Resources.RegisterAll(path, s);
		return s;
	}

	/// <summary>
	/// Registered under the full path but named after its last segment.
	/// "Prefabs/Eft/eftPrefab_heal" becomes an object named eftPrefab_heal.
	/// </summary>
	static GameObject Effect(string path)
	{
		GameObject go = Art(path.Substring(path.LastIndexOf('/') + 1));
		Add<CInactiveTimer>(go);
		return Reg(path, go);
	}

	/// <summary>
	/// The layer is looked up by name, so Layers must have named layers 8 to 12 before this runs.
	/// </summary>
	static Component Body(Type t, GameObject go, string layer, Vector2 size)
	{
		go.layer = LayerMask.NameToLayer(layer);
		go.AddComponent<BoxCollider2D>().size = size;
		return Add(t, go);
	}

	/// <summary>
	/// Every bullet, including skill projectiles, sits on the PlayerBullet layer. A null path
	/// leaves it unregistered, as with the basic bullet that is used only through bulletObj.
	/// </summary>
	static T Bullet<T>(string path, string name) where T : CBullet
	{
		GameObject go = Art(name);
		go.AddComponent<Rigidbody2D>();
		var b = (T)Body(typeof(T), go, "PlayerBullet", new Vector2(0.2f, 0.1f));
		if (path != null) Reg(path, go);
		return b;
	}

	static CUnitBase Unit(Type t, string path, enumUnitType type, GameObject bullet = null)
	{
		GameObject go = Art(Last(path));
		// Player types are tagged and layered Player; everything else counts as a monster and gets
		// an hpGauge child with a CGaugeBase.
		bool player = typeof(CUnitPlayer).IsAssignableFrom(t);
		go.tag = player ? "Player" : "Monster";
		var u = (CUnitBase)Body(t, go, player ? "Player" : "Monster", new Vector2(0.25f, 0.35f));
		u.type = type;
		// Fill skips bulletObj on purpose, leaving it null instead of making a child, so this
		// assignment decides it. Monsters and summons keep null.
		u.bulletObj = bullet;
		if (!player) Add<CGaugeBase>(go, "hpGauge");
		Reg(path, go);
		return u;
	}

	static string Last(string name) => name.Substring(name.LastIndexOf('/') + 1);

	// Everything the code instantiates or loads by path; the data-driven names are read from the tables.
	static void World()
	{
		GameObject bullet = Bullet<CBullet>(null, "bullet").gameObject;

		foreach (string e in new[] { "eftPrefab_seal", "EftPrefab_openLock", "eftPrefab_heal", "eftPrefab_lifeUp", "eftPrefab_critical",
			"EftPrefab_MoveFloorOut", "EftPrefab_MoveFloorIn", "EftPrefab_lvupLight", "eftPrefab_trap_4_warp", "eftPrefab_stump",
			"eftPrefab_hitElectricBall", "eftPrefab_dragonBreath", "eftPrefab_deathField", "eftPrefab_trap_burn" }) Effect("Prefabs/Eft/" + e);
		Effect("Eft/eftPrefab_tornado_enemy");
		Effect("Eft/eftPrefab_curse");
		for (int i = 1; i <= 6; i++) { Effect("Prefabs/Boss/eftPrefab_BossAppear_" + i); Effect("Prefabs/Boss/eftPrefab_clear_" + i); }
		Bullet<CGuideBullet>("Prefabs/Eft/EftPrefab_boss_feather", "EftPrefab_boss_feather");
		Bullet<CSnowBullet>("Prefabs/Eft/eftPrefab_rollingSnow", "eftPrefab_rollingSnow");
		Add<CLifeDrain>(Reg("Prefabs/Eft/eftPrefab_lifeDrain", Art("eftPrefab_lifeDrain")));

		for (int i = 0; i < 5; i++)
		{
			string name = i < 4 ? "coin_" + i : "gem";
			// Example: i 0 and 1 give small coins, 2 and 3 big coins, and 4 the gem, named coin_0
			// to coin_3 and gem.
			Add<CCoinDrop>(Reg("Prefabs/Gold/" + name, Art(name))).type = i < 2 ? CCoinDrop.enumCoinType.small : i < 4 ? CCoinDrop.enumCoinType.big : CCoinDrop.enumCoinType.gem;
		}
		foreach (string s in new[] { "sfxPrefab_dropTicket", "sfxPrefab_DieMonster", "sfxPrefab_DieUnit", "sfxPrefab_getGold", "sfxPrefab_getTicket" })
			Reg("Sound/" + s, StandIn.NewPrefab(s));
		GameObject number = StandIn.NewPrefab("DamageNumber");
		number.AddComponent<TextMesh>();
		prefabField["numberPrefab"] = number;

		// Icons: as many blank sprites as the tables index.
		Sheet("soldierIcon", CDataBase.unit.Max(u => u.iconIndex) + 1);
		Sheet("heroIcon", CDataBase.hero.Max(h => h.iconIndex) + 1);
		Sheet("artifact_icon", CDataBase.artifact.Max(a => a.iconIdx) + 1);
		Sheet("UI/skill_icon", CDataBase.skill.Max(s => s.iconIndex) + 1);

		// Units and heroes: their kind is the tables' type column (which CDataBase skips), so the prefab holds it.
		enumUnitType[] Types(string table) => Rows(table).Select(r => (enumUnitType)Enum.Parse(typeof(enumUnitType), r[2])).ToArray();
		// Reads the third column of each row as a unit type. Row i is assumed to match CDataBase's
		// entry i, since both come from the same table in order.
		enumUnitType[] unitType = Types("unit"), heroType = Types("hero");
		for (int i = 0; i < CDataBase.unit.Count; i++) Unit(typeof(CUnitPlayer), "Prefabs/Unit/" + CDataBase.unit[i].prefabFilename, unitType[i], bullet);
		for (int i = 0; i < CDataBase.hero.Count; i++)
			((CUnitHero)Unit(typeof(CUnitHero), "Prefabs/Hero/" + CDataBase.hero[i].prefabFilename, heroType[i], bullet)).heroID = CDataBase.hero[i].id;
		foreach (CSkillData s in CDataBase.skill)
		{
			// effectPrefabName[0] is already a full Resources path, so it is registered as is, and
			// only its last segment names the object.
			if (s.effectCode.EndsWith("throw")) Bullet<CGuideBullet>(s.effectPrefabName[0], Last(s.effectPrefabName[0]));
			if (s.effectCode.EndsWith("summon")) Unit(typeof(CUnitPlayer), s.effectPrefabName[0], enumUnitType.melee);
		}
		// The tables' monster names plus three fixed ones. Distinct keeps a name shared by several
		// floors from being registered twice.
		foreach (string m in CDataBase.monster.Values.SelectMany(l => l).Select(m => m.prefabName)
			.Concat(new[] { "D_golem_rock", "N_gargoyle_red", "D_skeleton_warrior" }).Distinct())
			Unit(typeof(CUnitMonster), "Prefabs/Monster/" + m, enumUnitType.melee);

		// Each tower's boss (CUnitBoss1-6 by the digit in its name), trap (its kind by the digit too), floors, ground, sky and clouds.
		Action<CTrap>[] trapKind = {
			t => t.dotDamageRate = 1f,                              // hurts
			t => t.speedRate = 0.5f,                                // slows
			t => t.pushRate = 2f,                                   // pushes harder
			t => { t.floorDown = 1; t.effectDelay = 4f; t.effectTime = 1f; },   // drops a floor now and then
			t => t.curseTime = 3f,                                  // curses
			t => { t.dotDamageRate = 0.5f; t.dotDamageTime = 3f; }, // burns
		};
		// Takes the last digit character of the name. Digits '1' to '6' map to 0 to 5; otherwise
		// the tower index mod 6 is used. Example: "boss_3" gives 2, so CUnitBoss3. A name with no
		// digit and tower index 7 gives 1.
		int Digit(string name, int fallback) { char d = name.LastOrDefault(char.IsDigit); return d >= '1' && d <= '6' ? d - '1' : fallback % 6; }
		foreach (CTowerData t in CDataBase.tower)
		{
			// Towers can share a boss or trap prefab; the Load check builds each one only once.
			if (Resources.Load("Prefabs/Boss/" + t.bossPrefabName) == null)
				Unit(game.GetType("CUnitBoss" + (Digit(t.bossPrefabName, t.idx) + 1)), "Prefabs/Boss/" + t.bossPrefabName, enumUnitType.melee);
			if (Resources.Load("Prefabs/Trap/" + t.trapPrefabName) == null)
			{
				GameObject trap = Reg("Prefabs/Trap/" + t.trapPrefabName, Art(t.trapPrefabName));
				// trapKind holds six entries, matching the 0 to 5 range that Digit returns.
				trapKind[Digit(t.trapPrefabName, t.idx)]((CTrap)Body(typeof(CTrap), trap, "Trap", new Vector2(0.6f, 0.4f)));
			}
			// Each floor and cloud folder holds two variants, a and b, registered together under
			// the folder path.
			Resources.RegisterAll("Prefabs/Floor/" + t.floorPrefabFolderName, new[] { "a", "b" }.Select(x => (UnityEngine.Object)Art(t.floorPrefabFolderName + x)).ToArray());
			Resources.RegisterAll("Prefabs/BG/" + t.cloudPrefabFolderName, new[] { "a", "b" }.Select(x => (UnityEngine.Object)Add<CCloud>(Art(t.cloudPrefabFolderName + x)).gameObject).ToArray());
			foreach (string n in new[] { "Floor/" + t.bossFloorPrefabName, "BG/" + t.groundPrefabName, "BG/" + t.skyPrefabName }) Reg("Prefabs/" + n, Art(Last(n)));
		}

		// CGameMode's own prefabs.
		prefabField["floorLockPrefab"] = Art("floorLock");
		prefabField["floorSealPrefab"] = Art("floorSeal");
		prefabField["tombPrefab"] = Add<CTomb>(Art("tomb")).gameObject;
		prefabField["heroTombPrefab"] = Add<CTomb>(Art("heroTomb")).gameObject;
		prefabField["fairyPrefab"] = Add<Fairy>(Art("Fairy")).gameObject;
	}

	// A table's rows (after the header) split into cells, for the columns CDataBase skips.
	static IEnumerable<string[]> Rows(string table)
		=> ((TextAsset)Resources.Load("DataBase/" + table)).text.Replace("\r", "").Split('\n', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(l => l.Split(','));

	// What a new process would have: the tables' lists empty (CModeControl.Start loads them), no cached lookups.
	static void ClearStatics()
	{
		CDataBase.artifact.Clear(); CDataBase.tower.Clear(); CDataBase.monster.Clear(); CDataBase.hero.Clear();
		CDataBase.skill.Clear(); CDataBase.unit.Clear(); CDataBase.text.Clear();
		CContainerUtil.container.Clear(); CContainerUtil.unitBaseList.Clear(); CContainerUtil.unitBaseFloorList.Clear();
		// No banner mode, as at a fresh launch.
		CADManager.mode = enumBannerMode.none;
		int points = Tapjoy.balance;   // the offerwall's server keeps its points; a launch subscribes anew
		Tapjoy.ResetStandIn();
		Tapjoy.balance = points;
	}

	// The layer matrix: units and monsters meet, bullets hit the other side only, traps catch units.
	static void Layers()
	{
		string[] names = { "Player", "Monster", "PlayerBullet", "MonsterBullet", "Trap" };
		// The five physics layers take indexes 8 to 12 in this order, which the matrix below
		// follows.
		for (int i = 0; i < names.Length; i++) LayerMask.SetLayerName(8 + i, names[i]);
		bool[,] meets = {
			//        Player Monster PBullet MBullet Trap
			/*Player*/ { false, true, false, true, true },
			/*Monstr*/ { true, false, true, false, false },
			/*PBullt*/ { false, true, false, false, false },
			/*MBullt*/ { true, false, false, false, false },
			/*Trap  */ { true, false, false, false, false },
		};
		for (int a = 0; a < 5; a++)
			for (int b = 0; b < 5; b++) Physics2D.IgnoreLayerCollision(8 + a, 8 + b, !meets[a, b]);
	}

	// ---------------------------------------------------------------- helpers

	/// <summary>The object at a '/'-separated path under go, made where missing.</summary>
	public static GameObject Child(GameObject go, string path)
	{
		foreach (string n in path.Split('/'))
		{
			// Each segment is looked up among go's direct children only. A missing one is created
			// and parented, and later segments continue from it.
			Transform t = go.transform.Find(n);
			if (t == null)
			{
				GameObject c = StandIn.NewPrefab(n);
				c.transform.parent = go.transform;
				go = c;
			}
			else go = t.gameObject;
		}
		return go;
	}

	/// <summary>
	/// With a path, the component goes on that descendant, created where missing; without one, on
	/// go itself.
	/// </summary>
	public static T Add<T>(GameObject go, string path = null, string place = null, params (string field, int count)[] counts) where T : Component
		=> (T)Add(typeof(T), path == null ? go : Child(go, path), place, counts);

	/// <summary>
	/// The component on go (added if missing). A game component's unassigned inspector fields are
	/// filled as the inspector holds them: children named after the field, with the field's component.
	/// </summary>
	static Component Add(Type t, GameObject go, string place = null, params (string field, int count)[] counts)
	{
		Component c = go.GetComponent(t);
		// An existing component is returned untouched, so a second Add on the same object fills
		// nothing again.
		if (c != null) return c;
		c = go.AddComponent(t);
		// Every button and toggle gets a Label child with a UILabel, including those made for
		// fields named with "Btn".
		if (t == typeof(UIButton) || t == typeof(UIToggle)) Add<UILabel>(go, "Label");
		if (t.Assembly != game) return c;

		var under = new Dictionary<string, string>();
		// The type's layout comes first and the place string after it, so a field named in both
		// takes the place string's parent.
		foreach (string part in ((layout.TryGetValue(t, out string l) ? l + ";" : "") + (place ?? "")).Split(';', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = part.Split(':');
			foreach (string f in kv[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)) under[f] = kv[0].Trim();
		}
		// Only public instance fields declared in game classes count, inherited game fields
		// included.
		var fields = t.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType.Assembly == game).ToList();
		var done = new HashSet<FieldInfo>();
		void Fill(FieldInfo f)
		{
			// Fill can reach a field early as another field's parent. The done set makes its
			// second visit return at once.
			if (!done.Add(f)) return;
			// A prefab field is set only when empty. Either way it never gets a child.
			if (prefabField.TryGetValue(f.Name, out GameObject p)) { if (f.GetValue(c) == null) f.SetValue(c, p); return; }
			if (f.Name == "bulletObj") return;
			GameObject Parent(int i)
			{
				if (!under.TryGetValue(f.Name, out string at)) return go;
				FieldInfo pf = fields.FirstOrDefault(x => x.Name == at);
				// A parent that is not a field is a path. Example: "towerBtn{i}/nameTag" with i 2
				// becomes towerBtn2/nameTag under go.
				if (pf == null) return Child(go, at.Replace("{i}", i.ToString()));
				// A parent that is a field is filled first, so its object exists before children
				// go under it.
				Fill(pf);
				object v = pf.GetValue(c);
				return v as GameObject ?? ((Component)v).gameObject;
			}
			object Make(Type ft, string name, int i)
			{
				GameObject o = Child(Parent(i), name);
				// GameObject fields whose name contains "Btn" get a UIButton, and through it a
				// Label.
				if (ft == typeof(GameObject)) { if (name.Contains("Btn")) Add<UIButton>(o); return o; }
				return Add(ft, o);
			}
			// Only GameObjects and component types outside any namespace are filled. UnityEngine's
			// own types, such as Transform, stay as they are.
			bool Fillable(Type ft) => ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && ft.Namespace == null);
			if (f.FieldType.IsArray && Fillable(f.FieldType.GetElementType()))
			{
				var arr = (Array)f.GetValue(c);
				// The count comes from counts for this field, else the array's current length,
				// else 0. Example: ("shopItem", 10) makes shopItem0 to shopItem9.
				int n = counts.Where(x => x.field == f.Name).Select(x => x.count).DefaultIfEmpty(arr?.Length ?? 0).First();
				// Existing elements are copied into the new array, and only the null slots are
				// made below.
				if (arr == null || arr.Length != n) { var a = Array.CreateInstance(f.FieldType.GetElementType(), n); arr?.CopyTo(a, 0); arr = a; f.SetValue(c, arr); }
				for (int i = 0; i < n; i++)
					if (arr.GetValue(i) == null) arr.SetValue(Make(f.FieldType.GetElementType(), f.Name + i, i), i);
			}
			else if (Fillable(f.FieldType) && f.GetValue(c) == null)
				f.SetValue(c, Make(f.FieldType, f.Name, 0));
		}
		foreach (FieldInfo f in fields) Fill(f);
		// The extras run after every field is filled, so they can use the fields' objects.
		if (extra.TryGetValue(t, out var x)) x(c);
		return c;
	}
}

/// <summary>The scene's Tapjoy component: it connects at start, after TapJoyManager has subscribed.</summary>
public class TapjoyComponent : MonoBehaviour
{
	/// <summary>
	/// Runs at the first step, after the managers' Awakes.
	/// </summary>
	void Start() { Tapjoy.Connect(); }
}
