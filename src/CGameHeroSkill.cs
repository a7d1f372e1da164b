/*
 * Shows one skill row of a hero. SetSkillData binds it to a hero slot and skill record, the owning
 * hero entry calls UpdateSkillData to fill level, price and tooltip, and while enabled UpdateUI
 * polls every 0.1 seconds to enable the upgrade button. Upgrading spends gold, raises the level,
 * rebuilds the skill bar, then recalculates and saves shared state.
 */
using UnityEngine;

public class CGameHeroSkill : MonoBehaviour
{


	public UISprite bg;
	public UI2DSprite icon;
	public UILabel nameTxt;
	public UILabel lvTxt;

	public UIButton upgradeBtn;
	public UILabel upgradePriceTxt;

	int heroIndex;
	int skillIndex;

	CPlayerHero hero;
	CSkillData sd;


	void Start()
	{
		// text
		upgradeBtn.transform.FindChild("Label").GetComponent<UILabel>().text = CDataBase.GetText("uiupgrade");

	}

	void OnEnable()
	{
		InvokeRepeating("UpdateUI", 0.1f, 0.1f);
	}
	
	void OnDisable()
	{
		CancelInvoke();
	}

	void UpdateUI()
	{
		// The button is enabled only when gold covers the price, the skill is below max level, and
		// the hero is unlocked.
		if ( CCommon.curGold < hero.skillPrice[skillIndex] ||
		     hero.skillLevel[skillIndex] >= sd.maxLevel)
		{
			upgradeBtn.isEnabled = false;
		}
		else
		{
			if ( hero.unitData.level == 0)
				upgradeBtn.isEnabled = false;
			else
				upgradeBtn.isEnabled = true;
		}
	}

	public void SetBgColor( Color _color )
	{
		bg.color = _color;
		Debug.Log("color : " + _color);
	}

	public void SetSkillType(SkillType _type)
	{
		if ( _type == SkillType.ST_PASSIVE)
		{
			// Green for passive skills, blue for active ones.
			bg.color = new Color(65/255f,91/255f,24/255f);
  		}

		if ( _type == SkillType.ST_ACTIVE) 
		{
			bg.color = new Color(24/255f,66/255f,91/255f);
		}


		
	}

	public void SetSkillData(int _heroIndex, int _skillIndex, Sprite _spr)
	{

		skillIndex = _skillIndex;
		heroIndex = _heroIndex;

		hero = CCommon.hero[_heroIndex];

		sd = CDataBase.GetSkillDataByID(CDataBase.hero[heroIndex].skillId[skillIndex]);

		string name = CDataBase.GetText(sd.nameTextID);

		icon.sprite2D = _spr;
		nameTxt.text = name;
	}

	public void UpdateSkillData( decimal _lv, decimal _price)
	{

		// level 
		if ( _lv <= 0 )
		{
			lvTxt.text = CDataBase.GetText("uilock");
		}
		else
		{
			lvTxt.text = "LV. " +System.Math.Floor ( _lv );
		}

		// price
		upgradePriceTxt.text = CCommon.NumberToString(System.Math.Floor ( _price ));

		//이름  skillinfo
		string name = CDataBase.GetText(sd.nameTextID);
		string info = CDataBase.GetText(sd.descTextID);
		// Placeholders scale with level, e.g. level 3 with activeTime 10 and increment 2 gives 14;
		// at level 0 the value is one increment below the base.
		info = info.Replace("[ActiveTime]", Mathf.FloorToInt((float)(sd.activeTime + (_lv-1) * sd.activeTimeInc) ).ToString());
		info = info.Replace("[value]", Mathf.FloorToInt((float)(sd.value + (_lv-1) * sd.valueInc) ).ToString());
	

		
		icon.gameObject.GetComponent<CToolTip>().SetTooltip(name, info);
	}


	public void OnUpgradeBtn()
	{
		Debug.Log("On Skill Up");

		if (CCommon.curGold >= hero.skillPrice[skillIndex] &&
		    hero.skillLevel[skillIndex] < sd.maxLevel)
		{
			// Achievement
			CGameCenter.UnlockAchievement("learnskill");
			CCommon.curGold = CCommon.curGold - hero.skillPrice[skillIndex];
			hero.skillLevel[skillIndex]++;

			CGameUI.instance.DeleteUseSkill();
			
			for (int k = 0; k < 4; k++)
			{
				CGameUI.instance.AddUseSkillItem(k);
			}
			// Derived values are recalculated before saving so the save holds the new skill
			// level's effects.
			CCommon.Calc();
			CCommon.Save();
		}

	}
}
