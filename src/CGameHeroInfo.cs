/*
 * Drives one hero's entry in the hero list. SetHeroIndex picks the hero and sets up how the locked
 * panel offers unlocking, and Start builds five skill rows from that hero's skill IDs. While
 * enabled, UpdateUI refreshes every 0.1 seconds from the shared CCommon and CDataBase state: it
 * switches between the locked and active panels, shows the revive gauge and boosted stats, and
 * feeds each skill row its level and price. The button handlers write back to CCommon: selecting
 * makes this hero current and rebuilds the skill bar, and unlocking spends gems and saves.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGameHeroInfo : MonoBehaviour
{
	public UI2DSprite icon;

	public UILabel nameTxt;
	public UILabel lvTxt;

	public UISprite nameBg;

	public GameObject activePanel;

	public GameObject inActivePanel;

	public UILabel dmgTxt;
	public UILabel lifeTxt;
	public UILabel MovSpdTxt;

	public UISlider reviveGauge;

	public UILabel reviveTxt;

	public UIToggle toggleBtn;
	public UIButton reviveBtn;

	// Unlock Info
	public UILabel unlockPrice;
	public GameObject unlockBtn;
	public GameObject unlockCondition;

	public GameObject tweenObect;
	// skill
	public GameObject skillPrefab;

	Sprite[] skillIconSpr;
	List <CGameHeroSkill> skillListItem = new List<CGameHeroSkill>();
	/// <summary>
	/// Index into both CDataBase.hero and CCommon.hero; AddSkill reads it during Start, so
	/// SetHeroIndex needs to run before Start for the skill rows to belong to this hero.
	/// </summary>
	int heroIndex;

	public GameObject mark;
	/// <summary>
	/// Recomputed on every UpdateUI pass; true when any skill of an unlocked hero is below its max
	/// level and affordable with current gold.
	/// </summary>
	bool availableFlag;
	public GameObject newSpr;

	/// <summary>
	/// Style 0 offers the gem unlock button; style 1 hides it and instead labels which timed tower
	/// rewards this hero.
	/// </summary>
	public void Unlockhero()
	{
		if ( CDataBase.hero[heroIndex].getStyle == 0 )
		{
			unlockBtn.SetActive(true);
			unlockCondition.SetActive(false);
		}
		else if(CDataBase.hero[heroIndex].getStyle == 1)
		{
			unlockBtn.SetActive(false);
			unlockCondition.SetActive(true);

			int i = 0;
			int towerOrder = 0;
			for (i = 0; i<CDataBase.tower.Count; i++)
			{
				if ( CDataBase.tower[i].timeLimit > 0 )
				{

					// towerOrder counts only the towers that have a time limit, so the label shows this
					// hero's position among timed towers, not its raw index in the tower list.
					towerOrder = towerOrder + 1;
					// rewardHeroID is one-based, so a tower with rewardHeroID 3 matches heroIndex
					// 2.
					if ( CDataBase.tower[i].rewardHeroID-1  == heroIndex)
					{
						unlockCondition.transform.FindChild("Label").GetComponent<UILabel>().text = 
							CDataBase.GetText("uibosstowerclearreward") + towerOrder;
					}

				}
			}

		}
	}

	void Start ()
	{
		unlockBtn.transform.FindChild("UnlockTxt").GetComponent<UILabel>().text = CDataBase.GetText("uiunlock");

		skillIconSpr = Resources.LoadAll<Sprite>("UI/skill_icon");


		// One row per skill slot, stacked downward by AddSkill; row order matches the skillLevel
		// and skillPrice indices used in UpdateUI.
		for (int k = 0; k < 5; k++)
		{
			AddSkill(k);
		}
	}

	void OnEnable()
	{
		// Polls rather than reacting to changes; CancelInvoke in OnDisable stops the repeat while
		// the entry is hidden.
		InvokeRepeating("UpdateUI", 0.1f, 0.1f);
	}

	void OnDisable()
	{
		CancelInvoke();
	}

	void UpdateUI ()
	{
		availableFlag = false;

		// Level 0 means the hero is still locked, so stats show as zero and the gem price is
		// shown.
		if ( CCommon.hero[heroIndex].unitData.level == 0 )
		{

		   activePanel.SetActive(false);
		   inActivePanel.SetActive(true);
		   unlockPrice.text = CDataBase.hero[heroIndex].gem.ToString();
		   lvTxt.text = "LV. 0";
		   dmgTxt.text = "0";
		   lifeTxt.text = "0";
		   MovSpdTxt.text = "0";


		}
		else
		{

			activePanel.SetActive(true);
			inActivePanel.SetActive(false);

			// While the cooldown tick is still pending the hero is down: selecting is disabled and
			// the revive button is offered.
			if (!CCommon.CanUseByTicks(CCommon.hero[heroIndex].coolTime))
			{
				float leftTime = 0;
				leftTime = CCommon.GetLeftTimeFromTick(CCommon.hero[heroIndex].coolTime);

				
				SetReviveGauge(leftTime , (float)CCommon.hero[heroIndex].coolTimeMax);
				toggleBtn.GetComponent<UIButton>().isEnabled = false;
				reviveBtn.gameObject.SetActive(true);

			}
			else
			{
				// Zero time hides the gauge, and a max of 1 keeps the fill division well defined.
				SetReviveGauge(0 , 1);
				toggleBtn.GetComponent<UIButton>().isEnabled = true;
				reviveBtn.gameObject.SetActive(false);
			}

			
			
			// Skill values are percentages summed into a multiplier, e.g. hero_boost 10 and
			// all_boost 5 give life 1.15; damage also adds the power codes, so hero_power 20 on
			// top makes 1.35.
			decimal lifeinc = 1.0m + (CCommon.GetActiveSkillCodeValue("hero_boost") + CCommon.GetActiveSkillCodeValue("all_boost")) / 100.0m;
			decimal dmginc =  1.0m + (CCommon.GetActiveSkillCodeValue("hero_power") + CCommon.GetActiveSkillCodeValue("all_power") + CCommon.GetActiveSkillCodeValue("hero_boost") + CCommon.GetActiveSkillCodeValue("all_boost")) / 100.0m;
			decimal movspdinc = 1.0m + CCommon.GetActiveSkillCodeValue("hero_speed") / 100.0m;

			lvTxt.text = "LV. "+System.Math.Floor ( CCommon.hero[heroIndex].unitData.level );
			// Floored after the multiplier and formatted with thousands separators.
			dmgTxt.text = System.Math.Floor ( CCommon.hero[heroIndex].unitData.power * dmginc).ToString("#,##0");
			lifeTxt.text = System.Math.Floor ( CCommon.hero[heroIndex].unitData.maxHP * lifeinc ).ToString("#,##0");
			MovSpdTxt.text = ( CCommon.hero[heroIndex].unitData.moveSpeed * (float)movspdinc ).ToString("N2");		
		}

		for ( int i = 0; i < skillListItem.Count; i++)
		{
			skillListItem[i].UpdateSkillData(CCommon.hero[heroIndex].skillLevel[i], CCommon.hero[heroIndex].skillPrice[i]);

			// Flags an upgrade as available only when below max level, affordable with current
			// gold, and the hero is unlocked.
			if ( CCommon.hero[heroIndex].skillLevel[i] < CDataBase.GetSkillDataByID(CDataBase.hero[heroIndex].skillId[i]).maxLevel &&
			     CCommon.hero[heroIndex].skillPrice[i] <= CCommon.curGold &&
			     CCommon.hero[heroIndex].unitData.level > 0  )
				availableFlag = true;
		}


		if ( CCommon.curSelectedHeroIndex == heroIndex )
		{
			SetToggleValue(true);
		}
		else
		{
			SetToggleValue(false);
		}

		// The unlock button is enabled only when the current gems cover this hero's price.
		if ( CCommon.curGem < CDataBase.hero[heroIndex].gem)
		{
			inActivePanel.transform.FindChild("Button").GetComponent<UIButton>().isEnabled = false;
		}
		else
		{
			inActivePanel.transform.FindChild("Button").GetComponent<UIButton>().isEnabled = true;
		}

		// newSpr On  off
		if ( availableFlag == true)
			CCommon.availableFlag[0] = true;

		// The shared CCommon.availableFlag[0] is only ever set here, not cleared, while newSpr
		// follows this pass's result.
		newSpr.SetActive(availableFlag);
	}

	public void SetToggleValue ( bool _flag )
	{
		toggleBtn.value = _flag;
	}

	public void SetReviveGauge (float time, float timeMax )
	{
		//revive text   gauge  
		// 00 : 00
		if ( time > 0 )
		{
			reviveGauge.gameObject.SetActive(true);
		}
		else
		{
			reviveGauge.gameObject.SetActive(false);
		}

		// The cast applies to time before dividing, e.g. 125.7 becomes 125, giving min 2 and sec
		// 5, shown as "02:05".
		int min = (int)time / 60;
		int sec = (int)time % 60;
		
		
		string minTxt = min.ToString("00");
		string secTxt = sec.ToString("00");
		
		
		
		
		reviveTxt.text = minTxt.PadLeft(2,'0') + ":" + secTxt.PadLeft(2, '0');;
		// Fill is the fraction of the cooldown still remaining.
		reviveGauge.value = time / timeMax;
		
	}

	public void SetHeroIndex( int index)
	{
		heroIndex = index;
		Unlockhero();
	}

	private void AddSkill( int skillIndex)
	{
		GameObject newItem = (GameObject)Instantiate(skillPrefab);

		newItem.transform.parent = tweenObect.transform;
		// Rows sit 85 units apart starting 45 below the top: y is -45, -130, -215 and so on.
		newItem.transform.localPosition = new Vector3(0, skillIndex * -85 - 45, 0);
		newItem.transform.localScale = new Vector3(1,1,1);	
	

		CHeroData hd = CDataBase.hero[heroIndex];
		CSkillData sd = CDataBase.GetSkillDataByID( hd.skillId[skillIndex] );

		// gameui setting
		CGameHeroSkill script = newItem.GetComponent<CGameHeroSkill>();
		if ( script )
		{
			if ( sd.isActive == 0 )
			{
				script.SetSkillType(SkillType.ST_PASSIVE);

			}
			else
			{
				script.SetSkillType(SkillType.ST_ACTIVE);

			}

			// iconIndex selects from the sprites loaded from UI/skill_icon in Start.
			script.SetSkillData(heroIndex, skillIndex, skillIconSpr[sd.iconIndex]);
		}


		skillListItem.Add(script);
		
	}

	public void SetHeroColor(Color _color)
	{
		nameBg.color = _color;
		nameTxt.color = _color;
	}
	
	public void SetActiveHeroInfo(Sprite _spr, string _name, string _heroInfo)
	{
		icon.sprite2D = _spr;
		nameTxt.text = _name;
		icon.gameObject.GetComponent<CToolTip>().SetTooltip(_name, _heroInfo);
		
	}

	public void ToggleSkillList()
	{
		mark.SetActive( !mark.activeInHierarchy );
	}

	public void OnSelectHeroBtn()
	{
		CCommon.curSelectedHeroIndex = heroIndex;
		CGameMode.instance.ChangeHero();

		Debug.Log("On SelectHeroBtn");
		//update Available Skill List
		CGameUI.instance.UpdateHeroHeadIcon();

		CGameUI.instance.DeleteUseSkill();

			// Rebuilds the four skill bar items for the newly selected hero.
			for (int k = 0; k < 4; k++)
			{
				CGameUI.instance.AddUseSkillItem(k);
			}
	}

	public void OnUnlockHeroBtn()
	{
		// Rechecked here so a click cannot spend gems the player lacks.
		if ( CCommon.curGem >= CDataBase.hero[heroIndex].gem)
		{
			// Level 1 is set and the hero's own Setting fills its hero stats before the save, so
			// the unlocked hero shows and spawns with them.
			CCommon.hero[heroIndex].unitData.level = 1;
			CCommon.hero[heroIndex].Setting();

			
			CCommon.curGem = CCommon.curGem - CDataBase.hero[heroIndex].gem;

			CCommon.Save();
			Debug.Log("On SelectHeroBtn");

			// log
			GameDataLog.instance.Push("Hero Unlock" ,CDataBase.hero[heroIndex].gem);

			// Achievement
			CGameCenter.UnlockAchievement("hirehero");


		}
	}

	public void OnReviveBtn()
	{
		// The popup needs the hero index set before its revive handler runs.
		CGamePopManager.instance.SetHeroIndex(heroIndex);
		CGamePopManager.instance.OnReviveBtn();
	}
}
