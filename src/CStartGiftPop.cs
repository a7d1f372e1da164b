/*
 * Shows a first-run gift popup. On Start it adds 10 gems when CCommon.isFree is set and 60
 * otherwise, then clears isFirstRun and saves, so the title screen won't spawn it again. The OK
 * button or Escape plays the window tween in reverse and removes the popup 0.1 s later.
 */
using UnityEngine;

public class CStartGiftPop : MonoBehaviour {

    public GameObject bg;
    public TweenPosition popWnd;
    public UILabel txt;
    public UILabel gemQntyTxt;
    public UILabel okBtnTxt;

	// Use this for initialization
    void Start()
    {
        if (CCommon.isFree == true)
        {
            CCommon.curGem += 10;
            SetGemQntyTxt(10);
        }
        else
        {
            CCommon.curGem += 60;
            SetGemQntyTxt(60);
        }

        CCommon.isFirstRun = false;
        CCommon.Save();

        // Localizing
        txt.text = CDataBase.GetText("uikingsreward");
        okBtnTxt.text = CDataBase.GetText("uibtnok");
	}
	
	// Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnOkBtn();
        }
	}

    void ClosePop()
    {
        // Destroy takes effect at the end of the frame, so the next line still runs.
        Destroy(gameObject);
        bg.SetActive(false);
    }

    void SetGemQntyTxt(int gemQnty)
    {
        gemQntyTxt.text = "X " + gemQnty;
    }

    public void OnOkBtn()
    {
        popWnd.PlayReverse();
        Invoke("ClosePop", 0.1f);
    }
}
