/*
 * One row of the boss tower list, showing the tower name, up to three reward slots, and a locked,
 * cooldown or ready state. SetTower must run first: it stores towerIdx, reads the tower's cooldown
 * length and rewards, and picks locked when unlockLevel is 0, otherwise cooldown. In the cooldown
 * state, Update counts down from CCommon.coolTime[0,towerIdx] and switches to ready at zero.
 * Tapping a ready row starts the cooldown, saves and enters GameMode through ModeControl. Tapping
 * a cooling row opens the gem reset popup.
 */
using UnityEngine;

public class CBossTowerListItem : MonoBehaviour {

	protected CRewardData[] RewardData = new CRewardData[3];
	private UILabel[] rewardTxt = new UILabel[3];
	private UISprite[] rewardIcon = new UISprite[3];

	private int rewardCnt = 0;

	/// <summary>
	/// Display data for one reward slot. The fields start as an "empty" icon of size 0 with no
	/// text, and any unfilled slot keeps these values.
	/// </summary>
	public class CRewardData
	{
		public RewardType rewardType = RewardType.RT_NONE;
		public decimal value;
		public string iconName = "empty";
		public Vector2 size = new Vector2(0,0);
		public string rewardTxt = string.Empty;

		public void SetReward()
		{
			if(rewardType == RewardType.RT_NONE)
				return;

			// Gem and gold get a 30x30 icon and an "X" count text. For example, 1000 gold gives
			// "X" plus 1000 as formatted by CCommon.NumberToIntString.
			if(rewardType == RewardType.RT_GEM || rewardType == RewardType.RT_GOLD)
			{
				size = new Vector2(30,30);
				if(rewardType == RewardType.RT_GEM)
					iconName = "gem";
				if(rewardType == RewardType.RT_GOLD)
					iconName = "coin";
				rewardTxt = "X"+CCommon.NumberToIntString(value);
			}
			// For heroes and artifacts, value is an ID, not an amount. Only hero IDs 6, 7, 8 and
			// artifact IDs 20, 21, 22 get a named icon; any other ID keeps "empty" at the new
			// size. Hero IDs index CDataBase.hero one-based.
			if(rewardType == RewardType.RT_HERO)
			{
				size = new Vector2(52,52);
				if(value == 6) 
					iconName = "hero_paladin";
				if(value == 7) 
					iconName = "hero_gunner";
				if(value == 8) 
					iconName = "hero_shaman";

				rewardTxt = string.Empty;

				Debug.Log("value : "+value);
				Debug.Log("Hero ID : "+CDataBase.hero[(int)value-1].nameTextID);
			}
			if(rewardType == RewardType.RT_ARTIFACT)
			{
				size = new Vector2(48,48);
				if(value == 20) 
					iconName = "artifact_bible";
				if(value == 21) 
					iconName = "artifact_cloak";
				if(value == 22) 
					iconName = "artifact_belt";

				rewardTxt = string.Empty;
			}
		}
	}

	public GameObject lockedObj;
	public GameObject timeObj;
	public GameObject enableObj;

	public UILabel towerNameTxt;
	public UILabel TimeTxt;
	public UILabel rewardTitleTxt;

	private int towerIdx;
	private float maxTime;
	private BossTowerStat towerStat;

	public UISlider timeGauge;

	private bool firstClear;

	public GameObject popPrefab;

	void Start ()
	{
	}

	/// <summary>
	/// Refreshes the localized texts on each enable, using towerIdx, which is 0 until SetTower
	/// runs.
	/// </summary>
	void OnEnable()
	{
		CTowerData twData = CDataBase.tower[towerIdx];
		
		towerNameTxt.text = CDataBase.GetText(twData.nameTextCode);
		rewardTitleTxt.text = CDataBase.GetText("uireward");
	}
	
	void Update ()
	{		
		if(towerStat == BossTowerStat.BTS_TIME)
		{
			// A stored tick of 0 means no cooldown is running; the reset popup writes 0 when the
			// player pays.
			if(CCommon.coolTime[0,towerIdx] == 0)
			{
				SetTowerStat(BossTowerStat.BTS_ENABLE);
				return;
			}
			
			float leftTime = CCommon.GetLeftTimeFromTick(CCommon.coolTime[0,towerIdx]);
			if(CCommon.coolTime[0,towerIdx] != 0 && (leftTime) > 0)
			{
				// Splits the seconds into a clock. For example, 3725 seconds left gives 1, 2 and
				// 5, shown as "01:02:05". The gauge falls from 1 toward 0 as leftTime/maxTime.
				int hour = (int)leftTime / (60*60);
				int min = (int)(leftTime%(60*60))/60;
				int sec = (int)(leftTime%(60*60))%60;
				
				string hr = hour.ToString("00");
				string mi = min.ToString("00");
				string se = sec.ToString("00");
				
				TimeTxt.text = hr.PadLeft(2,'0')+":"+mi.PadLeft(2,'0')+":"+se.PadLeft(2,'0');
				timeGauge.value = leftTime/maxTime;
			}
			else//reset
			{
				// This branch also catches a tick that has already passed, when leftTime is no
				// longer positive.
				SetTowerStat(BossTowerStat.BTS_ENABLE);
			}
		}
	}

	public void SetTower(int _towerIdx)
	{
		towerIdx = _towerIdx;
		CTowerData twData = CDataBase.tower[towerIdx];

		towerNameTxt.text = CDataBase.GetText(twData.nameTextCode);
		rewardTitleTxt.text = CDataBase.GetText("uireward");
		// maxTime is the gauge's full length and must be set before Update divides by it.
		maxTime = twData.coolTime;

		SetReward();

		if(CCommon.unlockLevel[towerIdx] == 0)
			SetTowerStat(BossTowerStat.BTS_LOCK);
		else
			SetTowerStat(BossTowerStat.BTS_TIME);
	}

	void SetReward()
	{
		rewardCnt = 0;
		int i;
		for(i = 0;i < 3;i++)
		{
			// Every slot is rebuilt as RT_NONE on each call, so slots not filled below show blank.
			RewardData[i] = new CRewardData();

			string rwBg = "bg/reward/reward_"+(i+1);
			rewardIcon[i] = transform.FindChild(rwBg+"/icon").GetComponent<UISprite>();
			rewardTxt[i] = transform.FindChild(rwBg+"/Label").GetComponent<UILabel>();
		}

		// Up to unlock level 1, the first-clear rewards are offered, checked in the order hero,
		// artifact, gem, gold. Only positive values take a slot, and at most three are taken. For
		// example, hero 0, artifact 21, gem 50, gold 1000 fill the slots with artifact, gem and
		// gold; a fourth positive value would be dropped.
		if(CCommon.unlockLevel[towerIdx] <= 1)
		{
			decimal[] reward = {CDataBase.tower[towerIdx].rewardHeroID, 
				CDataBase.tower[towerIdx].rewardArtifactID,
				CDataBase.tower[towerIdx].rewardGem,
				CDataBase.tower[towerIdx].rewardGold};
			
			for(i = 0;i < 4;i++)
			{
				if(rewardCnt > 2)
					break;

				if(reward[i] > 0)
				{
					RewardData[rewardCnt].value = reward[i];
					if(i == 0)
						RewardData[rewardCnt].rewardType = RewardType.RT_HERO;
					if(i == 1)
						RewardData[rewardCnt].rewardType = RewardType.RT_ARTIFACT;
					if(i == 2)
						RewardData[rewardCnt].rewardType = RewardType.RT_GEM;
					if(i == 3)
						RewardData[rewardCnt].rewardType = RewardType.RT_GOLD;
					rewardCnt++;
				}
			}
		}
		else if(CCommon.unlockLevel[towerIdx] > 1)
		{
			Debug.Log("Tower Clear Reward"+CDataBase.tower[towerIdx].cleard_rewardGold);
			// Past level 1, only the repeat gem and gold rewards apply, so the third slot stays
			// blank.
			decimal[] reward = {CDataBase.tower[towerIdx].cleard_rewardGem,
				CDataBase.tower[towerIdx].cleard_rewardGold};
			
			for(i = 0;i < 2;i++)
			{
				if(rewardCnt > 2)
					break;
				
				if(reward[i] > 0)
				{
					RewardData[rewardCnt].value = reward[i];
					if(i == 0)
						RewardData[rewardCnt].rewardType = RewardType.RT_GEM;
					if(i == 1)
						RewardData[rewardCnt].rewardType = RewardType.RT_GOLD;
					rewardCnt++;
				}
			}
		}
		for(i = 0;i < 3;i++)
		{
			RewardData[i].SetReward();
			rewardIcon[i].spriteName = RewardData[i].iconName;
			rewardIcon[i].width = (int)RewardData[i].size.x;
			rewardIcon[i].height = (int)RewardData[i].size.y;
			
			rewardTxt[i].text = RewardData[i].rewardTxt;
		}
	}
	
	public void SetTowerStat(BossTowerStat _stat)
	{
		// All three state objects are hidden first so exactly one shows. The button is disabled
		// only in the locked state.
		lockedObj.SetActive(false);
		timeObj.SetActive(false);
		enableObj.SetActive(false);

		if(_stat == BossTowerStat.BTS_LOCK)
		{
			towerStat	= BossTowerStat.BTS_LOCK;
			lockedObj.SetActive(true);
			GetComponent<UIButton>().isEnabled = false;
		}

		if(_stat == BossTowerStat.BTS_TIME)
		{
			towerStat	= BossTowerStat.BTS_TIME;
			timeObj.SetActive(true);
			GetComponent<UIButton>().isEnabled = true;
		}

		if(_stat == BossTowerStat.BTS_ENABLE)
		{
			towerStat	= BossTowerStat.BTS_ENABLE;
			enableObj.SetActive(true);
			GetComponent<UIButton>().isEnabled = true;
		}
	}
	
	void GoGameMode()
	{
		Debug.Log("On boss Tower : "+towerIdx);

		CCommon.difficulty = enumDifficulty.easy;
		CTowerData curTwData = CDataBase.tower[towerIdx];
		CCommon.curTowerIdx = towerIdx;
		// Starting a run sets the cooldown end tick from the tower's coolTime and saves before the
		// mode change, so the row is already counting down afterwards.
		CCommon.coolTime[0,CCommon.curTowerIdx] = CCommon.GetNextTickTime(curTwData.coolTime);

		SetTowerStat(BossTowerStat.BTS_TIME);
		
		CCommon.Save();
		GameObject modeObj = GameObject.Find("ModeControl");
		if(modeObj != null)
		{
			CModeControl cmode = modeObj.GetComponent<CModeControl>();
			Debug.Log(cmode.GetCurrentMode());
			
			// If GameMode is already active, Set would return early without restarting it, so
			// Reload is sent instead.
			if(cmode.GetCurrentMode() == "GameMode")
			{
				modeObj.SendMessage("Reload", string.Empty);
			}
			else
				modeObj.SendMessage("Set", "GameMode");
		}
	}
	
	public void OnBtnMe()
	{
		if(towerStat == BossTowerStat.BTS_TIME)
		{
			Debug.Log("pay per cool time");
			
			// The remaining seconds are passed to the popup, which prices the reset from them.
			float leftTime = CCommon.GetLeftTimeFromTick(CCommon.coolTime[0,towerIdx]);

			GameObject popObj = Instantiate(popPrefab) as GameObject;
			GameObject parent = GameObject.Find("UI Root/Camera");
			popObj.transform.parent = parent.transform;
			popObj.transform.localPosition = new Vector3(0,0,0);
			popObj.transform.localScale = new Vector3(1,1,1);
			popObj.GetComponent<CBossTowerResetPop>().SetPrice(towerIdx, leftTime);
		}
		else if(towerStat == BossTowerStat.BTS_ENABLE)
		{	
			CUiManager.instance.SetLoadingUI();
			// The loading UI is shown first, and GoGameMode runs 2 seconds later through Invoke.
			Invoke("GoGameMode", 2.0f);
		}
	}
	
}
