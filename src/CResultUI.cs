/*
 * Fills the end-of-battle result screen and applies its rewards. SetResult finds three reward
 * slots under the panel and picks up to three rewards from the current tower's table, based on how
 * far that tower is unlocked and the chosen difficulty. Each CRewardData turns its type and value
 * into an icon, size and caption, and SetResult then raises the unlock levels and saves. OnOkBtn
 * later reads the same RewardData array to grant gold, gems, heroes or artifacts on a clear, saves
 * again, restores the time scale and sends the mode controller back to the minimap. SetResult must
 * run before OnOkBtn, because OnOkBtn reads slots that SetResult creates.
 */
using UnityEngine;

public class CResultUI : MonoBehaviour {

	/// <summary>
	/// Indexed by enumResult: the clear header and the fail header, switched on or off by
	/// SetResult.
	/// </summary>
	public GameObject[] resultTxt = new GameObject[2];
	/// <summary>
	/// Number of reward slots filled so far in SetResult; the loops stop adding once it passes 2,
	/// so at most three slots are used.
	/// </summary>
	int rewardCnt;


	public GameObject unlockNextTower;
	public UILabel unlockTowerTxt;
	public GameObject unlockMode;
	public UILabel unlockModeTxt;

	public UILabel cautionTxt;

	/// <summary>
	/// One reward slot, whose type and value are set by SetResult and turned into display fields by
	/// SetReward. When SetReward changes nothing, the field initialisers below are what the slot
	/// displays.
	/// </summary>
	public class CRewardData
	{
		public RewardType rewardType;
		public decimal value;
		public string iconName = "empty";
		public Vector2 size = new Vector2(0,0);

		public string rewardTxt = string.Empty;

		public CRewardData()
		{

		}

		/// <summary>
		/// Scales gem and gold amounts by difficulty, then picks icon, size and caption by type.
		/// Example: a 100-gold reward on hard becomes 600 and its caption reads "X" plus the
		/// formatted 600. The scaling happens before the RT_NONE return and overwrites value
		/// itself, and OnOkBtn later grants that overwritten value.
		/// </summary>
		public void SetReward()
		{

			if(rewardType == RewardType.RT_GEM || rewardType == RewardType.RT_GOLD )
			{
				if(CCommon.difficulty == enumDifficulty.normal)
				{
					value *= 3.0M;
				}
				if(CCommon.difficulty == enumDifficulty.hard)
				{
					value *= 6.0M;
				}
			}
		

			if(rewardType == RewardType.RT_NONE )
				return;

			if(rewardType == RewardType.RT_GEM || rewardType == RewardType.RT_GOLD )
			{
				size = new Vector2(40,40);
				if(rewardType == RewardType.RT_GEM)
				{
					iconName = "gem";
				}

				if(rewardType == RewardType.RT_GOLD)
				{
					iconName = "coin";
				}

				rewardTxt = "X"+CCommon.NumberToIntString(value );
			}

			if(rewardType == RewardType.RT_HERO)
			{
				size = new Vector2(72,72);
				// Only hero IDs 6, 7 and 8 get a portrait; other IDs keep the "empty" icon but
				// still get a name. IDs are one-based, so ID 6 reads hero[5].
				if(value == 6) 	iconName = "hero_paladin";
				if(value == 7) 	iconName = "hero_gunner";
				if(value == 8) 	iconName = "hero_shaman";

				rewardTxt =CDataBase.GetText(CDataBase.hero[(int)value-1].nameTextID);
				Debug.Log("Hero ID : "+CDataBase.hero[(int)value-1].nameTextID);
				
			}

			if(rewardType == RewardType.RT_ARTIFACT)
			{
				size = new Vector2(60,60);
				// Only artifact IDs 20 to 22 have icons; the name comes from artifact[value-1].
				if(value == 20) 	iconName = "artifact_bible";
				if(value == 21) 	iconName = "artifact_cloak";
				if(value == 22) 	iconName = "artifact_belt";

				rewardTxt = CDataBase.GetText(CDataBase.artifact[(int)value-1].nameTextCode);
			}

		

		}

	}

	/// <summary>
	/// Per-slot widgets found by SetResult under Anchor/Panel/reward/reward_1 to reward_3.
	/// </summary>
	UILabel[] rewardTxt = new UILabel[3];
	UISprite[] rewardIcon = new UISprite[3];

	/// <summary>
	/// Rebuilt on every SetResult call and read again by OnOkBtn when rewards are granted.
	/// </summary>
	CRewardData[] RewardData = new CRewardData[3];

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}


	/// <summary>
	/// Checks CCommon.isClear and CCommon.isFail independently of each other. Expects curTowerIdx,
	/// unlockLevel and difficulty to describe the battle just finished.
	/// </summary>
	public void SetResult()
	{
		Debug.Log("결과화면에서 처리되는 것들");

		// Slots are created fresh on each call, so rewards from an earlier result cannot carry
		// over.
		for(int i =0; i < 3; i++)
		{
			RewardData[i] = new CRewardData();
		         string tempStr = "Anchor/Panel/reward/reward_"+(i+1);
				 rewardIcon[i] = transform.FindChild(tempStr+"/icon").GetComponent<UISprite>();
				 rewardTxt[i] = transform.FindChild(tempStr+"/Label").GetComponent<UILabel>();
		}

		if(CCommon.isClear == true)
		{
			resultTxt[(int)enumResult.reulst_clear].SetActive(true);
			resultTxt[(int)enumResult.reulst_fail].SetActive(false);
			rewardCnt = 0;
			transform.FindChild("Anchor/Panel/reward").gameObject.SetActive(true);

			// An unlock level of 1 for this tower offers hero, artifact, gem and gold in that
			// order, skipping zero entries.
			if(CCommon.unlockLevel[CCommon.curTowerIdx] == 1)
			{
				decimal[] tempValue = new decimal[] { CDataBase.tower[CCommon.curTowerIdx].rewardHeroID,
													  CDataBase.tower[CCommon.curTowerIdx].rewardArtifactID,
													  CDataBase.tower[CCommon.curTowerIdx].rewardGem,
													  CDataBase.tower[CCommon.curTowerIdx].rewardGold};

				// Example: hero 0, artifact 21, gem 5 and gold 200 fill the slots with artifact,
				// gem and gold. If all four are non-zero, gold is dropped by the rewardCnt check.
				for(int i = 0; i < 4; i++)
				{
					if(rewardCnt > 2)
						break;

					if(tempValue[i] != 0)
					{
						RewardData[rewardCnt].value = tempValue[i];
						if(i == 0) RewardData[rewardCnt].rewardType = RewardType.RT_HERO;
						if(i == 1) RewardData[rewardCnt].rewardType = RewardType.RT_ARTIFACT;
						if(i == 2) RewardData[rewardCnt].rewardType = RewardType.RT_GEM;
						if(i == 3) RewardData[rewardCnt].rewardType = RewardType.RT_GOLD;

						rewardCnt++;

					}
						
				}
			}
			else if(CCommon.unlockLevel[CCommon.curTowerIdx] == 2)
			{
				// Level 2 is what an easy clear sets, so a normal clear here pays the full gem and
				// gold amounts; other difficulties get the cleared amounts.
				decimal[] tempValue = new decimal[] { CDataBase.tower[CCommon.curTowerIdx].cleard_rewardGem,
					CDataBase.tower[CCommon.curTowerIdx].cleard_rewardGold};

				if(CCommon.difficulty == enumDifficulty.normal)
				{
					tempValue[0] = CDataBase.tower[CCommon.curTowerIdx].rewardGem;
					tempValue[1] = CDataBase.tower[CCommon.curTowerIdx].rewardGold;
				}

				for(int i = 0; i < 2; i++)
				{
					if(rewardCnt > 2)
						break;
					
					if(tempValue[i] != 0)
					{
						RewardData[rewardCnt].value = tempValue[i];
						if(i == 0) RewardData[rewardCnt].rewardType = RewardType.RT_GEM;
						if(i == 1) RewardData[rewardCnt].rewardType = RewardType.RT_GOLD;

						rewardCnt++;
						
					}
					
				}

			}
			else if(CCommon.unlockLevel[CCommon.curTowerIdx] == 3)
			{
				// One step higher: level 3 follows a normal clear, so a hard clear pays the full
				// amounts.
				decimal[] tempValue = new decimal[] { CDataBase.tower[CCommon.curTowerIdx].cleard_rewardGem,
					CDataBase.tower[CCommon.curTowerIdx].cleard_rewardGold};

				if(CCommon.difficulty == enumDifficulty.hard)
				{
					tempValue[0] = CDataBase.tower[CCommon.curTowerIdx].rewardGem;
					tempValue[1] = CDataBase.tower[CCommon.curTowerIdx].rewardGold;
				}

				
				for(int i = 0; i < 2; i++)
				{
					if(rewardCnt > 2)
						break;
					
					if(tempValue[i] != 0)
					{
						RewardData[rewardCnt].value = tempValue[i];
						if(i == 0) RewardData[rewardCnt].rewardType = RewardType.RT_GEM;
						if(i == 1) RewardData[rewardCnt].rewardType = RewardType.RT_GOLD;
						
						rewardCnt++;
						
					}
					
				}

			}
			else if(CCommon.unlockLevel[CCommon.curTowerIdx] > 3)
			{
				// Above level 3, which a hard clear sets, only the cleared amounts are paid.
				decimal[] tempValue = new decimal[] { CDataBase.tower[CCommon.curTowerIdx].cleard_rewardGem,
					CDataBase.tower[CCommon.curTowerIdx].cleard_rewardGold};

				for(int i = 0; i < 2; i++)
				{
					if(rewardCnt > 2)
						break;
					
					if(tempValue[i] != 0)
					{
						RewardData[rewardCnt].value = tempValue[i];
						if(i == 0) RewardData[rewardCnt].rewardType = RewardType.RT_GEM;
						if(i == 1) RewardData[rewardCnt].rewardType = RewardType.RT_GOLD;
						
						rewardCnt++;
						
					}
					
				}

			}

			// All three slots are refreshed even if fewer were filled. Gem and gold values receive
			// their difficulty multiplier in this call.
			for(int i = 0; i < 3; i++)
			{
				RewardData[i].SetReward();
				rewardIcon[i].spriteName = RewardData[i].iconName;
				rewardIcon[i].width = (int)RewardData[i].size.x;
				rewardIcon[i].height = (int)RewardData[i].size.y;
				rewardTxt[i].text = RewardData[i].rewardTxt;
			}

		
			// Raises this tower's unlock level to one past the difficulty just cleared, without
			// ever lowering it, and sets the text announcing the next difficulty. Hard has no next
			// grade, so that line is hidden.
			switch(CCommon.difficulty)
			{
				case enumDifficulty.easy:
				{

					if(CCommon.unlockLevel[CCommon.curTowerIdx] < 2 )
					{
						 CCommon.unlockLevel[CCommon.curTowerIdx] = 2;
						
					}

					unlockModeTxt.text = CDataBase.GetText("uiunlock")+" : [ "+CDataBase.GetText("uidifficult2")+" ] "+CDataBase.GetText("uidifficultgrade");
				}		
				break;
				case enumDifficulty.normal:
				{
					if(CCommon.unlockLevel[CCommon.curTowerIdx] < 3 )
					{
						CCommon.unlockLevel[CCommon.curTowerIdx] = 3;
						
					}

					unlockModeTxt.text = CDataBase.GetText("uiunlock")+" : [ "+CDataBase.GetText("uidifficult3")+" ] "+CDataBase.GetText("uidifficultgrade");
				}
				break;

				case enumDifficulty.hard:
				{
					if(CCommon.unlockLevel[CCommon.curTowerIdx] < 4 )
					{
						CCommon.unlockLevel[CCommon.curTowerIdx] = 4;
						
					}
					unlockModeTxt.text = string.Empty;
					unlockMode.SetActive(false);
				}
				break;

			}
			// Towers past index 6 never show the difficulty unlock line.
			if(CCommon.curTowerIdx > 6)
			{
				unlockModeTxt.text = string.Empty;
				unlockMode.SetActive(false);
			}

			int nextTower = CCommon.curTowerIdx+1;
			// Clearing tower 0 also unlocks index 6.
			if(nextTower == 1 )
			{
				CCommon.unlockLevel[6] = 1;
			}

			// The second dimension of maxFloor serves as the tower count. On the last tower this
			// block and its Save are skipped, leaving the save to OnOkBtn.
			if( nextTower < CCommon.maxFloor.GetLength(1) ) // 마지막탑에서 그랜드타워 언락은 안됨.
			{
				// Only a locked tower (level 0) is set to 1, so a tower already unlocked to a
				// higher grade keeps its level.
				if(CCommon.unlockLevel[nextTower] == 0)
				{
					CCommon.unlockLevel[nextTower] = 1;
					
				}
				
				CCommon.Save();

				// Captions: indices below 6 use towerfullname with a one-based number, index 6
				// shows nothing, and 7 and up use bosstowername counted from 1. For example,
				// nextTower 8 reads bosstowername2.
				if(nextTower < 6)
				{
					unlockTowerTxt.text = CDataBase.GetText("uiunlock")+" : [ffbb00][ "+CDataBase.GetText("towerfullname"+(nextTower+1))+" ][-]";
				}
				else if(nextTower == 6)
				{
					unlockTowerTxt.text = string.Empty;
				}
				else if(nextTower >= 7)
				{
					
					unlockTowerTxt.text = CDataBase.GetText("uiunlock")+" : [ffbb00][ "+CDataBase.GetText("bosstowername"+(nextTower-6))+" ][-]";
				}
			}

		}

		// On failure the slots are displayed without being filled, and every unlock indicator is
		// hidden.
		if(CCommon.isFail == true)
		{

			for(int i = 0; i < 3; i++)
			{
				RewardData[i].SetReward();
				rewardIcon[i].spriteName = RewardData[i].iconName;
				rewardIcon[i].width = (int)RewardData[i].size.x;
				rewardIcon[i].height = (int)RewardData[i].size.y;
				rewardTxt[i].text = RewardData[i].rewardTxt;
			}

			resultTxt[(int)enumResult.reulst_clear].SetActive(false);
			resultTxt[(int)enumResult.reulst_fail].SetActive(true);
			unlockNextTower.SetActive(false);
			unlockTowerTxt.gameObject.SetActive(false);
			unlockMode.SetActive(false);
			unlockModeTxt.gameObject.SetActive(false);
		}
	}



	/// <summary>
	/// Grants rewards only on a clear, using the values already multiplied in SetResult. A hero is
	/// unlocked by raising its level from 0 or less to 1. An artifact is added at level 1 only if
	/// its id is not already in the list.
	/// </summary>
	public void OnOkBtn()
	{
		Debug.Log("On OK Btn >> Todo: reward");

		if( CCommon.isClear == true )
		{
			for(int i = 0; i < 3; i++)
			{
				if(RewardData[i].rewardType == RewardType.RT_GOLD)
				{
					CCommon.curGold += RewardData[i].value;
				}

				if(RewardData[i].rewardType == RewardType.RT_GEM)
				{
					// Gems are truncated to int, while gold keeps its decimal value.
					CCommon.curGem += (int)RewardData[i].value;
				}

				if(RewardData[i].rewardType == RewardType.RT_HERO)
				{
					if(CCommon.hero[(int)RewardData[i].value-1].unitData.level <= 0 )
						CCommon.hero[(int)RewardData[i].value-1].unitData.level = 1;


				}

				if(RewardData[i].rewardType == RewardType.RT_ARTIFACT)
				{
					CArtifact tempArt = new CArtifact();
					tempArt.id = CDataBase.artifact[(int)RewardData[i].value-1].id;
					tempArt.level = 1;
					if(CCommon.GetArtifactByID(tempArt.id) == null)
					{
						CCommon.artifactList.Add(tempArt);
					}
					
				}
			}
		}

		// Recalculates and saves, clears the result flag and unpauses by setting timeScale back to
		// 1.
		CCommon.Calc();
		CCommon.Save();
		CCommon.isActiveResultUI = false;
		
		Time.timeScale = 1.0f;

		// If no ModeControl object exists, the switch back to minimap mode is skipped.
		GameObject tempObj = GameObject.Find("ModeControl");
		if(tempObj != null)
		{
			tempObj.SendMessage("Set",enumMode.MinimapMode.ToString());
		}

	}



}
