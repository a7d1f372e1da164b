using System;
using UnityEngine;

public class CInfinityTowerLobbyUI : MonoBehaviour
{
    //Current Gold Text Label
    public UILabel goldText;
    //Current Gem Text Label
    public UILabel gemText;

    //All Time Ranking Play Table
    public GameObject gridAll;
    //Weekly Ranking Play Table
    public GameObject gridWeek;

    //Rank Label
    public UILabel myRankTxt;
    //Wave Label
    public UILabel myWaveTxt;
    //Score Label
    public UILabel myScoreTxt;

    //All Time Ranking Data
    private CRankingItem[] allRankItem = new CRankingItem[25];
    //Weekly Ranking Data
    private CRankingItem[] weekRankItem = new CRankingItem[25];

    //All Time Ranking Data Object
    private GameObject[] allRankObj = new GameObject[25];
    //Weekly Ranking Data Object
    private GameObject[] weekRankObj = new GameObject[25];

    //Is Score Request Pending?
    private bool getScoreFlag;

    //Time Span Value
    private enumGameCenterLeaderboardTimeSpan lbTimeSpan = enumGameCenterLeaderboardTimeSpan.week;
    //Time Span of the Pending Request
    private enumGameCenterLeaderboardTimeSpan requestTimeSpan;

    //All Time Rank Button UI
    public UILabel[] alltimeBtnTxt = new UILabel[2];
    //Weekly Rank Button UI
    public UILabel[] weeklyBtnTxt = new UILabel[2];

    //Shop Pop Object Prefab
    public GameObject shopPopPrefab;
    //Shop Pop Object
    private GameObject shopPop;

    //Leaderboard Title UI
    public UILabel leaderbordTitleTxt;
    //My Record Title UI
    public UILabel myRecordTitleTxt;
    //Rank UI
    public UILabel rankCategoryTxt;
    //Score UI
    public UILabel scoreCategoryTxt;
    //Game Start Button UI
    public UILabel gameStartBtnTxt;

    // Use this for initialization
    void Start()
    {
        // Both grids must hold children named rankingItem_1 to rankingItem_25; a missing child
        // makes FindChild return null and this line throws. Every row starts hidden so only rows
        // with scores show.
        for (int i = 0; i < allRankObj.Length; i++)
        {
            allRankObj[i] = gridAll.transform.FindChild("rankingItem_" + (i + 1)).gameObject;
            weekRankObj[i] = gridWeek.transform.FindChild("rankingItem_" + (i + 1)).gameObject;
            allRankObj[i].SetActive(false);
            weekRankObj[i].SetActive(false);
        }

        // Asks for the week board first, since lbTimeSpan starts as week.
        GetScores();

        // The shop popup is made once and kept hidden; the shop button only shows it again, so it
        // is never created twice.
        shopPop = GameObject.Instantiate(shopPopPrefab) as GameObject;
        shopPop.transform.parent = gameObject.transform;
        shopPop.transform.localPosition = Vector3.zero;
        shopPop.transform.localScale = new Vector3(1, 1, 1);
        shopPop.SetActive(false);

        Debug.Log("Dungeon Lobby Start");

        SetLanguage();
        // Gold and gems are read from CCommon every 0.1 seconds, so changes made in the shop show
        // without an event.
        InvokeRepeating("UpdateUI", 0.1f, 0.1f);
    }

    //Try to Get Play Scores
    void GetScores()
    {
        // While one request is waiting, a second call does nothing, so the handler is never added
        // twice. A tab press during a wait only changes lbTimeSpan; the reply fills the table it
        // was asked for, and then the new tab is asked for.
        if (getScoreFlag)
        {
            return;
        }

        // The handler removes itself when the reply comes, so each request gets exactly one
        // update.
        CGameCenter.UpdateScoresDisaplay += UpdateScoresDisaplay;

        CGameCenter.GetScores(25, lbTimeSpan, enumGameCenterLeaderboardCollectionType.global);
        requestTimeSpan = lbTimeSpan;

        getScoreFlag = true;
    }

    //Update Display UI
    void UpdateScoresDisaplay()
    {
        // Unsubscribe and clear the flag first so the next tab press can start a new request.
        CGameCenter.UpdateScoresDisaplay -= UpdateScoresDisaplay;
        getScoreFlag = false;

        // Rows 1 to 25 line up with the 25 scores asked for in GetScores; a missing score hides
        // its row in the table that was asked for.
        for (int i = 0; i < 25; i++)
        {
            var gcScore = CGameCenter.GetScore(i + 1);
            if (gcScore == null)
            {
                if (requestTimeSpan == enumGameCenterLeaderboardTimeSpan.allTime)
                {
                    allRankObj[i].SetActive(false);
                }
                else
                {
                    weekRankObj[i].SetActive(false);
                }

                continue;
            }

            string pName = CGameCenter.GetPlayerNameByID(gcScore.playerId);

            if (requestTimeSpan == enumGameCenterLeaderboardTimeSpan.allTime)
            {
                allRankObj[i].SetActive(true);
                allRankItem[i] = gridAll.transform.FindChild("rankingItem_" + (i + 1)).GetComponent<CRankingItem>();
                // The rank shown is the list position (i + 1), not a rank field from the score.
                allRankItem[i].UpdateRankItem(i + 1, pName, gcScore.score);
            }
            else
            {
                weekRankObj[i].SetActive(true);
                weekRankItem[i] = gridWeek.transform.FindChild("rankingItem_" + (i + 1)).GetComponent<CRankingItem>();
                weekRankItem[i].UpdateRankItem(i + 1, pName, gcScore.score);
            }
        }

        var myScore = CGameCenter.GetMyScore();
        // The same score value fills both wave and score; the wave label gets it cast to int,
        // which drops any fraction.
        if (myScore != null)
            SetMyRank(myScore.rank, (int)myScore.score, myScore.score);

        if (requestTimeSpan != lbTimeSpan) GetScores();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is the Android back key; it is handled only on Android and in the Windows
            // editor.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
            {
                // When the shop is open, back closes the shop instead of leaving the lobby. This
                // relies on the clone keeping Unity's default "ShopPop(Clone)" name under this
                // object.
                if (CCommon.isActiveShopPop)
                {
                    transform.FindChild("ShopPop(Clone)").GetComponent<CShopPop>().OnCloseBtn();
                }
                else
                {
                    OnBackBtn();
                }
            }
        }
    }

    //Refresh Gold & Gem Current Value
    void UpdateUI()
    {
        goldText.text = CCommon.NumberToString(CCommon.curGold);
        // Gems are shown with thousands separators, e.g. 12345 becomes "12,345"; gold goes through
        // CCommon.NumberToString instead.
        gemText.text = CCommon.curGem.ToString("#,##0");
    }

    //Set My Rank , Wave , Score UI
    void SetMyRank(int _rank, int _wave, decimal _score)
    {
        myRankTxt.text = _rank.ToString();
        myWaveTxt.text = _wave.ToString();
        myScoreTxt.text = _score.ToString("#,##0");
    }

    //Set Difficulty and Change to Game Mode
    void GoGameMode()
    {
        // Endless mode always starts on easy, whatever difficulty was picked before.
        CCommon.difficulty = enumDifficulty.easy;

        GameObject manager = GameObject.Find("ModeControl");
        if (manager != null)
        {
            manager.SendMessage("Set", "GameMode");
        }
    }

    //Set UI Language
    public void SetLanguage()
    {
        for(int i = 0; i < 2; i++)
        {
            alltimeBtnTxt[i].text = CDataBase.GetText("uiinfinitylobbyalltime");
            weeklyBtnTxt[i].text = CDataBase.GetText("uiinfinitylobbyweek");
        }

        leaderbordTitleTxt.text = CDataBase.GetText("uiinfinitylobbyleaderboard");
        myRecordTitleTxt.text = CDataBase.GetText("uiinfinitylobbymyrecord");
        rankCategoryTxt.text = CDataBase.GetText("uiinfinitylobbyrank");
        scoreCategoryTxt.text = CDataBase.GetText("uiinfinitylobbyscore");
        gameStartBtnTxt.text = CDataBase.GetText("uiinfinitylobbygamestart");
    }


    //All Time Rank (Button Event)
    public void OnAllTimeRankTabBtn()
    {
        lbTimeSpan = enumGameCenterLeaderboardTimeSpan.allTime;
        GetScores();

        Debug.Log("On All Time Btn");
    }

    //Weekly Rank (Button Event)
    public void OnWeeklyRankTabBtn()
    {
        lbTimeSpan = enumGameCenterLeaderboardTimeSpan.week;
        GetScores();

        Debug.Log("On Weekly Btn");
    }

    //Back To Minimap (Button Event)
    public void OnBackBtn()
    {
        GameObject manager = GameObject.Find("ModeControl");
        if (manager != null)
        {
            manager.SendMessage("Set", "MinimapMode");
        }
    }

    //Game Start (Button Event)
    public void OnGameStartBtn()
    {
        CUiManager.instance.SetLoadingUI();
        // The 2 second delay lets the loading screen show before the mode switch.
        Invoke("GoGameMode", 2.0f);
    }

    //Rank Button Event
    public void OnRankBtn()
    {
        Debug.Log("On Rank Btn");
        // If the player is not signed in, Init is called before the board or achievements are
        // shown.
        if (!CGameCenter.IsOnline()) CGameCenter.Init();
        CGameCenter.ShowLeaderboard();
    }

    //Achieve Button Event
    public void OnAchieveBtn()
    {
        Debug.Log("On Achieve Btn");
        if (!CGameCenter.IsOnline()) CGameCenter.Init();
        CGameCenter.ShowAchievement();
    }

    //Shop PopUp Button Event
    public void OnShopPopBtn()
    {
        Debug.Log("On Shop Pop Btn");
        shopPop.SetActive(true);
        shopPop.GetComponent<CShopPop>().SetActivePop();
        // This flag is what Escape in Update checks to close the shop first.
        CCommon.isActiveShopPop = true;
    }
}
