/// <summary>
/// An owned artifact: its table id (CDataBase.artifact) and its level.
/// </summary>
public class CArtifact
{
	public int id    = 0;
	public int level = 0;
}

public enum UiMode
{
	UM_INTRO,
	UM_TITLE,
	UM_MINIMAP,
	UM_GAME,
	UM_LOBBY,
}

/// <summary>
/// Indexes CTextData.text, so the order is the text table's language columns (columns 2 to 10).
/// Saved as its int ("language"), so the order must not change. none is "not chosen yet".
/// </summary>
public enum enumLanguage
{
	korean = 0,
	english,
	brazilian,
	french,
	german,
	Indonesian,
	russian,
	spanish,
	Thai,

	none = 9999,
}

public enum enumDifficulty
{
	easy,
	normal,
	hard,
}

/// <summary>
/// Indexes CEffectManager's nine loaded effects.
/// </summary>
public enum enumEffect
{
	seal,
	unlockFloor,
	heal,
	lifeUp,
	critical,
	moveFloorOut,
	moveFloorIn,
	lvupLight,
	eftPrefab_trap_4_warp,
}

/// <summary>
/// Indexes CSoundManager's five loaded sounds.
/// </summary>
public enum enumSound
{
	drop_coin,
	die_monster,
	die_unit,
	get_gold,
	get_ticket,
}

/// <summary>
/// The first member is the plain melee kind, so a unit with no type set neither shoots nor heals.
/// </summary>
public enum enumUnitType
{
	melee,
	bulletFire,
	healer,
}

public enum enumBannerMode
{
	none,
	top,
}

public enum ViewADReward
{
	VAR_GOLD,
	VAR_GEM,
	VAR_EXP,
	VAR_SPEED,
}

public enum SkillType
{
	ST_PASSIVE,
	ST_ACTIVE,
}

public enum RewardType
{
	RT_NONE,
	RT_GEM,
	RT_GOLD,
	RT_HERO,
	RT_ARTIFACT,
}

public enum BossTowerStat
{
	BTS_LOCK,
	BTS_TIME,
	BTS_ENABLE,
}

/// <summary>
/// Indexes CResultUI.resultTxt.
/// </summary>
public enum enumResult
{
	reulst_clear,
	reulst_fail,
}

/// <summary>
/// The mode objects' names under ModeControl (CModeControl.Set takes the name).
/// </summary>
public enum enumMode
{
	TitleMode,
	MinimapMode,
	GameMode,
	InfinityTowerMode,
}

public enum enumGameCenterLeaderboardTimeSpan
{
	today,
	week,
	allTime,
}

public enum enumGameCenterLeaderboardCollectionType
{
	friend,
	global,
}

public enum AlignHor
{
	AH_CENTER,
	AH_LEFT,
	AH_RIGHT,
}

public enum AlignVer
{
	AV_CENTER,
	AV_TOP,
	AV_BOTTOM,
}
