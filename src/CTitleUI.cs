/*
 * Runs the title screen. Start records the cloud layers' starting positions, fills the localized
 * texts and the language-specific logo, spawns the start gift popup on first run and hides the
 * quit popup. Update scrolls two back clouds left and two front clouds right with wrap-around. On
 * Android or in the Windows editor, Escape toggles the quit popup, and opening or closing it also
 * switches CADManager's banner mode.
 */
using UnityEngine;

public class CTitleUI : MonoBehaviour {

    public UISprite logo;
    public UILabel subTitle;
    public UILabel startBtnTxt;
    public UILabel quitPopTxt;
    public UILabel cancelTxt;
    public UILabel quitTxt;

    /// <summary>
    /// Start and Update index 0 and 1 of these four arrays, so backCloud and cloud each need two
    /// objects.
    /// </summary>
    public GameObject[] backCloud = new GameObject[2];
    public GameObject[] cloud = new GameObject[2];
    Vector2[] backCloudPos = new Vector2[2];
    Vector2[] cloudPos = new Vector2[2];
    float[] bcXPos = new float[2];
    float[] cXPos = new float[2];

    public GameObject startGiftPopPrefab;

    public GameObject quitPop;
    public TweenScale quitPopWnd;
    /// <summary>
    /// Tracks the quit popup for the Escape toggle. ClosePop clears it too, so closing by button
    /// keeps the toggle in step.
    /// </summary>
    bool isActiveQuitPop;
	void Start () {
        for (int a=0; a<2; a++)
        {
            backCloudPos[a] = backCloud[a].transform.localPosition;
            cloudPos[a] = cloud[a].transform.localPosition;

            bcXPos[a] = backCloudPos[a].x;
            cXPos[a] = cloudPos[a].x;
        }

        SetLanguage();
        ActiveStartGiftPop();

        // Quit Pop
        quitPop.SetActive(false);
        quitPopWnd.enabled = false;
	}

    void SetLogo()
    {
        if (CCommon.language == enumLanguage.korean)
        {
            logo.spriteName = "logo_ko";
        }
        else
        {
            logo.spriteName = "logo_en";
        }
    }

    void SetLanguage()
    {
        // Game Title
        subTitle.text = CDataBase.GetText("uigametitle");
        // Strtup
        startBtnTxt.text = CDataBase.GetText("uititlestart");
        // Quit Pop Up
        quitPopTxt.text = CDataBase.GetText("uipopquit");
        cancelTxt.text = CDataBase.GetText("uibtncancel");
        quitTxt.text = CDataBase.GetText("uibtnok");

        SetLogo();
    }

    void ActiveStartGiftPop()
    {
        if (CCommon.isFirstRun == false)
            return;
        GameObject giftPop = Instantiate(startGiftPopPrefab) as GameObject;
        GameObject target = GameObject.Find("UI Root/Camera");

        // The popup is parented under "UI Root/Camera" with zero local position and unit scale, so
        // it sits centred in that camera's UI.
        giftPop.transform.parent = target.transform;
        giftPop.transform.localPosition = Vector3.zero;
        giftPop.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

	// Update is called once per frame
	void Update () 
    {
        for (int a = 0; a < 2; a++)
        {
            // Back clouds drift left at 2 units per second and jump from past -1330 to 1330. Front
            // clouds drift right at 4 and jump from past 1280 to -1280. Each cloud keeps the y it
            // had at Start.
            if (bcXPos[a] < -1330.0f)
            {
                bcXPos[a] = 1330.0f;
            }
            else
            {
                bcXPos[a] -= Time.smoothDeltaTime * 2.0f;
            }

            if (cXPos[a] > 1280.0f)
            {
                cXPos[a] = -1280.0f;
            }
            else
            {
                cXPos[a] += Time.smoothDeltaTime * 4.0f;
            }

            backCloud[a].transform.localPosition = new Vector2(bcXPos[a], backCloudPos[a].y);
            cloud[a].transform.localPosition = new Vector2(cXPos[a], cloudPos[a].y);
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (isActiveQuitPop == false)
                {
                    isActiveQuitPop = true;
                    OpenQuitPop();
                }
                else
                {
                    isActiveQuitPop = false;
                    ClosePop();
                }
            }
        }
	}

    public void OnTouchScreen()
    {
        GameObject modeControl = GameObject.Find("ModeControl");
        // Does nothing if no object named "ModeControl" exists; otherwise it calls that object's
        // Set with "MinimapMode" through SendMessage.
        if( modeControl != null)
            modeControl.SendMessage("Set", "MinimapMode");
    }

    void CloseQuitPop()
    {
        quitPop.SetActive(false);
    }

    public void OpenQuitPop()
    {
        CADManager.mode = enumBannerMode.top;
        quitPop.SetActive(true);
        quitPopWnd.enabled = true;
        quitPopWnd.PlayForward();
    }

    public void ClosePop()
    {
        isActiveQuitPop = false;
        CADManager.mode = enumBannerMode.none;
        quitPopWnd.PlayReverse();
        // The 0.4 s delay lets the reverse scale tween play before the popup is deactivated.
        Invoke("CloseQuitPop", 0.4f);
    }

    public void QuitGame()
    {
        Debug.Log("Quit Game");

        Application.Quit();
        
    }
}
