/*
 * Drives one hero skill button. SetSkill binds it to a skill slot and icon. Every 0.1 s, UpdateUI
 * enables the button only while a current hero exists and refreshes the cooldown and active-time
 * gauges from that hero's timers. A press uses the skill and saves when it isn't cooling down, and
 * otherwise calls the skill cooldown reset handler on CGamePopManager.
 */
using UnityEngine;

public class CUseSkillBtn : MonoBehaviour {

    UI2DSprite skillIcon;
    public UIButton btn;
    public GameObject coolTimeGauge;
    public GameObject activeTimeGauge;

    bool isActiveTime;
    bool isCoolTime;

    int skillIndex;

	void Start () 
    {
        InvokeRepeating("UpdateUI", 0.1f, 0.1f);
	}

    void UpdateUI()
    {
		if (CCommon.curHeroGameObject != null)
        {
            btn.isEnabled = true;
        }
        else
        {
            btn.isEnabled = false;
        }

        SetCoolTimeGauge();
        SetActiveTimeGauge();
    }

    public void SetSkill(int index, Sprite _icon)
    {
        skillIndex = index;
        skillIcon = transform.FindChild("Button/icon").GetComponent<UI2DSprite>();
        skillIcon.sprite2D = _icon;
    }

    void SetCoolTimeGauge()
    {
		CPlayerHero hero = CCommon.GetCurHero();

        float cool = 0.0f;
        int skillID = CDataBase.hero[CCommon.curHeroIdx].skillId[skillIndex];
        CSkillData skillData = CDataBase.GetSkillDataByID(skillID);

        // Gives the fraction of cooldown remaining: 3 s left of a 12 s cooldown gives 0.25, so the
        // gauge reads 0.75.
        cool = CCommon.GetLeftTimeFromTick(hero.skillCoolTime[skillIndex]) / skillData.coolTime;
        coolTimeGauge.GetComponent<UISlider>().value = 1.0f - cool;
        if (cool <= 0.0f)
        {
            isCoolTime = false;
            cool = 0f;
            coolTimeGauge.GetComponent<UISlider>().value = 1.0f;
        }
        else
        {
            isCoolTime = true;
        }
    }

    void SetActiveTimeGauge()
    {
		CPlayerHero hero = CCommon.GetCurHero();

        float active;
        // Gives the fraction of active time remaining, so 2 of 8 gives a gauge of 0.25.
        active = hero.skillActiveTime[skillIndex] / hero.skillActiveTimeMax[skillIndex];
        if (active <= 0f)
        {
            isActiveTime = false;
            active = 0f;
        }
        else
        {
            isActiveTime = true;
        }
        activeTimeGauge.GetComponent<UISlider>().value = active;
    }

    public void OnUseSkillBtn()
    {
		if (isCoolTime == false && CCommon.curHeroGameObject != null)
        {
            // The flags are set at once so a second press before the next UpdateUI doesn't use the
            // skill again.
            isActiveTime = true;
            isCoolTime = true;            
			CCommon.UseSkill(skillIndex);
			CCommon.Save();
        }
        else
        {
            CGamePopManager.instance.OnResetSkillCoolPopOkBtn();
        }
    }

}
