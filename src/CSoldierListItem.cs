/*
 * Drives one row of a unit shop list. SetSoldierListItem binds the row to a unit index and fills
 * its name, icon, tooltip and stat labels. UpdateSoldierListItem writes the current level, stats
 * and price, and enables the buy or level-up button according to what the player can pay. The
 * button handlers spend gems or gold through DoUpgrade and then save and call CCommon.Calc. They
 * offer 10x and 100x buttons for five seconds when gold covers ten or a hundred times the price,
 * and Update hides those buttons when the timer runs out.
 */
using UnityEngine;

public class CSoldierListItem : MonoBehaviour
{
    public UI2DSprite icon;
    public UILabel nameTxt;
    public UILabel lvTxt;
    public UILabel limitTxt;

    public UILabel apearSpeedTxt;
    public UISlider apearSpeed;

    public UILabel dmgTxt;
    public UILabel lifeTxt;
    public UILabel MovSpdTxt;

    public UILabel upPriceTxt;
    public UIButton upBtn;

    int unitIndex;

    /// <summary>
    /// Holds the level from the last UpdateSoldierListItem call. DoUpgrade raises
    /// CCommon.unit[unitIndex].level but not this copy.
    /// </summary>
    decimal level;


    /// <summary>
    /// Seconds left before the 10x and 100x buttons hide; zero or less means no countdown is
    /// running.
    /// </summary>
    float upgrade100Time;
    public GameObject upgrade10Btn;
    public GameObject upgrade100Btn;

    void Start()
    {
        SetVisibleUpgrade10Btn( false);
        SetVisibleUpgrade100Btn( false);

        SetBtnTxt( upBtn.gameObject);
        SetBtnTxt( upgrade10Btn);
        SetBtnTxt( upgrade100Btn);
    }

    public void SetLimitTxt(int _curUnit, int _maxUnit)
    {
        // Example: 3 and 5 give "( 3 / 5 )".
        limitTxt.text = "( " + _curUnit + " / "+ _maxUnit + " )";
    }

    void OnDisable()
    {
        SetVisibleUpgrade10Btn(false);
        SetVisibleUpgrade100Btn(false);
    }

	void Update() 
    {
        if (upgrade100Time > 0.0f)
        {
            upgrade100Time -= Time.deltaTime;

            if (upgrade100Time <= 0.0f)
            {
                // 10, 100 Button Hide
                SetVisibleUpgrade10Btn(false);
                SetVisibleUpgrade100Btn(false);
            }
        }
	}

    void SetBtnTxt( GameObject _obj)
    {
        // A unit at level 0 shows the buy caption on the button, and any higher level shows the
        // level-up caption.
        if (CCommon.unit[unitIndex].level == 0)
            _obj.transform.FindChild("Label").GetComponent<UILabel>().text = CDataBase.GetText("uibuy");
        else   
            _obj.transform.FindChild("Label").GetComponent<UILabel>().text = CDataBase.GetText("uilevelup");
    }

    public void UpdateApearSpdGauge(float _value)
    {
        apearSpeed.value = _value;
    }

    public void SetSoldierListItem(int playerUnitIndex, Sprite spr)
    {
        unitIndex = playerUnitIndex;
        SetNameTxt(CDataBase.GetText(CDataBase.unit[unitIndex].nameTextID));
        SetIcon(spr);

        icon.gameObject.GetComponent<CToolTip>().SetTooltip(
            CDataBase.GetText(CDataBase.unit[unitIndex].nameTextID),
            CDataBase.GetText(CDataBase.unit[unitIndex].descTextID));

        // These three indices label and icon the first stat slot as healing, and every other index
        // shows power.
        if (unitIndex == 4 || unitIndex == 9 || unitIndex == 14)
        {
            transform.FindChild("stat/statBg_1/Label").GetComponent<UILabel>().text = CDataBase.GetText("uiheal");
            transform.FindChild("stat/statBg_1/Sprite").GetComponent<UISprite>().spriteName = "icon_heal";
        }
        else
        {
            transform.FindChild("stat/statBg_1/Label").GetComponent<UILabel>().text = CDataBase.GetText("uipower");
            transform.FindChild("stat/statBg_1/Sprite").GetComponent<UISprite>().spriteName = "icon_DMG";
        }
         transform.FindChild("stat/statBg_2/Label").GetComponent<UILabel>().text = CDataBase.GetText("uihp");
         transform.FindChild("stat/statBg_3/Label").GetComponent<UILabel>().text = CDataBase.GetText("uispeed");
    }

    public void UpdateSoldierListItem(decimal _lv, float _delay, decimal _dmg, decimal _life, float _move, decimal _price)
    {
        SetLvTxt(_lv);
        SetApearSpeedTxt(_delay);
        SetDmgValueTxt(_dmg);
        SetLifeValueTxt(_life);
        SetMovSpdValueTxt(_move);
        SetPriceTxt(_price);

        level = _lv;

        // Units from index 10 up cost gems for their first purchase. Everything else, including
        // later levels of those units, is paid in gold.
        if (unitIndex >= 10 && level <= 0)
        {
            upBtn.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "gem";
            if (_price > (decimal)CCommon.curGem)
                SetUpBtnStat(false);
            else
                SetUpBtnStat(true);
        }
        else
        {
            upBtn.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "coin";
            if (_price > CCommon.curGold)
                SetUpBtnStat(false);
            else
            {
                SetUpBtnStat(true);
                // Set to true when gold covers the price, and never cleared here.
                CCommon.availableFlag[1] = true;
            }
        }

        // Before the first purchase, the passed damage and life are replaced by the unit's base
        // power and hp from CDataBase.
        if (level <= 0)
        {
            SetDmgValueTxt(CDataBase.unit[unitIndex].power);
            SetLifeValueTxt(CDataBase.unit[unitIndex].hp);
        }
    }

    public void SetUpBtnStat(bool flag)
    {
        upBtn.isEnabled = flag;
        if (flag == true)
            upPriceTxt.color = Color.white;
        else
            upPriceTxt.color = Color.red;
    }

    void SetIcon(Sprite spr)
    {
        icon.sprite2D = spr;
    }
    void SetNameTxt(string _name)
    {
        nameTxt.text = _name;
    }
    void SetLvTxt(decimal _lv)
    {
        // Floors the level, so 3.7 shows "LV. 3".
        lvTxt.text = "LV. " + System.Math.Floor(_lv).ToString();
    }

    void SetApearSpeedTxt(float _delay)
    {
        // Shows one decimal place after the localized prefix, so 2.34 shows as 2.3.
        apearSpeedTxt.text = CDataBase.GetText("uiapeartime") + _delay.ToString("N1");
    }

    void SetDmgValueTxt(decimal _dmg)
    {
        // Uses thousands separators and no decimals, so 12345.6 shows "12,346".
        dmgTxt.text = _dmg.ToString("#,##0");
    }
    void SetLifeValueTxt(decimal _life)
    {
        lifeTxt.text = _life.ToString("#,##0");
    }
    void SetMovSpdValueTxt(float _mov)
    {
        // Shows two decimals, so 1.5 shows "1.50".
        MovSpdTxt.text = _mov.ToString("F2");
    }

    void SetPriceTxt(decimal _price)
    {
        upPriceTxt.text = CCommon.NumberToString(_price);
    }


    void SetVisibleUpgrade10Btn( bool flag)
    {
        upgrade10Btn.SetActive(flag);
    }

    void SetVisibleUpgrade100Btn( bool flag)
    {
        upgrade100Btn.SetActive(flag);
    }

    void DoUpgrade()
    {
        // Uses the cached level field and CCommon.unit[unitIndex].price, not the price last passed
        // to UpdateSoldierListItem. The gold test is an else-if of the outer test, so a gem-priced
        // unit the player can't afford is not bought with gold. An unaffordable purchase of either
        // kind changes nothing.
        if (unitIndex >= 10 && level <= 0)
        {
            if ((decimal)CCommon.curGem >= CCommon.unit[unitIndex].price)
            {
                // The gem price is truncated to int before it is subtracted, and only gem
                // purchases are logged.
                CCommon.curGem -= (int)CCommon.unit[unitIndex].price;
                CCommon.unit[unitIndex].level++;

                GameDataLog.instance.Push("Buy Unit", (int)CCommon.unit[unitIndex].price);
            }
        }
        else if (CCommon.curGold >= CCommon.unit[unitIndex].price)
        {
            CCommon.curGold -= CCommon.unit[unitIndex].price;

            CCommon.unit[unitIndex].level++;
        }
    }

    void Check100_10Btn()
    {
        // Example: price 50 and gold 600 show the 10x button (600 ≥ 500) and hide the 100x one
        // (600 < 5000). Showing either button restarts the five-second timer.
        if (CCommon.curGold >= CCommon.unit[unitIndex].price * 10)
        {
            upgrade100Time = 5.0f;
            SetVisibleUpgrade10Btn(true);
        }
        else
        {
            SetVisibleUpgrade10Btn(false);
        }

        if (CCommon.curGold >= CCommon.unit[unitIndex].price * 100)
        {
            upgrade100Time = 5.0f;
            SetVisibleUpgrade100Btn(true);
        }
        else
        {
            SetVisibleUpgrade100Btn(false);
        }
    }

    public void OnLvUpBtn()
    {
        Debug.Log("On LvUp Btn");
        CGameCenter.UnlockAchievement("levelup_unit");
        // The purchase is saved, then CCommon.Calc runs, and the checks below read the updated
        // level and gold.
        DoUpgrade();
        CCommon.Save();

        CCommon.Calc();

        //----- Check ------------------
        Check100_10Btn();
        SetBtnTxt(upBtn.gameObject);
        SetBtnTxt(upgrade10Btn);
        SetBtnTxt(upgrade100Btn);
        //----------------------------
        
    }

    public void OnUpgrade10Btn()
    {
        Debug.Log("on upgrade 10 btn");
        CGameCenter.UnlockAchievement("levelup_unit");
        // Calc runs after every step, so each DoUpgrade reads CCommon as Calc left it. Steps the
        // player can't afford are skipped but the loop still runs ten times, and Save happens once
        // at the end.
        for (int a = 0; a < 10; a++)
        {
            DoUpgrade();
			CCommon.Calc();
        }
		CCommon.Save();
        
        //----- Check ------------------
        Check100_10Btn();
        SetBtnTxt(upBtn.gameObject);
        SetBtnTxt(upgrade10Btn);
        SetBtnTxt(upgrade100Btn);
        //----------------------------
    }

    public void OnUpgrade100Btn()
    {
        Debug.Log("on upgrade 100 btn");
        CGameCenter.UnlockAchievement("levelup_unit");
        // Follows the same pattern as the 10x handler, over a hundred steps.
        for (int a = 0; a < 100; a++)
        {
            DoUpgrade();
			CCommon.Calc();
        }
		CCommon.Save();

        //----- Check ------------------
        Check100_10Btn();
        SetBtnTxt(upBtn.gameObject);
        SetBtnTxt(upgrade10Btn);
        SetBtnTxt(upgrade100Btn);
        //----------------------------
    }
}
