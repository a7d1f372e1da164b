/*
 * Drives six in-game popups (seal, revive, skill-cooldown reset, ad reward, automatic ad reward
 * and go-to-map). Each one opens by activating its object, setting an isActive flag and playing
 * its tween forward. Cancelling clears the flag, plays the tween in reverse and hides the object
 * 0.4 seconds later through Invoke. The paid popups read and deduct CCommon gold or gems, apply
 * the effect and call CCommon.Save. Prices kept in fields are checked against the player's
 * currency every 0.1 seconds to enable or disable the OK buttons, and the back key closes
 * whichever popup is open by a fixed priority.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class CGamePopManager : MonoBehaviour
{
    /*  Singleton... Instance 변수.. */
    static CGamePopManager _instance = null;
    /// <summary>
    /// Lazy lookup: returns the cached component, otherwise searches the scene for the GameUI clone
    /// at that exact hierarchy path and caches its CGamePopManager; if the object is absent it
    /// returns null and the next access searches again.
    /// </summary>
    public static CGamePopManager instance {
        get
        {
            // 만일 _instance 멤버가 이미 초기화가 되어 있다면 바로 리턴
            if (_instance != null)
            {
                return _instance;
            }

            // 초기화 되어 있지 않은 경우라면 현재 씬에서 찾아본다.
            // (싱글톤 패턴이 주는 단점이 이 부분이다... Find 함수는 씬 전체를 모두 탐색하기 때문에, 성능이 그렇게 좋지 않다고 한다. -ㅅ-ㄷ)
            GameObject tempGameObject = GameObject.Find("UI Root/Camera/GameUI(Clone)");
            // Unity's bool conversion is false for both a missing and a destroyed GameObject, so a
            // destroyed UI also falls through to null.
            if (tempGameObject)
            {
                _instance = tempGameObject.GetComponent<CGamePopManager>();
                return _instance;
            }

            // 이리로 넘어 왔다면 무지 난감한 상황이다... 씬에 초기화한 적이 없다면 현재 인스턴스를 참조할 수 없다!!
            return null;
        }
        // Assignments are discarded, so _instance is only ever filled by the getter's scene
        // search.
        set { }
    }

    //  ------. Seal Pop --------
    public GameObject sealPop;
    public TweenPosition sealPopWnd;
    public UILabel sealInfoTxt;
    public UILabel sealPriceTxt;
    public UILabel sealPopTitle;
    public UIButton sealPopOkBtn;
    public UILabel  sealPopOkBtnTxt;
    public UILabel sealPopCancelBtnTxt;
    /// <summary>
    /// Gold cost of the seal, kept as decimal to match CCommon.curGold; it stays 0 until OnSealBtn
    /// computes it.
    /// </summary>
    decimal sealPrice = 0;
    bool isActiveSealPop = false;


    //  ------. Revive Pop --------
    public GameObject revivePop;
    public TweenPosition revivePopWnd;
    public UILabel revivePriceTxt;
    public UILabel revivelPopTitle;
    public UIButton revivePopOkBtn;
    public UILabel revivePopOkBtnTxt;
    public UILabel revivePopCancelBtnTxt;
    int revivePrice = 0;
    /// <summary>
    /// -1 means no hero chosen; OnReviveBtn replaces it with the current hero and the value then
    /// stays until SetHeroIndex changes it.
    /// </summary>
    int heroIndex = -1;
    bool isActiveRevivePop = false;

    //  ------. Reset Skill Cool Pop --------
    public GameObject resetSkillCoolPop;
    public TweenPosition resetSkillCoolPopWnd;
    public UILabel resetSkillCoolPriceTxt;
    public UILabel resetSkillCoolPopTitle;
    public UIButton resetSkillCoolPopOkBtn;
    public UILabel resetSkillCoolPopOkBtnTxt;
    public UILabel resetSkillCoolPopCancelBtnTxt;
    int resetSkillCoolPrice = 0;
    bool isActiveResetSkillCoolPop = false;

    //  ------. ViewAD Pop ------------
    public GameObject viewADPop;
    public TweenPosition viewADPopWnd;
    public UISprite viewADRewardIcon;
    public UILabel viewADRewardTxt;
    public UILabel viewADReward;
    public UILabel viewADPopTitle;
    public UIButton viewADPopOkBtn;
    public UILabel viewADPopOkBtnTxt;
    public UILabel viewADPopCancelBtnTxt;
    decimal viewADRewardQnty = 0;
    bool isActiveViewADPop = false;
    ViewADReward viewADRewardType = ViewADReward.VAR_GEM;
    /// <summary>
    /// Captured in SetViewADReward from CCommon.showAdTime; when true the reward is granted without
    /// showing a video.
    /// </summary>
    bool noAd = false;

    //  ------. Auto Reward AD  ------------
    public GameObject getRewardADPop;
    public TweenPosition getRewardADPopWnd;
    public UISprite getRewardADRewardIcon;
    public UILabel getRewardADRewardTxt;
    public UILabel getRewardADReward;
    public UILabel getRewardADPopTitle;
    public UIButton getRewardADPopOkBtn;
    public UILabel getRewardADPopOkBtnTxt;
    decimal getRewardADRewardQnty = 0;
    bool isActiveGetRewardADPop = false;
    ViewADReward getRewardADRewardType = ViewADReward.VAR_GEM;

    //  ------. Menu Pop ------------
    public GameObject goMapPop;
    public TweenScale goMapPopWnd;
    public UILabel goMapPopTitle;
    public UILabel goMapPopOkBtnTxt;
    public UILabel goMapPopCancelBtnTxt;
    bool isActiveMenuPop = false;

    // Use this for initialization
    void Start () {

        //---------
        sealPop.SetActive(false);        sealPopWnd.enabled = false;
        revivePop.SetActive(false);      revivePopWnd.enabled = false;
        resetSkillCoolPop.SetActive(false);
        resetSkillCoolPopWnd.enabled = false;
        viewADPop.SetActive(false);      viewADPopWnd.enabled = false;
        getRewardADPop.SetActive(false); getRewardADPopWnd.enabled = false;
        goMapPop.SetActive(false);       goMapPopWnd.enabled = false;
        SetLaguage();
        // Starts the affordability check after 0.1 seconds and repeats it every 0.1 seconds; the
        // method is named by string, so renaming UpdatePopUI breaks this without a compile error.
        InvokeRepeating("UpdatePopUI", 0.1f, 0.1f);
    }

    /// <summary>
    /// Fills the localized labels once at Start; the ad popup title set here is overwritten on each
    /// open depending on noAd.
    /// </summary>
    void SetLaguage()
    {
        sealPopTitle.text = CDataBase.GetText("uipopseal");
        sealPopOkBtnTxt.text = CDataBase.GetText("uibtnok");
        sealPopCancelBtnTxt.text = CDataBase.GetText("uibtncancel");
        //---------------------------------
        revivelPopTitle.text = CDataBase.GetText("uipoprevive");
        revivePopOkBtnTxt.text = CDataBase.GetText("uibtnok");
        revivePopCancelBtnTxt.text = CDataBase.GetText("uibtncancel");
        //------------------------------
        resetSkillCoolPopTitle.text = CDataBase.GetText("uipopresetskillcool");
        resetSkillCoolPopOkBtnTxt.text = CDataBase.GetText("uibtnok");
        resetSkillCoolPopCancelBtnTxt.text = CDataBase.GetText("uibtncancel");
        //---------------------------------
        goMapPopTitle.text = CDataBase.GetText("uipopgomap");
        goMapPopOkBtnTxt.text = CDataBase.GetText("uibtnok");
        goMapPopCancelBtnTxt.text = CDataBase.GetText("uibtncancel");
        //-----------------------------
        viewADPopTitle.text = CDataBase.GetText("viewadtitle");
        viewADPopOkBtnTxt.text = CDataBase.GetText("uibtnok");
        viewADPopCancelBtnTxt.text = CDataBase.GetText("uibtncancel");
        viewADRewardTxt.text = CDataBase.GetText("uireward");
        // -----
        getRewardADPopTitle.text = CDataBase.GetText("getrewardadtitle");
        getRewardADPopOkBtnTxt.text = CDataBase.GetText("uibtnok");
        getRewardADRewardTxt.text = CDataBase.GetText("uireward");
    }

    // Update is called once per frame
    void Update () {
        // Escape is what Unity reports for the Android back button.
        if (Input.GetKeyUp(KeyCode.Escape))  //if Android Back Button..
        {
            // Handled only on Android or in the Windows editor, so the key does nothing on other
            // platforms.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
            {
                // Priority order: boss tower list, result screen, then this class's popups; with
                // nothing open, the back key opens the go-to-map popup, and a second press closes
                // it.
                if (CCommon.isActiveBossTowerPop)
                {
                    // FindChild only looks at direct children by name, so these popups must be
                    // instantiated under this object with their default clone names.
                    transform.FindChild("BossTowerListPop(Clone)").GetComponent<CBossTowerListPop>().OnCloseBtn();
                }
                else if (CCommon.isActiveResultUI)
                {
                    transform.FindChild("resultUI(Clone)").GetComponent<CResultUI>().OnOkBtn();
                }
                else if (isActiveMenuPop)  OnPopCancelGoMapBtn();
                else if (isActiveRevivePop) OnPopCancelReviveBtn();
                else if (isActiveSealPop) OnPopCancelSealBtn();
                else if (isActiveResetSkillCoolPop) OnPopCancelResetSkillCoolBtn();
                else if (isActiveViewADPop) OnPopCancelViewADBtn();
                else if (isActiveGetRewardADPop) OnPopCancelGetRewardADBtn();
                else OnGoMapBtn();
            }
        }
    }

    void UpdatePopUI()
    {//seal 

        // Runs even while popups are hidden; because prices start at 0, the OK buttons stay
        // enabled until a price is set.
        if (CCommon.curGold >= sealPrice)
        {
            sealPopOkBtn.isEnabled = true; sealPriceTxt.color = Color.white;
        }
        else
        {
            sealPopOkBtn.isEnabled = false;
            sealPriceTxt.color = Color.red;
        }
        //revive

        if (CCommon.curGem >= revivePrice)
        {
            revivePopOkBtn.isEnabled = true; revivePriceTxt.color = Color.white;
        }
        else
        {
            revivePopOkBtn.isEnabled = false;
            revivePriceTxt.color = Color.red;
        }

        // ResetSkillCool
        if (CCommon.curGem >= resetSkillCoolPrice)
        {
            resetSkillCoolPopOkBtn.isEnabled = true; resetSkillCoolPriceTxt.color = Color.white;
        }
        else
        {
            resetSkillCoolPopOkBtn.isEnabled = false;
            resetSkillCoolPriceTxt.color = Color.red;
        }
    }

    //------ Popup Seal ---
    void SetSealPrice(decimal _price)
    {
        sealPrice = _price;
    }
    void ClosePopSeal()
    {
        sealPop.SetActive(false);
    }
    public void OnSealBtn()
    {
        Debug.Log("On Seal Btn");
        isActiveSealPop = true;

        // Difficulty multiplier: 1 on easy, 3 on normal, 6 on hard.
        decimal tempDifcultyPrice = 1.0m; //easy
        if (CCommon.difficulty == enumDifficulty.normal)  tempDifcultyPrice = 3.0m; 
        if (CCommon.difficulty == enumDifficulty.hard)  tempDifcultyPrice = 6.0m; 

        // The price comes from the coin drop at the monster level of the floor 20 above the
        // current sealed floor. For example, if that drop is 10 on normal, the price is 10 × 2000
        // × 3 = 60,000 gold.
        SetSealPrice(CGameMode.instance.GetCoinDropByLevel(CGameMode.instance.GetMonsterLevelByFloor(CCommon.sealedFloor[(int)CCommon.difficulty, CCommon.curTowerIdx]+20))* 2000 * tempDifcultyPrice);

        // Shows the range being sealed, e.g. a sealed floor of 40 reads "40 > 60".
        sealInfoTxt.text = CCommon.sealedFloor[(int)CCommon.difficulty, CCommon.curTowerIdx].ToString() + " > " + (CCommon.sealedFloor[(int)CCommon.difficulty, CCommon.curTowerIdx] + 20).ToString();
        
        sealPriceTxt.text = CCommon.NumberToString(sealPrice);
        sealPop.SetActive(true);
        sealPopWnd.enabled = true;
        sealPopWnd.PlayForward();

    }

    public void OnPopCancelSealBtn()
    {
        Debug.Log("On Cancel Seal");
        isActiveSealPop = false;
        sealPopWnd.enabled = true;
        sealPopWnd.PlayReverse();
        // The delay gives the reverse tween time to play before the object is hidden; ClosePopSeal
        // is called by name, so it must keep this name.
        Invoke("ClosePopSeal", 0.4f);
    }
    public void OnPopSeslBtn()
    {
        Debug.Log("On confirm Seal Btn");
        // Rechecks gold at confirm time, since the balance can change after the popup opened.
        if (CCommon.curGold >= sealPrice)
        {
            CGameCenter.UnlockAchievement("seal");
            // Gold is deducted and the popup closed before CGameMode.Seal runs, and Save then
            // persists both the new balance and the seal.
            CCommon.curGold -= sealPrice;
            OnPopCancelSealBtn();
            CGameMode.instance.Seal();
            CCommon.Save();
        }
    }

    //------ Popup Revive ---
  
    void SetRevivePrice(int _price)
    {
        revivePrice = _price;
    }

    void ClosePopRevive()
    {
        revivePop.SetActive(false);
    }

    public void SetHeroIndex(int _index)
    {
        heroIndex = _index;
    }

    public void OnReviveBtn()
    {
        Debug.Log("On Revive Btn");
        isActiveRevivePop = true;

        if (heroIndex == -1) heroIndex = CCommon.curHeroIdx;
        // The cost is driven by how long the chosen hero's cooldown still has to run.
        float leftTime = CCommon.GetLeftTimeFromTick(CCommon.hero[heroIndex].coolTime);

        // Gem price is one per full 600 units of remaining time plus one. For example, 1500 gives
        // 1500 / 600 = 2 after truncation, plus 1 = 3 gems, and anything under 600 costs 1.
        int tempPrice = (int)(leftTime / 600) + 1;
        SetRevivePrice(tempPrice);

        revivePriceTxt.text = revivePrice.ToString("#,##0");

        // Colours the price immediately, so it is correct before the next UpdatePopUI tick.
        if (CCommon.curGem < tempPrice)
        {// 재화 부족..
            revivePriceTxt.color = Color.red;
        }
        else
        {
            revivePriceTxt.color = Color.white;
        }
        revivePop.SetActive(true);
        revivePopWnd.enabled = true;
        revivePopWnd.PlayForward();
    }

    public void OnPopCancelReviveBtn()
    {
        Debug.Log("On Cancel Revive");
        isActiveRevivePop = false;
        revivePopWnd.enabled = true;
        revivePopWnd.PlayReverse();
        Invoke("ClosePopRevive", 0.4f);
    }

    public void OnPopReviveBtn()
    {
        Debug.Log("On confirm Revive Btn");

        // Uses the heroIndex captured when the popup opened, not the current hero at confirm time.
        if (CCommon.curGem >= revivePrice)
        {
            GameDataLog.instance.Push("Revive Hero", revivePrice);
            CCommon.curGem -= revivePrice;
            OnPopCancelReviveBtn();
            // Clearing coolTime is what revives the hero; Save persists the reset together with
            // the gem deduction.
            CCommon.hero[heroIndex].coolTime = 0;
            CCommon.Save();
        }
    }

    //------ Popup ResetSkillCool ---


    void SetResetSkillCoolPrice(int _price)
    {
        resetSkillCoolPrice = _price;
    }

    void ClosePopResetSkillCool()
    {
        resetSkillCoolPop.SetActive(false);
    }


    /// <summary>
    /// Despite the name, this opens the reset popup at a fixed price of 5 gems.
    /// </summary>
    public void OnResetSkillCoolPopOkBtn()
    {
        Debug.Log("On Revive Btn");
        isActiveResetSkillCoolPop = true;

        int tempPrice = 5;
        SetResetSkillCoolPrice(tempPrice);

        resetSkillCoolPriceTxt.text = resetSkillCoolPrice.ToString("#,##0");

        if (CCommon.curGem < tempPrice)
        {// 재화 부족..
            resetSkillCoolPriceTxt.color = Color.red;
        }
        else
        {
            resetSkillCoolPriceTxt.color = Color.white;
        }
        resetSkillCoolPop.SetActive(true);
        resetSkillCoolPopWnd.enabled = true;
        resetSkillCoolPopWnd.PlayForward();
    }

    public void OnPopCancelResetSkillCoolBtn()
    {
        Debug.Log("On Cancel ResetSkillCool");
        isActiveResetSkillCoolPop = false;
        resetSkillCoolPopWnd.enabled = true;
        resetSkillCoolPopWnd.PlayReverse();
        Invoke("ClosePopResetSkillCool", 0.4f);
    }

    public void OnPopResetSkillCoolBtn()
    {
        Debug.Log("On confirm ResetSkillCool Btn");

        // Gems are checked again, since the balance may have dropped since opening.
        if (CCommon.curGem >= resetSkillCoolPrice)
        {
            GameDataLog.instance.Push("Reset Skill CoolTime", resetSkillCoolPrice);
            CCommon.curGem -= resetSkillCoolPrice;
            OnPopCancelResetSkillCoolBtn();
            for (int jobIdx = 0; jobIdx < 8; jobIdx++)
            {
                for (int skillIdx = 0; skillIdx < 5; skillIdx++)
                {
                    // Zeroes skill cooldown slots 0 to 4 of the current hero only, regardless of
                    // which hero the popup was opened for.
                    CCommon.hero[CCommon.curHeroIdx].skillCoolTime[skillIdx] = 0;


                }
            }

            CCommon.Save();
        }
    }

    //------ Popup View AD ---

    public void SetViewADReward(ViewADReward _type, decimal _qnty)
    {
        // Must be called before OnViewADPopBtn: the reward type, quantity and noAd state are all
        // read from these fields when the popup opens.
        viewADRewardType = _type;
        viewADRewardQnty = _qnty;
        // Any positive showAdTime puts the popup in no-ad mode; HandleShowResult sets it to 1800
        // after a finished video.
        if (CCommon.showAdTime > 0)
        {
            noAd = true;
        }
        else
        {
            noAd = false;
        }
    }

    void ClosePopViewAd()
    {
        viewADPop.SetActive(false);
    }

    public void OnViewADPopBtn()
    {
        Debug.Log("On Fairy : View AD  >> Todo  보상 타입과 가격 지정");
        isActiveViewADPop = true;

        // In no-ad mode the title changes, and confirming grants the reward directly.
        if (noAd) viewADPopTitle.text = CDataBase.GetText("noadrewardtitle");
        else viewADPopTitle.text = CDataBase.GetText("viewadtitle");


        if (viewADRewardType == ViewADReward.VAR_GOLD)
        {
            viewADRewardIcon.spriteName = "shopIcon_buyGold";
            // Gold is scaled by cleared floors and by quantity / 10. For example, 9 cleared
            // floors, goldBuyValue 100 and quantity 5 give (900 + 100) × 0.5 = 500 gold.
            decimal tempGold = (CCommon.GetCleardFloor()* CCommon.goldBuyValue + CCommon.goldBuyValue) * (viewADRewardQnty /10);// 1~10;
            // The computed gold replaces the stored quantity, so GetReward adds exactly what is
            // shown; reopening without a new SetViewADReward call scales the stored amount again.
            viewADRewardQnty = tempGold;
            viewADReward.text = CCommon.NumberToString(tempGold);
        }

        if (viewADRewardType == ViewADReward.VAR_GEM)
        {
            viewADRewardIcon.spriteName = "shopIcon_iap1";
            viewADReward.text = viewADRewardQnty.ToString();
        }
        if (viewADRewardType == ViewADReward.VAR_EXP)
        {
            viewADRewardIcon.spriteName = "shopIcon_expBooster";
            // The label shows twice the quantity in minutes, while GetReward adds a fixed 120 to
            // the boost time whatever the quantity is.
            viewADReward.text = (viewADRewardQnty*2).ToString()+" "+ CDataBase.GetText("timeminute");
        }
        if (viewADRewardType == ViewADReward.VAR_SPEED)
        {
            viewADRewardIcon.spriteName = "shopIcon_timeBooster";
            viewADReward.text = (viewADRewardQnty*2).ToString()+" "+ CDataBase.GetText("timeminute");
        }
        viewADPop.SetActive(true);
        viewADPopWnd.enabled = true;
        viewADPopWnd.PlayForward();
    }

    public void OnPopCancelViewADBtn()
    {
        Debug.Log("On Cancel ViewAD Btn");
        isActiveViewADPop = false;
        viewADPopWnd.enabled = true;
        viewADPopWnd.PlayReverse();
        Invoke("ClosePopViewAd", 0.4f);
    }

    public void OnPopVewADBtn()
    {
        Debug.Log("On confirm ViewAD Btn");
        Debug.Log("To Do :  동영상 광고 띄우고 보상을 지급한다. ");
        // Closes the popup before the video so the reverse tween and hide run regardless of the
        // outcome.
        OnPopCancelViewADBtn();
        if (!noAd)
        {
            // If the rewarded placement is not ready, nothing is shown and nothing is granted.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
        }
        else
        {
            // No-ad mode grants at once, without a video or callback.
            GetReward();
        }
    }

    /// <summary>
    /// Applies the reward last configured by SetViewADReward (and possibly rescaled by
    /// OnViewADPopBtn), then saves.
    /// </summary>
    void GetReward()
    {
        switch (viewADRewardType)
        {
            case ViewADReward.VAR_GOLD:
                CCommon.curGold += viewADRewardQnty;
                break;
            case ViewADReward.VAR_GEM:
                // The decimal quantity is cast to int, so any fraction is truncated.
                CCommon.curGem += (int)viewADRewardQnty;
                break;
            case ViewADReward.VAR_EXP:
                CCommon.boostExpTime += 120;
                break;
            case ViewADReward.VAR_SPEED:
                CCommon.boostSpeedTime += 120;
                break;
        }
        CCommon.Save();
    }

    /// <summary>
    /// Callback from Unity Ads once the video ends; only a finished view grants the reward.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GetReward();
                // Setting 1800 makes the next SetViewADReward call switch into no-ad mode while
                // showAdTime stays above zero.
                CCommon.showAdTime = 1800;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }


    //------ Popup Get Reward ---------------------

    public void SetAutoADReward(ViewADReward _type, decimal _qnty)
    {
        getRewardADRewardType = _type;
        getRewardADRewardQnty = _qnty;
    }

    void ClosePopGetRewardAd()
    {
        getRewardADPop.SetActive(false);
    }


    /// <summary>
    /// Unlike the ad popup, this grants the reward as soon as the popup opens; the OK button only
    /// closes it.
    /// </summary>
    public void OnGetRewardADPopBtn()
    {
        Debug.Log("보상 받기 : 보상 타입과 가격 지정");
        isActiveGetRewardADPop = true;

        if (getRewardADRewardType == ViewADReward.VAR_GOLD)
        {
            getRewardADRewardIcon.spriteName = "shopIcon_buyGold";
            // Same gold formula as the ad popup: (cleared floors × goldBuyValue + goldBuyValue) ×
            // quantity / 10.
            decimal tempGold = (CCommon.GetCleardFloor() * CCommon.goldBuyValue + CCommon.goldBuyValue) * (getRewardADRewardQnty /10);// 1~10;
            getRewardADRewardQnty = tempGold;
            getRewardADReward.text = CCommon.NumberToString(tempGold);
        }

        if (getRewardADRewardType == ViewADReward.VAR_GEM)
        {
            getRewardADRewardIcon.spriteName = "shopIcon_iap1";
            getRewardADReward.text = getRewardADRewardQnty.ToString();
        }
        if (getRewardADRewardType == ViewADReward.VAR_EXP)
        {
            getRewardADRewardIcon.spriteName = "shopIcon_expBooster";
            getRewardADReward.text = (getRewardADRewardQnty*2).ToString() + " " + CDataBase.GetText("timeminute");
        }
        if (getRewardADRewardType == ViewADReward.VAR_SPEED)
        {
            getRewardADRewardIcon.spriteName = "shopIcon_timeBooster";
            getRewardADReward.text = (getRewardADRewardQnty * 2).ToString() + " " + CDataBase.GetText("timeminute");
        }

        // 보상 지급 처리....
        switch (getRewardADRewardType)
        {
            case ViewADReward.VAR_GOLD:
                CCommon.curGold += getRewardADRewardQnty;
                break;
            case ViewADReward.VAR_GEM:
                CCommon.curGem += (int)getRewardADRewardQnty;
                break;
            case ViewADReward.VAR_EXP:
                CCommon.boostExpTime += 120;
                break;
            case ViewADReward.VAR_SPEED:
                CCommon.boostSpeedTime += 120;
                break;
        }
        CCommon.Save();
        getRewardADPop.SetActive(true);
        getRewardADPopWnd.enabled = true;
        getRewardADPopWnd.PlayForward();
        // Closes the popup by itself after 10 seconds; a timer left from an earlier popup that the
        // player closed is dropped first.
        CancelInvoke("OnPopCancelGetRewardADBtn");
        Invoke("OnPopCancelGetRewardADBtn", 10f);
    }

    /// <summary>
    /// Reached from the OK button, the back key or the 10-second timer; a second call while closing
    /// replays the reverse tween and schedules another hide.
    /// </summary>
    public void OnPopCancelGetRewardADBtn()
    {
        Debug.Log("On Cancel GetRewardAD Btn");
        isActiveGetRewardADPop = false;
        getRewardADPopWnd.enabled = true;
        getRewardADPopWnd.PlayReverse();
        Invoke("ClosePopGetRewardAd", 0.4f);
    }

    //------ Popup GoMap ---
    
    void ClosePopGoMap()
    {
        goMapPop.SetActive(false);
    }

    /// <summary>
    /// Opening the map menu switches the ad banner to the top position; cancelling sets it back to
    /// none.
    /// </summary>
    public void OnGoMapBtn()
    {
        Debug.Log("On GoMap Btn");
        isActiveMenuPop = true;
        goMapPop.SetActive(true);
        goMapPopWnd.enabled = true;
        goMapPopWnd.PlayForward();
        CADManager.mode = enumBannerMode.top;
    }

    public void OnPopCancelGoMapBtn()
    {
        Debug.Log("On Cancel GoMap");
        isActiveMenuPop = false;
        goMapPopWnd.enabled = true;
        goMapPopWnd.PlayReverse();
        Invoke("ClosePopGoMap", 0.4f);
        CADManager.mode = enumBannerMode.none;
    }

    public void OnPopGoMapBtn()
    {
        Debug.Log("On confirm GoMap Btn");
        // Closes the menu first, which also clears the banner mode, before handing off to the mode
        // controller.
        OnPopCancelGoMapBtn();
        GameObject tempGo = GameObject.Find("ModeControl");
        // SendMessage calls a method named Set on any component of ModeControl with the string
        // "MinimapMode"; if the object is absent, nothing happens.
        if (tempGo != null) tempGo.SendMessage("Set", "MinimapMode");
    }

}
