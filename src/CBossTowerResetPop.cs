/*
 * Popup that sells an early end to a boss tower cooldown for gems. SetPrice fills it from the list
 * row's remaining time. OnOkBtn pays, zeroes CCommon.coolTime for that tower and saves. Both OK
 * and cancel close it through a reverse tween and a delayed Destroy, and the top banner mode is
 * set while the popup exists.
 */
using UnityEngine;

public class CBossTowerResetPop : MonoBehaviour {

	public TweenPosition wnd;

	public UILabel txt;
	public UILabel timeTxt;
	public UILabel gemTxt;
	public UILabel okBtnTxt;
	public UILabel cancelBtnTxt;

	private bool isPopActive;
	private int price;
	private int towerIdx;

	void Start()
	{
		CADManager.mode = enumBannerMode.top;
	}
	void OnDestroy()
	{
		CADManager.mode = enumBannerMode.none;
	}
	void Update()
	{
		// The back key cancels only on Android or in the Windows editor, and only while the popup
		// is open.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if((Application.platform == RuntimePlatform.Android) ||
			   (Application.platform == RuntimePlatform.WindowsEditor))
			{
				if(isPopActive == true)
				{
					OnCancelBtn();
				}
			}
		}
	}

	public void SetPrice(int _towerIdx, float _time)
	{
		isPopActive = true;
		wnd.enabled = true;

		towerIdx = _towerIdx;

		int hour = (int)_time / (60*60);
		int min = (int)(_time%(60*60))/60;
		int sec = (int)(_time%(60*60))%60;
		
		string hr = hour.ToString("00");
		string mi = min.ToString("00");
		string se = sec.ToString("00");
		
		timeTxt.text = CDataBase.GetText("uipoptowerresetleftime")+hr.PadLeft(2,'0')+":"+mi.PadLeft(2,'0')+":"+se.PadLeft(2,'0');

		// The cost is one gem per started ten minutes. For example, 3725 seconds gives 3725/600 =
		// 6 after truncation, plus 1, for 7 gems; anything under ten minutes costs 1.
		price = (int)(_time / (10*60))+1;

		if(CCommon.curGem < price)
			gemTxt.color = Color.red;
		else
			gemTxt.color = Color.white;

		txt.text = CDataBase.GetText("uipoptowerresettitle");
		gemTxt.text = CCommon.NumberToString(price);

		cancelBtnTxt.text = CDataBase.GetText("uibtncancel");
		okBtnTxt.text = CDataBase.GetText("uibtnok");
	}
	void ClosePop()
	{
		isPopActive = false;
		Debug.Log("destroy");
		Destroy(gameObject);
	}

	public void OnCancelBtn()
	{
		Debug.Log("OnCancelBtn");
		
		isPopActive = false;
		wnd.enabled = true;
		wnd.PlayReverse();
		
		// Destroy waits 0.4 seconds so the reverse tween can play. isPopActive is cleared first,
		// so OK does nothing in the meantime.
		Invoke("ClosePop", 0.4f);
	}

	public void OnOkBtn()
	{
		Debug.Log("OnOkBtn");

		// A second tap while the popup closes takes nothing.
		if(isPopActive == false)
			return;

		if(CCommon.curGem < price)
			return;

		CCommon.curGem -= price;
		// Zeroing the tick lets the list row's Update switch to ready on its next frame.
		CCommon.coolTime[0,towerIdx] = 0;
		CCommon.Save();

		GameDataLog.instance.Push("Reset Boss Tower", price);
		OnCancelBtn();
	}
}
