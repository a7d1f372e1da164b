/*
 * Runs the in-game HUD for one tower run. Start builds the soldier, hero, artifact and skill items
 * from the CDataBase tables and sprite sheets, then calls UpdateUI every 0.1 s to copy the static
 * CCommon state into labels, gauges and button states. The button handlers spend or grant gems,
 * change CCommon and save through CCommon.Save. Each in-app purchase makes a random payload and
 * subscribes a callback that removes itself and credits gems by product id. Update opens the
 * result screen two unscaled seconds after InvokeActiveResultUI is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGameUI : MonoBehaviour {

	public UILabel towerNameTxt;
	public UILabel towerDifficultyTxt;
	public UISprite towerNameBg;

	// top ui
	public UILabel floorTxt;
	public UILabel curFloorTxt;
	public UILabel sealedFloorTxt;
	public UILabel sealInfoTxt;
	public UILabel newSealTxt;
	public GameObject sealBtn;
	public UILabel sealBtnFloorTxt;

	public UILabel curGoldTxt;
	public UILabel curGemTxt;

	public UILabel curLvTxt;
	public UILabel curExpTxt;

	/// <summary>
	/// SetLanguage, OnMainToggleCloseBtn and Start each walk indices 0 to 3, so these three arrays
	/// must each hold four set entries.
	/// </summary>
	public UIToggle[] mainToggleBtn = new UIToggle [4];
	public GameObject[] mainToggleCloseBtn = new GameObject [4];

	public GameObject[] mainToggleBtnNew = new GameObject[4];

	// hero life
	public UISlider heroLifeGauge;

	// hero exp bar
	public UISlider heroExpGauge;

	// top hero revive btn
	public GameObject heroSkull;
	public GameObject heroOutLine;
	public UILabel reviveTime;
	public UISlider topHeroReviveGauge;
	public UIButton topHeroReviveBtn;

	// sprite sheet
	private Sprite[] soldierSprSheet;

	// soldier info
	public GameObject soldierListItemPrefab;
	public GameObject soldierListGrid;
	private List< CSoldierListItem >	soldierListItem = new List< CSoldierListItem >();

	// upgrade ui
	private Sprite[] heroSprSheet;

	public GameObject heroListItemPrefab;
	public GameObject heroListTable;
	private List< CGameHeroInfo >		heroListItem = new List< CGameHeroInfo >();

	// artifact ui
	public UILabel getArtifactTxt;
	public GameObject eftGetArtifact;

	private Sprite[] artifactSprSheet;
	private int artifactGemNeed;
	public UILabel getArtifactQntyTxt;
	public GameObject getArtifactBtn;
	public UILabel getArtifactBtnPrice;

	public GameObject artifactItemPrefab;
	public GameObject artifactUiGrid;
	private List< CArtifactItem >	artifactListItem = new List< CArtifactItem >();

	// shop item
	public CShopItem[] shopItem = new CShopItem[ 9 ];

	// skill prefab
	public GameObject useSkillPrefab;
	public GameObject useSkillBg;
	private Sprite[] skillIconSprSheet;
	private List< CUseSkillBtn >		useSkillItem = new List< CUseSkillBtn >();

	// shop ui
	public UISlider boosterGauge;
	public UISlider timeBoosterGauge;
	public UISlider fairyBoosterGauge;

	// boss tower ui
	public GameObject bossTowerListPrefab;
	private GameObject bossTowerPop;
	public UIButton bossTowerBtn;
	public UILabel bossTowerTime;

	// moveFloorGauge
	public GameObject moveFloorGauge;

	// level up effect
	public GameObject lvUpEftPrefab;
	private GameObject lvUpEft;

	// result ui
	public GameObject resultUIPrefab;
	private GameObject resultUI;

	// gain gold
	private decimal		buyGoldQnt;

	// hero die ui
	public GameObject heroDieEffect;
	public UILabel dieMsg;

	// artifact revive ui
	public GameObject heroArtifactReviveEffect;
	public UILabel reviveMsg;

	private static Dictionary < string, int > bt;

	// purchase payload
	private string payLoad = string.Empty;

	/// <summary>
	/// Shared by all instances; SecureRange draws from it to build the purchase payload.
	/// </summary>
	private static System.Security.Cryptography.RNGCryptoServiceProvider payLoadRng = new System.Security.Cryptography.RNGCryptoServiceProvider();

	// singleton instance
	private static CGameUI _instance = null;
	/// <summary>
	/// Looks the component up by its scene path on first use and caches it. If the object is not
	/// found it returns null and searches again on the next access. The setter discards any value.
	/// </summary>
	public static CGameUI instance
	{ 
		get {
			if( _instance == null )
			{
				GameObject go = GameObject.Find( "UI Root/Camera/GameUI(Clone)" );
				if( go )
				{
					_instance = go.GetComponent< CGameUI >();
					return _instance;
				}
				else
					return null;	
			}
			else
				return _instance;
		}
		set {}
	}
	#region running
	/// <summary>
	/// Order matters here. The sprite sheets must load before the Add*Item loops, which index them.
	/// UpdateArtifact must run after the artifact items exist, because it writes into
	/// artifactListItem by index. The repeating UpdateUI starts last, once every item it updates is
	/// in place.
	/// </summary>
	void Start () {
		SetLanguage();

		SetArtifactQnty();

		CCommon.isClear = false;
		CCommon.isFail = false;

		// -1 means no result screen is pending; Update only counts while this is zero or more.
		invokeResultUITime = -1f;

		soldierSprSheet = Resources.LoadAll< Sprite >( "soldierIcon" );
		heroSprSheet = Resources.LoadAll < Sprite >( "heroIcon" );
		artifactSprSheet = Resources.LoadAll< Sprite >( "artifact_icon" );

		skillIconSprSheet = Resources.LoadAll< Sprite >( "UI/skill_icon" );

		GameObject go = GameObject.Find( "UI Root/Camera" );
		// The level-up effect is parented to the UI camera, not to this object, and hidden again
		// at the end of Start by InActiveLvUpEft.
		lvUpEft = ( GameObject )Instantiate( lvUpEftPrefab, Vector3.one, Quaternion.identity );
		lvUpEft.transform.parent = go.transform;

		heroDieEffect.SetActive( false );
		heroArtifactReviveEffect.SetActive( false );

		// The result popup is created once and kept hidden until ActiveResultUI turns it on.
		resultUI = Instantiate( resultUIPrefab ) as GameObject;
		resultUI.transform.parent = gameObject.transform;
		resultUI.transform.localPosition = Vector3.zero;
		resultUI.transform.localScale = new Vector3( 1f, 1f, 1f );
		resultUI.SetActive( false );

		towerNameTxt.text = CDataBase.GetText( CDataBase.tower[ CCommon.curTowerIdx ].name2TextCode );

		// Tower indices are grouped by hand into tint colours. An index that is in none of the
		// groups keeps the label colour from the prefab.
		if( CCommon.curTowerIdx == 0 || CCommon.curTowerIdx == 6 || CCommon.curTowerIdx == 7 || CCommon.curTowerIdx == 13 || CCommon.curTowerIdx == 19 )
		{
			towerNameTxt.color = new Color( 1f, 1f, 1f );
		}
		if( CCommon.curTowerIdx == 1 || CCommon.curTowerIdx == 8 || CCommon.curTowerIdx == 14 || CCommon.curTowerIdx == 20 )
		{
			towerNameTxt.color = new Color( 0.8f, 1f, 0.8f );
		}
		if( CCommon.curTowerIdx == 2 || CCommon.curTowerIdx == 9 || CCommon.curTowerIdx == 15 || CCommon.curTowerIdx == 21 )
		{
			towerNameTxt.color = new Color( 0.8f, 0.8f, 1f );
		}
		if( CCommon.curTowerIdx == 3 || CCommon.curTowerIdx == 10 || CCommon.curTowerIdx == 16 )
		{
			towerNameTxt.color = new Color( 1f, 1f, 0.8f );
		}
		if( CCommon.curTowerIdx == 4 || CCommon.curTowerIdx == 11 || CCommon.curTowerIdx == 17 )
		{
			towerNameTxt.color = new Color( 1f, 0.8f, 0.8f );
		}
		if( CCommon.curTowerIdx == 5 || CCommon.curTowerIdx == 12 || CCommon.curTowerIdx == 18 )
		{
			towerNameTxt.color = new Color( 0.5f, 0.5f, 0.5f );
		}

		// The difficulty sets both the difficulty label and the tint of the name background. A
		// value that matches none of the three cases leaves both unchanged.
		if( CCommon.difficulty == enumDifficulty.easy )
		{
			towerDifficultyTxt.text = CDataBase.GetText( "uidifficult1" );
			towerNameBg.color = new Color( 0.78f, 1f, 1f );
			towerDifficultyTxt.color = new Color( 0.2f, 1f, 1f );
		}
		if( CCommon.difficulty == enumDifficulty.normal )
		{
			towerDifficultyTxt.text = CDataBase.GetText( "uidifficult2" );
			towerNameBg.color = new Color( 1f, 1f, 0.78f );
			towerDifficultyTxt.color = new Color( 1f, 1f, 0.2f );
		}
		if( CCommon.difficulty == enumDifficulty.hard )
		{
			towerDifficultyTxt.text = CDataBase.GetText( "uidifficult3" );
			towerNameBg.color = new Color( 1f, 0.78f, 0.78f );
			towerDifficultyTxt.color = new Color( 1f, 0.2f, 0.2f );
		}

		for( int i = 0; i < CDataBase.unit.Count; i++ )
		{
			AddSoldierListItem( i );
		}

		// Resets the grid's scroll offset after all soldier rows are added and repositioned.
		soldierListGrid.transform.localPosition = new Vector3( 0f, 186f, 0f );

		for( int i = 0; i < CDataBase.hero.Count; i++ )
		{
			AddHeroListItem( i );
		}

		for( int i = 0; i < CDataBase.artifact.Count; i++ )
		{
			AddArtifactListItem( i );
		}

		// Always four skill slots. AddUseSkillItem maps slot 0 to 3 onto hero skillId entries 1 to
		// 4.
		for( int i = 0; i < 4; i++ )
		{
			AddUseSkillItem( i );
		}

		bossTowerPop = Instantiate( bossTowerListPrefab ) as GameObject;
		bossTowerPop.transform.parent = gameObject.transform;
		bossTowerPop.transform.localPosition = Vector3.zero;
		bossTowerPop.transform.localScale = new Vector3( 1f, 1f, 1f );
		bossTowerPop.SetActive( false );

		// In a boss tower the boss-tower button is swapped for the countdown label that UpdateUI
		// fills in.
		if( CCommon.isBossTower() )
		{
			bossTowerBtn.gameObject.SetActive( false );
			bossTowerTime.gameObject.SetActive( true );
		}
		else
		{
			bossTowerBtn.gameObject.SetActive( true );
			bossTowerTime.gameObject.SetActive( false );
		}

		for( int i = 0; i < 4; i++ )
		{
			mainToggleBtnNew[ i ].SetActive( false );
		}

		UpdateHeroHeadIcon();

		InActiveLvUpEft();

		// set shop btn
		SetShopBtn();

		// update artifact
		UpdateArtifact();

		// UpdateUI polls every 0.1 s instead of every frame, starting 0.1 s after Start.
		InvokeRepeating( "UpdateUI", 0.1f, 0.1f );
	}

	private void SetLanguage()
	{
		// Index i labels both mainToggleBtn[i] and mainToggleCloseBtn[i], each through a child
		// object named "Label".
		string[] mainToggleText = new string[]
		{
			"uidifficult2",
			"uiingamemenusoldier",
			"uiingamemenuartifact",
			"uiingamemenushop"
		};
		
		for( int i = 0; i < 4; i++ )
		{
			mainToggleBtn[ i ].transform.FindChild( "Label" ).GetComponent< UILabel >().text = CDataBase.GetText( mainToggleText[ i ] );
			mainToggleCloseBtn[ i ].transform.FindChild( "Label" ).GetComponent< UILabel >().text = CDataBase.GetText( mainToggleText[ i ] );
		}

		getArtifactTxt.text = CDataBase.GetText( "uifindartifact" );

		floorTxt.text = CDataBase.GetText( "uiingamefloor" );
		sealInfoTxt.text = CDataBase.GetText( "uiingameseal" );
		newSealTxt.text = CDataBase.GetText( "uiingamenewseal" );
		dieMsg.text = CDataBase.GetText( "herodiemsg" );
		reviveMsg.text = CDataBase.GetText( "artifactrevivemsg" );
	}

	public void ActiveLvUpEft()
	{
		// Each call schedules its own hide after 1.5 s, so a second call within that time is
		// hidden by the first call's Invoke.
		lvUpEft.SetActive( true );

		Invoke( "InActiveLvUpEft", 1.5f );
	}

	private void InActiveLvUpEft()
	{
		lvUpEft.SetActive( false );
	}

	/// <summary>
	/// Artifacts the player does not own are shown at level 0. The price is 10 gems plus 15 for
	/// each entry in CCommon.artifactList, whatever its getStyle; for example, 3 owned gives 10 +
	/// 45 = 55.
	/// </summary>
	private void UpdateArtifact()
	{
		for( int i = 0; i < CDataBase.artifact.Count; i++ )
		{
			CArtifactData d = CDataBase.artifact[ i ];

			CArtifact a = CCommon.GetArtifactByID( d.id );
			if( a == null )
			{
				artifactListItem[ i ].UpdateArtifactData( CDataBase.GetText( d.nameTextCode ), 0, d.maxLevel );
			}
			else
			{
				artifactListItem[ i ].UpdateArtifactData( CDataBase.GetText( d.nameTextCode ), a.level, d.maxLevel );
			}
		}

		artifactGemNeed = 10;
		for( int i = 0; i < CCommon.artifactList.Count; i++ )
		{
			artifactGemNeed += 15;
		}

		getArtifactBtnPrice.text = artifactGemNeed.ToString();
	}

	void Update () {

		// Counts with unscaled time, so the 2 s delay runs out even when Time.timeScale is zero.
		// After the result screen opens it resets to -1 so it fires only once.
		if( invokeResultUITime >= 0 )
		{
			invokeResultUITime += Time.unscaledDeltaTime;
			if( invokeResultUITime >= 2f )
			{
				ActiveResultUI();
				invokeResultUITime = -1f;
			}
		}
	}

	/// <summary>
	/// Full durations in seconds for the three booster gauges. They match the amounts the buy
	/// handlers grant: 600 exp, 1200 time, 3600 fairy.
	/// </summary>
	private float boosterMaxTime = 600f;
	private float timeBoosterMaxTime = 1200f;
	private float fairyBoosterMaxTime = 3600f;

	private float invokeResultUITime = -1f;

	/// <summary>
	/// Recomputes the whole HUD from CCommon on each tick. It also clears availableFlag 1 and 2 at
	/// the start. Only flag 2 is set again here, when an artifact can be bought.
	/// </summary>
	void UpdateUI()
	{
		CCommon.availableFlag[ 1 ] = false;
		CCommon.availableFlag[ 2 ] = false;

		if( CCommon.isBossTower() )
		{
			// Splits the remaining seconds into h:m:s. For example, 3725 gives h = 1, m = 2, s =
			// 5, shown as "01:02:05". Fewer than 20 seconds left turns the label red.
			int h = ( int )CCommon.bossTowerTimeLimit / 3600;
			int m = ( ( int )CCommon.bossTowerTimeLimit % 3600 ) / 60;
			int s = ( ( int )CCommon.bossTowerTimeLimit % 3600 ) % 60;

			string hs = h.ToString( "00" );
			string ms = m.ToString( "00" );
			string ss = s.ToString( "00" );

			bossTowerTime.text = hs.PadLeft( 2, '0' ) + ":" + ms.PadLeft( 2, '0' ) + ":" + ss.PadLeft( 2, '0' );

			if( CCommon.bossTowerTimeLimit < 20f )
			{
				bossTowerTime.color = Color.red;
			}
			else
			{
				bossTowerTime.color = Color.white;
			}
		}

		// cur floor
		if( CCommon.maxFloor[ ( int )CCommon.difficulty, CCommon.curTowerIdx ] == CCommon.curTowerData.maxFloor )
		{
			// Reaching the tower's maxFloor itself counts as standing on the boss floor.
			curFloorTxt.text = "Boss Floor";
		}
		else
		{
			// A tower whose maxFloor is 333 shows only the reached floor. Others show reached /
			// (maxFloor - 1); for example, floor 57 with maxFloor 101 reads "57 / 100".
			if( CCommon.curTowerData.maxFloor == 333 )
			{
				curFloorTxt.text = CCommon.maxFloor[ ( int )CCommon.difficulty, CCommon.curTowerIdx ].ToString();
				// 무한모드
			}
			else
				curFloorTxt.text = CCommon.maxFloor[ ( int )CCommon.difficulty, CCommon.curTowerIdx ].ToString() + " / " + ( CCommon.curTowerData.maxFloor - 1 );
		}

		curGoldTxt.text = CCommon.NumberToString( CCommon.curGold );
		curGemTxt.text = CCommon.curGem.ToString( "#,##0" );

		if( CCommon.curHeroClass != null )
			heroLifeGauge.value = CCommon.curHeroClass.GetHPRate();
		else
			heroLifeGauge.value = 0;

		// While the selected hero's cooldown ticks have not run out, the hero is treated as dead.
		// SetHeroReviveBtn gets the time left and the maximum so it can fill the revive gauge and
		// timer.
		if( CCommon.CanUseByTicks( CCommon.hero[ CCommon.curSelectedHeroIndex ].coolTime ) == false )
		{
			topHeroReviveBtn.isEnabled = true;
			heroSkull.SetActive( true );
			heroOutLine.SetActive( true );
			reviveTime.gameObject.SetActive( true );

			float curTime = CCommon.GetLeftTimeFromTick( CCommon.hero[ CCommon.curSelectedHeroIndex ].coolTime );
			SetHeroReviveBtn( curTime, (float)CCommon.hero[ CCommon.curSelectedHeroIndex ].coolTimeMax );
		}
		else
		{
			topHeroReviveBtn.isEnabled = false;
			heroSkull.SetActive( false );
			heroOutLine.SetActive( false );
			reviveTime.gameObject.SetActive( false );
			// Passing 0 and 1 gives a gauge value of 1, which makes SetHeroReviveBtn hide the
			// skull, outline and timer again.
			SetHeroReviveBtn( 0, 1 );
		}


		float exp = 0;
		// The maxExp > 0 guard keeps the bar at 0 instead of dividing by zero. A ratio of 0.4567
		// displays as "45.67%".
		if( CCommon.hero[ CCommon.curSelectedHeroIndex ].maxExp > 0 )
		{
			exp = ( float )( CCommon.hero[ CCommon.curSelectedHeroIndex ].curExp / CCommon.hero[ CCommon.curSelectedHeroIndex ].maxExp );
		}

		heroExpGauge.value = exp;
		float expPercent = exp * 100;
		curExpTxt.text = expPercent.ToString( "N2" ) + "%";

		curLvTxt.text = CCommon.hero[ CCommon.curSelectedHeroIndex ].unitData.level.ToString();


		sealedFloorTxt.text = CCommon.sealedFloor[ ( int )CCommon.difficulty, CCommon.curTowerIdx ].ToString();

		decimal goldNeedSeal;
		// The seal cost is the coin drop for the monster level 20 floors above the sealed floor,
		// times 2000, then tripled on normal or multiplied by six on hard.
		goldNeedSeal = CGameMode.instance.GetCoinDropByLevel( CGameMode.instance.GetMonsterLevelByFloor( CCommon.sealedFloor[ ( int )CCommon.difficulty, CCommon.curTowerIdx ] + 20 ) ) * 2000;
		if( CCommon.difficulty == enumDifficulty.normal ) { goldNeedSeal *= 3; }
		if( CCommon.difficulty == enumDifficulty.hard ) { goldNeedSeal *= 6; }
		SetStateSealBtn( CCommon.sealedFloor[ ( int )CCommon.difficulty, CCommon.curTowerIdx ], goldNeedSeal );

		for( int i = 0; i < soldierListItem.Count; i++ )
		{
			decimal hpSkillValue = 0;
			decimal powerSkillValue = 0;
			decimal speedSkillValue = 0;

			// Active skill values are percentages. For example, unit_power 10 plus all_boost 5
			// gives power x1.15, and all_boost alone gives hp x1.05. The boost codes feed both hp
			// and power, while speed uses only unit_speed.
			hpSkillValue = 1m + ( ( CCommon.GetActiveSkillCodeValue( "unit_boost" ) + CCommon.GetActiveSkillCodeValue( "all_boost" ) ) / 100  );
			powerSkillValue = 1m + ( ( CCommon.GetActiveSkillCodeValue( "unit_power" ) + CCommon.GetActiveSkillCodeValue( "all_power" ) + CCommon.GetActiveSkillCodeValue( "unit_boost" ) + CCommon.GetActiveSkillCodeValue( "all_boost" ) ) / 100 );
			speedSkillValue = 1m + ( ( CCommon.GetActiveSkillCodeValue( "unit_speed" ) ) / 100 );

			soldierListItem[ i ].UpdateSoldierListItem(
			CCommon.unit[ i ].level,
			CCommon.unit[ i ].spawnTime,
			CCommon.unit[ i ].power * powerSkillValue,
			CCommon.unit[ i ].maxHP * hpSkillValue,
			CCommon.unit[ i ].moveSpeed * ( float )speedSkillValue,
			CCommon.unit[ i ].price
			);

			// Appearance gauge is the ratio of spawnTime to spawnTimeMax for each unit.
			soldierListItem[ i ].UpdateApearSpdGauge( CCommon.unit[ i ].spawnTime / CCommon.unit[ i ].spawnTimeMax );

			// The unit count is shown against a fixed cap of 10.
			soldierListItem[ i ].SetLimitTxt( CCommon.unitCnt[ i ], 10 );
		}

		// booster gauge
		if( CCommon.boostExpTime > 0 )
		{
			// A gauge is shown only while its booster has time left, scaled by that booster's full
			// duration from the fields above.
			boosterGauge.gameObject.SetActive( true );
			boosterGauge.value = CCommon.boostExpTime / boosterMaxTime;
		}
		else
		{
			boosterGauge.gameObject.SetActive( false );
		}

		// time booster gauge
		if( CCommon.boostSpeedTime > 0 )
		{
			timeBoosterGauge.gameObject.SetActive( true );
			timeBoosterGauge.value = CCommon.boostSpeedTime / timeBoosterMaxTime;
		}
		else
		{
			timeBoosterGauge.gameObject.SetActive( false );
		}

		// fairy booster gauge
		if( CCommon.boostFairyTime > 0 )
		{
			fairyBoosterGauge.gameObject.SetActive( true );
			fairyBoosterGauge.value = CCommon.boostFairyTime / fairyBoosterMaxTime;
		}
		else
		{
			fairyBoosterGauge.gameObject.SetActive( false );
		}

		// move floor gauge
		if( CCommon.jumpCoolTime > 0f )
		{
			moveFloorGauge.SetActive( true );
			// The floor-jump cooldown is drawn against a fixed 5 s. For example, 2 s left gives 1
			// - 0.4 = 0.6.
			moveFloorGauge.GetComponent<UISlider>().value = 1f - ( CCommon.jumpCoolTime / 5f );
		}
		else
		{
			moveFloorGauge.SetActive( false );
		}

		// With enough gems the label turns white. The button is hidden once every getStyle-0
		// artifact is owned; otherwise it is enabled and availableFlag[2] is raised. Without
		// enough gems the button is disabled and its label turns red.
		if( CCommon.curGem >= artifactGemNeed )
		{
			getArtifactBtn.transform.FindChild( "Label" ).GetComponent< UILabel >().color = new Color( 1f, 1f, 1f, 1f );

			if( IsGetAllArtifact() == true )
			{
				SetEnableGetArtifactBtn( false );
				getArtifactBtn.SetActive( false );
			}
			else
			{
				SetEnableGetArtifactBtn( true );
				getArtifactBtn.SetActive( true );
				CCommon.availableFlag[ 2 ] = true;
			}
		}
		else
		{
			SetEnableGetArtifactBtn( false );
			getArtifactBtn.transform.FindChild( "Label" ).GetComponent< UILabel >().color = new Color( 1f, 0f, 0f, 1f );
		}

		// gold Buy
		buyGoldQnt = ( CCommon.GetCleardFloor() * CCommon.goldBuyValue ) + CCommon.goldBuyValue;

		// buyGoldQnt is cleared floors times goldBuyValue plus one more goldBuyValue; for example,
		// 4 floors at 1000 gives 5000. SetShopBtn then writes it into the gold item's text.
		SetShopBtn();
	}

	private void SetArtifactQnty()
	{
		// Only artifacts with getStyle 0 count. The result looks like "(3/12)", owned over
		// obtainable.
		int getted = 0;
		int total = 0;

		for( int i = 0; i < CDataBase.artifact.Count; i++ )
		{
			if( CDataBase.artifact[ i ].getStyle != 0 )
				continue;

			total++;

			for( int j = 0; j < CCommon.artifactList.Count; j++ )
			{
				if( CDataBase.artifact[ i ].id == CCommon.artifactList[ j ].id )
				{
					getted++;
					break;
				}
			}
		}

		getArtifactQntyTxt.text = "(" + getted + "/" + total + ")";
	}

	/// <summary>
	/// Uses the same getStyle-0 filter as SetArtifactQnty. It returns true when no such artifact is
	/// missing, which includes a table with none of them.
	/// </summary>
	private bool IsGetAllArtifact()
	{
		for( int i = 0; i < CDataBase.artifact.Count; i++ )
		{
			if( CDataBase.artifact[ i ].getStyle != 0 )
				continue;

			bool isHad = false;
			for( int j = 0; j < CCommon.artifactList.Count; j++ )
			{
				if( CDataBase.artifact[ i ].id == CCommon.artifactList[ j ].id )
				{
					isHad = true;
					break;
				}
			}

			if( isHad == false )
			{
				return false;
			}
		}

		return true;
	}

	public void SetHeroDieEft()
	{
		Debug.Log( "======= Hero Die =====" );
		heroDieEffect.SetActive( true );
		// Both effects are placed at a fixed world position just off the origin after being
		// activated.
		heroDieEffect.transform.position = new Vector3( 0.01f, 0f, 0f );
	}

	public void SetHeroArtifactReviveEft()
	{
		Debug.Log( "======= 재회의 망또 =====" );
		heroArtifactReviveEffect.SetActive( true );
		heroArtifactReviveEffect.transform.position = new Vector3( 0.01f, 0f, 0f );
	}

	public void InvokeActiveResultUI()
	{
		// Starts the counter that Update advances; the result screen opens two unscaled seconds
		// later.
		invokeResultUITime = 0;
	}

	public void ActiveResultUI()
	{
		// Sets the shared flag before showing the popup, then has CResultUI fill in the result.
		CCommon.isActiveResultUI = true;
		resultUI.SetActive( true );
		resultUI.GetComponent< CResultUI >().SetResult();
	}

	public void UpdateHeroHeadIcon()
	{
		// Indexed by curSelectedHeroIndex, so that index must be below the 8 entries. The revive
		// button shows the "_disable" sprite normally and the "_normal" sprite when pressed or
		// disabled. The gauge fills from the disabled art to the normal art.
		string[] names = new string[]
		{
			"heroBtn_knight",
			"heroBtn_defender",
			"heroBtn_assassin",
			"heroBtn_healer",
			"heroBtn_mage",
			"heroBtn_paladin",
			"heroBtn_gunner",
			"heroBtn_shaman"
		};

		topHeroReviveBtn.normalSprite = names[ CCommon.curSelectedHeroIndex ] + "_disable";
		topHeroReviveBtn.hoverSprite = names[ CCommon.curSelectedHeroIndex ] + "_disable";
		topHeroReviveBtn.pressedSprite = names[ CCommon.curSelectedHeroIndex ] + "_normal";
		topHeroReviveBtn.disabledSprite = names[ CCommon.curSelectedHeroIndex ] + "_normal";

		topHeroReviveGauge.transform.FindChild( "Background" ).GetComponent<UISprite>().spriteName = names[ CCommon.curSelectedHeroIndex ] + "_disable";
		topHeroReviveGauge.transform.FindChild( "Foreground" ).GetComponent<UISprite>().spriteName = names[ CCommon.curSelectedHeroIndex ] + "_normal";
	}

	private void SetHeroReviveBtn( float _time, float _timeMax )
	{
		// The gauge fills as the cooldown runs down. For example, 30 s left of 120 gives 1 - 0.25
		// = 0.75 and a label of "00:30". The skull, outline and timer show only while the value is
		// strictly between 0 and 1.
		float value = 1 - ( _time / _timeMax );
		topHeroReviveGauge.value = value;

		int m = ( int )_time / 60;
		int s = ( int )_time % 60;

		string ms = m.ToString( "00" );
		string ss = s.ToString( "00" );

		reviveTime.text = ms.PadLeft( 2, '0' ) + ":" + ss.PadLeft( 2, '0' );

		if( value < 1 && value > 0 )
		{
			topHeroReviveBtn.isEnabled = true;
			heroSkull.SetActive( true );
			heroOutLine.SetActive( true );
			reviveTime.gameObject.SetActive( true );
		}
		else
		{
			topHeroReviveBtn.isEnabled = false;
			heroSkull.SetActive( false );
			heroOutLine.SetActive( false );
			reviveTime.gameObject.SetActive( false );
		}
	}

	private void AddSoldierListItem( int index ) {
		GameObject go = ( GameObject )Instantiate( soldierListItemPrefab );
		go.transform.parent = soldierListGrid.transform;
		go.transform.localPosition = new Vector3( 0f, 0f, 0f );
		go.transform.localScale = new Vector3( 1f, 1f, 1f );

		CSoldierListItem c = go.GetComponent< CSoldierListItem >();
		if( c )
		{
			// The unit's iconIndex must be a valid index into the loaded soldierIcon sheet.
			c.SetSoldierListItem( index, soldierSprSheet[ CDataBase.unit[ index ].iconIndex ] );
		}

		soldierListItem.Add( c );

		// The grid is repositioned after every added row, so each row's zeroed localPosition is
		// overwritten by the layout.
		soldierListGrid.GetComponent< UIGrid >().Reposition();
	}

	private void AddHeroListItem( int index ) {
		GameObject go = ( GameObject )Instantiate( heroListItemPrefab );
		go.transform.parent = heroListTable.transform;
		go.transform.localPosition = new Vector3( 0f, 0f, 0f );
		go.transform.localScale = new Vector3( 1f, 1f, 1f );

		string heroName = CDataBase.GetText( CDataBase.hero[ index ].nameTextID );
		string heroDesc = CDataBase.GetText( CDataBase.hero[ index ].descTextID );

		// One colour per hero index, so this works only for hero indices 0 to 7.
		Color[] colors = new Color[ 8 ] { new Color(0.992f, 0.439f, 0.439f),new Color(0.565f, 0.631f, 0.91f),new Color(1f, 0.616f, 0.239f),new Color(1f, 0.957f, 0.475f),new Color(0.506f, 0.902f, 0.796f),
										   new Color(0.95f, 0.95f, 0.95f), new Color(0.392f, 0.474f, 0.823f), new Color(0.764f, 0.764f, 0.67f) };

		CGameHeroInfo cg = go.GetComponent< CGameHeroInfo >();
		if( cg )
		{
			cg.SetHeroIndex( index );
			cg.SetActiveHeroInfo( heroSprSheet[ CDataBase.hero[ index ].iconIndex ], heroName, heroDesc );
			cg.SetHeroColor( colors[ index ] );
		}

		heroListItem.Add( cg );

		heroListTable.GetComponent< UITable >().Reposition();
	}

	private void AddArtifactListItem( int index ) {
		GameObject go = ( GameObject )Instantiate( artifactItemPrefab );

		go.transform.parent = artifactUiGrid.transform;
		go.transform.localPosition = new Vector3( 0f, 0f, 0f );
		go.transform.localScale = new Vector3( 1f, 1f, 1f );

		CArtifactItem c = go.GetComponent< CArtifactItem >();
		if( c )
		{
			CArtifactData d = CDataBase.artifact[ index ];
			CArtifact a = CCommon.GetArtifactByID( d.id );
			// An artifact that is not owned is shown at level 0 with the same name, description
			// and icon.
			if( a == null )
			{
				c.SetArtifactData( artifactSprSheet[ d.iconIdx ], CDataBase.GetText( d.nameTextCode ), CDataBase.GetText( d.descTextCode ), 0, d.maxLevel, index );
			}
			else
			{
				c.SetArtifactData( artifactSprSheet[ d.iconIdx ], CDataBase.GetText( d.nameTextCode ), CDataBase.GetText( d.descTextCode ), a.level, d.maxLevel, index );
			}
		}

		artifactListItem.Add( c );

		artifactUiGrid.GetComponent< UIGrid >().Reposition();
	}

	public void DeleteUseSkill()
	{
		// Removes every child of the skill bar. Entries already added to useSkillItem stay in the
		// list.
		NGUITools.DestroyChildren( useSkillBg.transform );
		Debug.Log( "Destroy Child" );
	}

	public void AddUseSkillItem( int slot ) {
		GameObject go = ( GameObject )Instantiate( useSkillPrefab );

		go.transform.parent = useSkillBg.transform;
		// Slots are spaced 144 units apart, centred on zero: -216, -72, 72, 216.
		go.transform.localPosition = new Vector3( -216 + ( slot * 144 ), 0f, 0f );
		go.transform.localScale = new Vector3( 1f, 1f, 1f );

		CHeroData heroData = CDataBase.hero[ CCommon.curSelectedHeroIndex ];
		// Slot n uses skillId[n + 1], so the hero's skill entry 0 never gets a button here.
		CSkillData skill = CDataBase.GetSkillDataByID( heroData.skillId[ slot + 1 ] );

		CUseSkillBtn c = go.GetComponent< CUseSkillBtn >();
		if( c )
		{
			c.SetSkill( slot + 1, skillIconSprSheet[ skill.iconIndex ] );
		}

		useSkillItem.Add( c );

		// A skill with level 0 or less keeps its button but leaves it inactive.
		if( CCommon.hero[ CCommon.curSelectedHeroIndex ].skillLevel[ slot + 1 ] <= 0 )
		{
			go.SetActive( false );
		}
		else
		{
			go.SetActive( true );
		}
	}

	// seal btn state set
	public void SetStateSealBtn( int _sealedFloor, decimal _needGold )
	{
		// The button appears only when the reached floor is at least 21 above the sealed floor,
		// and the sealed floor plus 21 is not the tower's maxFloor. For example, sealed floor 40
		// needs floor 61, and the label reads "40 > 60".
		bool showSealBtn = false;

		if( CCommon.maxFloor[ ( int )CCommon.difficulty, CCommon.curTowerIdx ] >= _sealedFloor + 21 && CCommon.curTowerData.maxFloor != _sealedFloor + 21 )
		{
			showSealBtn = true;
			sealBtnFloorTxt.text = "" + _sealedFloor + " > " + ( _sealedFloor + 20 );
		}
			
		sealBtn.SetActive( showSealBtn );

		// The button stays enabled in both cases. Only the colours change: a red floor label when
		// the cost is at least the current gold, otherwise white with a black outlined label.
		if( _needGold >= CCommon.curGold )
		{
			sealBtn.GetComponent< UIButton >().isEnabled = true;
			sealBtnFloorTxt.color = Color.red;
		}
		else
		{
			sealBtn.GetComponent< UIButton >().isEnabled = true;
			sealBtnFloorTxt.color = Color.white;

			sealBtn.transform.FindChild( "Label" ).GetComponent< UILabel >().color = Color.black;
			sealBtn.transform.FindChild( "Label" ).GetComponent< UILabel >().effectStyle = UILabel.Effect.Outline8;
		}
	}

	private void SetShopBtn()
	{
		// Entry i is paired with the text key "uishopitemname" + (i + 1) and with itemPrice[i].
		// The loop covers only shopItem.Length entries, which is 9.
		string[] itemInfo = new string[]
		{
			CDataBase.GetText( "uishopiteminfo1" ),
			CDataBase.GetText( "uishopiteminfo2" ),
			CDataBase.GetText( "uishopiteminfo3" ) + " : " + CCommon.NumberToString( buyGoldQnt ),
			string.Empty,
			"20% Bonus",
			"40% Bonus",
			"60% Bonus",
			"80% Bonus",
			"100% Bonus",
			CDataBase.GetText( "uishopiteminfo10" ),
		};

		int[] itemPrice = new int[]
		{
			5,
			5,
			10,
			3000,
			5000,
			10000,
			30000,
			50000,
			100000,
			10
		};

		for( int i = 0; i < shopItem.Length; i++ )
		{
			shopItem[ i ].SetData( CDataBase.GetText( "uishopitemname" + ( i + 1 ) ), itemInfo[ i ] );
			shopItem[ i ].SetPrice( itemPrice[ i ], i );
		}
	}
	#endregion

	#region other btn control

	private void SetActiveBossTowerBtn()
	{
		Debug.Log( "Set Active BossTower Btn" );
	}

	public void SetEnableGetArtifactBtn( bool _flag )
	{
		// Only toggles the button's enabled state; its active state is set separately in UpdateUI.
		getArtifactBtn.GetComponent< UIButton >().isEnabled = _flag;
	}

	public void OnBossTowerPopBtn()
	{
		Debug.Log( "On BossTower Pop Btn" );
		bossTowerPop.SetActive( true );
		bossTowerPop.GetComponent< CBossTowerListPop >().SetActivePop(); 
		// Sets a shared flag after opening the popup so other code can tell it is open.
		CCommon.isActiveBossTowerPop = true;
	}

	public void OnGoMenuBtn()
	{
	}

	public void OnHeroReviveBtn()
	{
		Debug.Log( "hero Btn" );
		// Passes the selected hero to the popup manager before asking it to run the revive flow.
		CGamePopManager.instance.SetHeroIndex( CCommon.curSelectedHeroIndex );
		CGamePopManager.instance.OnReviveBtn();
	}

	public void OnSealBtn()
	{
	}

	public void OnMainToggleCloseBtn()
	{
		// Hides all four close buttons and unchecks all four main toggles together.
		for( int i = 0; i < 4; i++ )
		{
			mainToggleCloseBtn[ i ].SetActive( false );
			mainToggleBtn[ i ].value = false;
		}
	}

	public void OnRandomArtifact()
	{
		Debug.Log( "get random artifact" );

		// The achievement unlock happens before the draw, so it runs even when no artifact is
		// granted.
		CGameCenter.UnlockAchievement( "artifact" );

		// 랜덤으로 아티팩트를 주는데.
		// 현재 보유한 아티팩트가 아닌것 택
		CArtifactData ad = CDataBase.artifact[ Random.Range( 0, CDataBase.artifact.Count ) ];

		// Draws random artifacts until one is not owned and has getStyle 0, then adds it at level
		// 1 and leaves the loop. After 3000 failed draws it returns before any gems are spent or
		// data is saved. The draw at the declaration above is always replaced inside the loop.
		int c = 0;
		bool isReGet = true;
		while( isReGet )
		{
			c++;
			if( c > 3000 )
			{
				return;
			}

			isReGet = false;
			ad = CDataBase.artifact[ Random.Range( 0, CDataBase.artifact.Count ) ];
			for( int i = 0; i < CCommon.artifactList.Count; i++ )
			{
				if( ad.id == CCommon.artifactList[ i ].id )
				{
					isReGet = true;
					break;
				}
			}

			if( ad.getStyle != 0 )
			{
				isReGet = true;
			}

			if( isReGet == true )
			{
				continue;
			}
			else
			{
				CArtifact a = new CArtifact();
				a.id = ad.id;
				a.level = 1;
				CCommon.artifactList.Add( a );
			}
		}
		// Charges the price computed before this grant. UpdateArtifact further down raises the
		// next price by 15. The gem balance is not checked here; UpdateUI enables the button only
		// when curGem >= artifactGemNeed.
		CCommon.curGem -= artifactGemNeed;
		CCommon.Calc();
		CCommon.Save();

		GameDataLog.instance.Push( "Get Artifact", artifactGemNeed );

		// show art
		GameObject go = ( GameObject )Instantiate( eftGetArtifact );
		go.transform.parent = GameObject.Find( "UI Root/Camera" ).transform;
		go.transform.localPosition = new Vector3( 0f, 0f, 0f );
		go.transform.localScale = new Vector3( 1f, 1f, 1f );

		// The reward effect destroys itself after 2.1 s.
		Destroy( go, 2.1f );

		go.GetComponent< CEftGetArtifact >().SetArtifactData( CDataBase.GetText( ad.nameTextCode ), artifactSprSheet[ ad.iconIdx ] );

		UpdateArtifact();

		SetArtifactQnty();
	}

	public void OnBuyAutoFairyBtn()
	{
		Debug.Log( "Buy Auto Fairy" );

		// Each booster handler returns without spending if gems are short or that booster is still
		// running. The fairy booster adds 3600 s, while the time and exp boosters set 1200 s and
		// boosterMaxTime.
		if( CCommon.curGem < 10 )
			return;

		if( ( float )CCommon.boostFairyTime > 0 )
			return;

		CCommon.boostFairyTime += 3600f;
		CCommon.curGem -= 10;

		CCommon.Save();

		GameDataLog.instance.Push( "Boost Fairy", 10 );
	}

	public void OnBuyTimeBoosterBtn()
	{
		Debug.Log( "Buy Time Booster" );

		if( CCommon.curGem < 5 )
			return;

		if( ( float )CCommon.boostSpeedTime > 0 )
			return;

		CCommon.boostSpeedTime = 1200f;
		CCommon.curGem -= 5;

		GameDataLog.instance.Push( "Boost Time", 5 );

		CCommon.Save();
	}

	public void OnBuyExpBoosterBtn()
	{
		Debug.Log( "Buy Exp Booster" );

		if( CCommon.curGem < 5 )
			return;

		if( ( float )CCommon.boostExpTime > 0 )
			return;

		CCommon.boostExpTime = boosterMaxTime;
		CCommon.curGem -= 5;

		GameDataLog.instance.Push( "Boost Exp", 5 );

		CCommon.Save();
	}

	public void OnBuyGoldBtn()
	{
		if( CCommon.curGem < 10 )
			return;

		// Uses the same formula as buyGoldQnt in UpdateUI, so the shop text matches the gold
		// granted for 10 gems.
		CCommon.curGold = CCommon.curGold + ( ( decimal )( CCommon.GetCleardFloor() * CCommon.goldBuyValue ) + CCommon.goldBuyValue );
		CCommon.curGem -= 10;

		GameDataLog.instance.Push( "Buy Gold", 10 );

		CCommon.Save();
	}

	void OnPurchaseFlowFinishedAction( UM_PurchaseResult result ) {
		// Unsubscribes first, so each purchase started by an OnIap button is handled once, even if
		// it fails.
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;

		if( result.isSuccess ) {
			if( Application.platform == RuntimePlatform.Android )
			{
				// On Android the developer payload must equal the one made for this purchase; a
				// mismatch credits nothing. Other platforms skip this check.
				if( payLoad != result.Google_PurchaseInfo.developerPayload )
				{
					return;
				}
			}

			// Unknown product ids credit nothing but still reach Save.
			switch( result.product.id )
			{
			case "gem30":
				CCommon.curGem += 30;
				break;
			case "gem60":
				CCommon.curGem += 60;
				break;
			case "gem140":
				CCommon.curGem += 140;
				break;
			case "gem480":
				CCommon.curGem += 480;
				break;
			case "gem900":
				CCommon.curGem += 900;
				break;
			case "gem2000":
				CCommon.curGem += 2000;
				break;
			}

			CCommon.Save();
		} else {

		}
	}

	public void OnIap1Btn()
	{
		Debug.Log( "Get Free Gem " );

		// Language value 0 opens the content from AppJJangManager; any other language uses
		// TapJoyManager. No gems are credited here.
		if( ( int )CCommon.language == 0 )
		{
			AppJJangManager.instance.ShowContent();
		}
		else
		{
			TapJoyManager.instance.ShowContent();
		}
	}

	private static int SecureRange( int min, int max )
	{
		byte[] bytes = new byte[ 4 ];
		payLoadRng.GetBytes( bytes );
		uint v = System.BitConverter.ToUInt32( bytes, 0 );
		// The result runs from min to max - 1. For 10000 and 99999, v % 89999 gives 0 to 89998, so
		// the result falls between 10000 and 99998.
		return min + ( int )( v % ( uint )( max - min ) );
	}

	private void MakePayLoad()
	{
		// Replaces the stored payload on every purchase, so only the most recent purchase can pass
		// the Android check.
		payLoad = "DH2_" + SecureRange( 10000, 99999 ) + "-" + SecureRange( 10000, 99999 );
	}

	public void OnIap2Btn()
	{
		Debug.Log( "Buy iap 2 " );

		MakePayLoad();

		// Subscribes right before purchasing; the handler removes itself when the flow finishes.
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		UM_InAppPurchaseManager.Instance.Purchase( "gem60", payLoad );
	}

	public void OnIap3Btn()
	{
		Debug.Log( "Buy iap 3" );

		MakePayLoad();

		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		UM_InAppPurchaseManager.Instance.Purchase( "gem140", payLoad );
	}

	public void OnIap4Btn()
	{
		Debug.Log( "Buy  iap 4" );

		MakePayLoad();

		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		UM_InAppPurchaseManager.Instance.Purchase( "gem480", payLoad );
	}

	public void OnIap5Btn()
	{
		Debug.Log( "Buy iap 5" );

		MakePayLoad();

		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		UM_InAppPurchaseManager.Instance.Purchase( "gem900", payLoad );
	}

	public void OnIap6Btn()
	{
		Debug.Log( "Buy iap 6" );

		MakePayLoad();

		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		UM_InAppPurchaseManager.Instance.Purchase( "gem2000", payLoad );
	}
	#endregion
}
