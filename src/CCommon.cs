using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The game's shared state that every screen reads and writes, its save and load through
/// PlayerPrefs, and the rules that sum skill and artifact effects.
/// </summary>
public static class CCommon
{
	// 현재 타워
	public static int curTowerIdx = 0;
	public static CTowerData curTowerData;
	public static enumDifficulty difficulty = enumDifficulty.easy;
	/// <summary>
	/// Indexes the text table's language columns. CModeControl sets it from PlayerPrefs
	/// "language" after Load; it is not part of Save.
	/// </summary>
	public static enumLanguage language = enumLanguage.english;

	// 재화
	public static ObscuredDecimal curGold = 0m;
	public static ObscuredInt curGem = 0;

	// 부스터 (seconds left; CBoostManager counts them down)
	public static ObscuredFloat boostExpTime = 0f;
	public static ObscuredFloat boostSpeedTime = 0f;
	public static ObscuredFloat boostFairyTime = 0f;
	/// <summary>
	/// Seconds left without rewarded ads after one was watched to the end.
	/// </summary>
	public static float showAdTime = 0f;

	public static List<CPlayerHero> hero = new List<CPlayerHero>();      // a row per CDataBase.hero
	public static List<CPlayerUnit> unit = new List<CPlayerUnit>();      // a row per CDataBase.unit
	/// <summary>
	/// Live units of each kind on the field (CUnitPlayer.SetLevel adds, DoWhenDie removes).
	/// </summary>
	public static int[] unitCnt = new int[0];

	/// <summary>
	/// Per tower: 0 locked, 1 open (easy), 2 normal open, 3 hard open, 4 hard cleared.
	/// </summary>
	public static int[] unlockLevel = new int[0];
	/// <summary>
	/// Highest floor reached, [difficulty, tower]; a run starts on floor 1, so the default is 1.
	/// </summary>
	public static int[,] maxFloor = new int[3, 0];
	public static int[,] sealedFloor = new int[3, 0];    // [difficulty, tower]
	/// <summary>
	/// Boss tower cooldown end, as DateTime ticks (0 = ready); [difficulty, tower], the boss list
	/// uses row 0.
	/// </summary>
	public static decimal[,] coolTime = new decimal[3, 0];

	public static List<CArtifact> artifactList = new List<CArtifact>();

	// 영웅
	public static int curHeroIdx = 0;               // the hero on the field
	public static int curSelectedHeroIndex = 0;     // the hero chosen in the hero list
	public static CUnitHero curHeroClass = null;
	public static GameObject curHeroGameObject = null;

	/// <summary>
	/// "Something can be bought" marks: 0 heroes, 1 soldiers, 2 artifacts, 3 shop.
	/// </summary>
	public static bool[] availableFlag = new bool[4];

	// 팝업
	public static bool isActiveBossTowerPop = false;
	public static bool isActiveResultUI = false;
	public static bool isActiveShopPop = false;

	public static bool isClear = false;
	public static bool isFail = false;
	public static bool isFirstRun = true;

	/// <summary>
	/// This is the free build (banner ads, the smaller start gift).
	/// </summary>
	public static bool isFree = true;
	/// <summary>
	/// 1 once the player has paid for something; no ads then.
	/// </summary>
	public static int inAppPurchase = 0;
	/// <summary>
	/// The six gem-pack price texts of the shop (items 3 to 8) until the store answers.
	/// </summary>
	public static string[] iapInfoPrice = new string[] { "3,000", "5,000", "10,000", "30,000", "50,000", "100,000" };

	/// <summary>
	/// Gold bought for gems is (GetCleardFloor() + 1) × goldBuyValue.
	/// </summary>
	public static decimal goldBuyValue = 1000m;
	public static int volume = 1;
	public static float bossTowerTimeLimit = 0f;
	public static float jumpCoolTime = 0f;

	public static void SetDefault()
	{
		int towerCnt = CDataBase.tower.Count;

		curTowerIdx = 0;
		curTowerData = CDataBase.tower[0];
		difficulty = enumDifficulty.easy;

		curGold = 0m;
		curGem = 0;

		boostExpTime = 0f;
		boostSpeedTime = 0f;
		boostFairyTime = 0f;
		showAdTime = 0f;

		// A new player owns the first hero and the first unit at level 1.
		hero = new List<CPlayerHero>();
		for(int i = 0; i < CDataBase.hero.Count; i++){
			CPlayerHero h = new CPlayerHero();
			h.unitData.index = i;
			h.unitData.level = (i == 0) ? 1 : 0;
			hero.Add(h);
		}

		unit = new List<CPlayerUnit>();
		for(int i = 0; i < CDataBase.unit.Count; i++){
			CPlayerUnit u = new CPlayerUnit();
			u.index = i;
			u.level = (i == 0) ? 1 : 0;
			unit.Add(u);
		}
		unitCnt = new int[unit.Count];

		unlockLevel = new int[towerCnt];
		unlockLevel[0] = 1;

		maxFloor = new int[3, towerCnt];
		sealedFloor = new int[3, towerCnt];
		coolTime = new decimal[3, towerCnt];
		for(int d = 0; d < 3; d++){
			for(int t = 0; t < towerCnt; t++){
				maxFloor[d, t] = 1;
			}
		}

		artifactList = new List<CArtifact>();

		curHeroIdx = 0;
		curSelectedHeroIndex = 0;
		curHeroClass = null;
		curHeroGameObject = null;

		availableFlag = new bool[4];
		isActiveBossTowerPop = false;
		isActiveResultUI = false;
		isActiveShopPop = false;
		isClear = false;
		isFail = false;
		isFirstRun = true;

		inAppPurchase = 0;
		volume = 1;
		bossTowerTimeLimit = 0f;
		jumpCoolTime = 0f;
	}

	// -----------------------------------------
	//   save / load
	// -----------------------------------------
	static string ToStr(decimal v) { return v.ToString(CultureInfo.InvariantCulture); }
	static string ToStr(float v)   { return v.ToString("R", CultureInfo.InvariantCulture); }
	static decimal ToDec(string s) { return decimal.Parse(s, CultureInfo.InvariantCulture); }
	static float ToFloat(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Writes every piece of progress (not the per-run flags) to PlayerPrefs. A list is its cells
	/// each followed by ','; the tower arrays hold difficulty 0's towers, then 1's, then 2's.
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.SetString("gold", ToStr(curGold));
		PlayerPrefs.SetInt("gem", curGem);

		PlayerPrefs.SetString("boostExpTime", ToStr(boostExpTime));
		PlayerPrefs.SetString("boostSpeedTime", ToStr(boostSpeedTime));
		PlayerPrefs.SetString("boostFairyTime", ToStr(boostFairyTime));
		PlayerPrefs.SetString("showAdTime", ToStr(showAdTime));

		PlayerPrefs.SetInt("isFirstRun", isFirstRun ? 1 : 0);
		PlayerPrefs.SetInt("inAppPurchase", inAppPurchase);
		PlayerPrefs.SetInt("curSelectedHeroIndex", curSelectedHeroIndex);

		string unlock = "", floor = "", seal = "", cool = "";
		for(int t = 0; t < unlockLevel.Length; t++){
			unlock += unlockLevel[t] + ",";
		}
		for(int d = 0; d < 3; d++){
			for(int t = 0; t < unlockLevel.Length; t++){
				floor += maxFloor[d, t] + ",";
				seal += sealedFloor[d, t] + ",";
				cool += ToStr(coolTime[d, t]) + ",";
			}
		}
		PlayerPrefs.SetString("unlockLevel", unlock);
		PlayerPrefs.SetString("maxFloor", floor);
		PlayerPrefs.SetString("sealedFloor", seal);
		PlayerPrefs.SetString("bossCoolTime", cool);

		// hero{i}: level, curExp, coolTime, coolTimeMax, then each skill's level and cooldown tick
		for(int i = 0; i < hero.Count; i++){
			CPlayerHero h = hero[i];
			string s = ToStr(h.unitData.level) + "," + ToStr(h.curExp) + "," + ToStr(h.coolTime) + "," + ToStr(h.coolTimeMax) + ",";
			for(int j = 0; j < h.skillLevel.Length; j++){
				s += h.skillLevel[j] + "," + ToStr(h.skillCoolTime[j]) + ",";
			}
			PlayerPrefs.SetString("hero" + i, s);
		}

		for(int i = 0; i < unit.Count; i++){
			PlayerPrefs.SetString("unit" + i, ToStr(unit[i].level));
		}

		// artifact: id:level,id:level,
		string artifact = "";
		for(int i = 0; i < artifactList.Count; i++){
			artifact += artifactList[i].id + ":" + artifactList[i].level + ",";
		}
		PlayerPrefs.SetString("artifact", artifact);

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Restores what Save wrote over the defaults (SetDefault runs first). Save writes every key
	/// at once, so without "gold" nothing was saved yet and the defaults stay. Then Calc.
	/// </summary>
	public static void Load()
	{
		if(PlayerPrefs.HasKey("gold")){
			curGold = ToDec(PlayerPrefs.GetString("gold"));
			curGem = PlayerPrefs.GetInt("gem");

			boostExpTime = ToFloat(PlayerPrefs.GetString("boostExpTime"));
			boostSpeedTime = ToFloat(PlayerPrefs.GetString("boostSpeedTime"));
			boostFairyTime = ToFloat(PlayerPrefs.GetString("boostFairyTime"));
			showAdTime = ToFloat(PlayerPrefs.GetString("showAdTime"));

			isFirstRun = PlayerPrefs.GetInt("isFirstRun") == 1;
			inAppPurchase = PlayerPrefs.GetInt("inAppPurchase");
			curSelectedHeroIndex = PlayerPrefs.GetInt("curSelectedHeroIndex");

			string[] unlock = PlayerPrefs.GetString("unlockLevel").Split(',');
			string[] floor = PlayerPrefs.GetString("maxFloor").Split(',');
			string[] seal = PlayerPrefs.GetString("sealedFloor").Split(',');
			string[] cool = PlayerPrefs.GetString("bossCoolTime").Split(',');
			int towerCnt = unlockLevel.Length;
			for(int t = 0; t < towerCnt; t++){
				unlockLevel[t] = int.Parse(unlock[t]);
			}
			for(int d = 0; d < 3; d++){
				for(int t = 0; t < towerCnt; t++){
					maxFloor[d, t] = int.Parse(floor[d * towerCnt + t]);
					sealedFloor[d, t] = int.Parse(seal[d * towerCnt + t]);
					coolTime[d, t] = ToDec(cool[d * towerCnt + t]);
				}
			}

			for(int i = 0; i < hero.Count; i++){
				CPlayerHero h = hero[i];
				string[] v = PlayerPrefs.GetString("hero" + i).Split(',');
				h.unitData.level = ToDec(v[0]);
				h.curExp = ToDec(v[1]);
				h.coolTime = ToDec(v[2]);
				h.coolTimeMax = ToDec(v[3]);
				for(int j = 0; j < h.skillLevel.Length; j++){
					h.skillLevel[j] = int.Parse(v[4 + j * 2]);
					h.skillCoolTime[j] = ToDec(v[5 + j * 2]);
				}
			}

			for(int i = 0; i < unit.Count; i++){
				unit[i].level = ToDec(PlayerPrefs.GetString("unit" + i));
			}

			// The last cell is the empty one after the last ','.
			string[] cells = PlayerPrefs.GetString("artifact").Split(',');
			artifactList = new List<CArtifact>();
			for(int i = 0; i < cells.Length - 1; i++){
				string[] p = cells[i].Split(':');
				CArtifact a = new CArtifact();
				a.id = int.Parse(p[0]);
				a.level = int.Parse(p[1]);
				artifactList.Add(a);
			}
		}
		curHeroIdx = curSelectedHeroIndex;

		Calc();
	}

	// -----------------------------------------
	//   rules
	// -----------------------------------------

	/// <summary>
	/// Refreshes every unit's and hero's stats and prices, each unit's prefab, and the skills' max
	/// times from their current levels.
	/// </summary>
	public static void Calc()
	{
		for(int i = 0; i < unit.Count; i++){
			CPlayerUnit u = unit[i];
			u.index = i;
			u.Setting();

			if(u.res == null){
				u.res = Resources.Load("Prefabs/Unit/" + CDataBase.unit[i].prefabFilename);
			}
		}

		for(int i = 0; i < hero.Count; i++){
			CPlayerHero h = hero[i];
			h.unitData.index = i;
			h.Setting();

			for(int j = 0; j < CDataBase.hero[i].skillId.Length; j++){
				CSkillData sd = CDataBase.GetSkillDataByID(CDataBase.hero[i].skillId[j]);
				h.skillCoolTimeMax[j] = sd.coolTime;
				h.skillActiveTimeMax[j] = GetSkillActiveTime(sd, h.skillLevel[j]);
			}
		}
	}

	/// <summary>
	/// A skill's value at a level: value + (level - 1) × valueInc, as its tooltip shows.
	/// </summary>
	static decimal GetSkillValue(CSkillData sd, int level)
	{
		return sd.value + (level - 1) * sd.valueInc;
	}

	static float GetSkillActiveTime(CSkillData sd, int level)
	{
		return (float)(sd.activeTime + (level - 1) * sd.activeTimeInc);
	}

	/// <summary>
	/// Sum of a passive effect code: owned artifacts (value × level) and the current hero's learned
	/// passive skills.
	/// </summary>
	public static decimal GetPassiveSkillCodeValue(string code)
	{
		decimal ret = 0;

		for(int i = 0; i < artifactList.Count; i++){
			CArtifactData ad = CDataBase.GetArtifactDataByID(artifactList[i].id);
			if(ad.effectCode != code) continue;

			ret += (decimal)ad.value * artifactList[i].level;
		}

		CPlayerHero h = hero[curHeroIdx];
		int[] skillId = CDataBase.hero[curHeroIdx].skillId;

		for(int i = 0; i < skillId.Length; i++){
			if(h.skillLevel[i] <= 0) continue;

			CSkillData sd = CDataBase.GetSkillDataByID(skillId[i]);
			if(sd.isActive != 0 || sd.effectCode != code) continue;

			ret += GetSkillValue(sd, h.skillLevel[i]);
		}

		return ret;
	}

	/// <summary>
	/// Sum of an active effect code over the current hero's active skills whose active time runs.
	/// </summary>
	public static decimal GetActiveSkillCodeValue(string code)
	{
		decimal ret = 0;

		CPlayerHero h = hero[curHeroIdx];
		int[] skillId = CDataBase.hero[curHeroIdx].skillId;

		for(int i = 0; i < skillId.Length; i++){
			if(h.skillLevel[i] <= 0) continue;
			if(h.skillActiveTime[i] <= 0) continue;

			CSkillData sd = CDataBase.GetSkillDataByID(skillId[i]);
			if(sd.isActive == 0 || sd.effectCode != code) continue;

			ret += GetSkillValue(sd, h.skillLevel[i]);
		}

		return ret;
	}

	/// <summary>
	/// Starts skill i of the current hero: its active time, its cooldown tick, and for the effect
	/// codes "throw" and "summon" the field hero's Throw / Summon with the skill's first effect prefab (a
	/// Resources path), its active time and its value in percent (100 = the hero's own power).
	/// </summary>
	public static void UseSkill(int i)
	{
		CPlayerHero h = GetCurHero();
		CSkillData sd = CDataBase.GetSkillDataByID(CDataBase.hero[curHeroIdx].skillId[i]);

		int level = h.skillLevel[i];
		float activeTime = GetSkillActiveTime(sd, level);

		h.skillActiveTime[i] = activeTime;
		h.skillActiveTimeMax[i] = activeTime;
		h.skillCoolTime[i] = GetNextTickTime(sd.coolTime);
		h.skillCoolTimeMax[i] = sd.coolTime;

		decimal rate = GetSkillValue(sd, level) / 100m;

		if(sd.effectCode == "throw"){
			curHeroClass.Throw(sd.effectPrefabName[0], activeTime, rate);
		}
		if(sd.effectCode == "summon"){
			curHeroClass.Summon(sd.effectPrefabName[0], activeTime, rate);
		}
	}

	// -----------------------------------------
	//   real-clock ticks (DateTime ticks, so they run on while the game is closed)
	// -----------------------------------------
	public static decimal GetNextTickTime(float seconds)
	{
		return System.DateTime.UtcNow.Ticks + (decimal)seconds * System.TimeSpan.TicksPerSecond;
	}

	/// <summary>
	/// Seconds until the tick; 0 or less once it has passed (a 0 tick is long past).
	/// </summary>
	public static float GetLeftTimeFromTick(decimal tick)
	{
		return (float)((tick - System.DateTime.UtcNow.Ticks) / System.TimeSpan.TicksPerSecond);
	}

	public static bool CanUseByTicks(decimal tick)
	{
		return GetLeftTimeFromTick(tick) <= 0;
	}

	// -----------------------------------------
	//   helpers
	// -----------------------------------------

	/// <summary>
	/// Whole number with group separators, e.g. 1234567.8 gives "1,234,567".
	/// </summary>
	public static string NumberToString(decimal number)
	{
		return System.Math.Floor(number).ToString("#,##0");
	}

	/// <summary>
	/// Integer part with group separators, e.g. -1234.5 gives "-1,234".
	/// </summary>
	public static string NumberToIntString(decimal number)
	{
		return decimal.Truncate(number).ToString("#,##0");
	}

	/// <summary>
	/// True when a live player unit stands on that floor within range along x.
	/// </summary>
	public static bool CheckClosetPlayerDist(int floor, float x, float range)
	{
		CUnitBase[] units = CContainerUtil.GetUnitBaseWithTag(floor);

		for(int i = 0; i < units.Length; i++){
			if(Mathf.Abs(units[i].transform.position.x - x) <= range)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Floors cleared over every tower and difficulty (floors passed beyond the first).
	/// </summary>
	public static int GetCleardFloor()
	{
		int ret = 0;

		for(int d = 0; d < maxFloor.GetLength(0); d++){
			for(int t = 0; t < maxFloor.GetLength(1); t++){
				if(maxFloor[d, t] > 1) ret += maxFloor[d, t] - 1;
			}
		}

		return ret;
	}

	/// <summary>
	/// The current tower is a timed boss tower.
	/// </summary>
	public static bool isBossTower()
	{
		return curTowerData.timeLimit > 0;
	}

	public static CPlayerHero GetCurHero()
	{
		return hero[curHeroIdx];
	}

	/// <summary>
	/// The owned artifact with that id, or null.
	/// </summary>
	public static CArtifact GetArtifactByID(int id)
	{
		for(int i = 0; i < artifactList.Count; i++){
			if(artifactList[i].id == id)
				return artifactList[i];
		}

		return null;
	}
}
