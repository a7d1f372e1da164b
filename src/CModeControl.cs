/*
 * Handles startup and switching for the game's top-level modes, each a named GameObject in
 * modeObject. Start loads the database and save, resolves the language, hides every mode and
 * activates the first one marked isDefault. One second later it connects billing and Game Center.
 * Other code changes mode by sending Set or Reload to the "ModeControl" object; Set sends Close to
 * the old mode and Init to the new one.
 */
using UnityEngine;

/// <summary>
/// Serializable so the array can be filled in the Inspector. The name field is the key that Set
/// matches exactly.
/// </summary>
[System.Serializable]
public class CModeData
{
	public string name;
	public GameObject gameObject;
	public bool isDefault;
}

public class CModeControl : MonoBehaviour {

	public CModeData[] modeObject;
	CModeData currentMode = null;

	void Start () {
		CDataBase.Init();
		CCommon.SetDefault();
		CCommon.Load();
		//Language Setting
		CCommon.language = (enumLanguage)PlayerPrefs.GetInt("language", (int)enumLanguage.none);
		// With no saved choice, the system language picks one, falling back to English. The result
		// is saved, so later launches take it from PlayerPrefs.
		if(CCommon.language == enumLanguage.none)
		{
			switch(Application.systemLanguage) 
			{
				case SystemLanguage.French:
					CCommon.language = enumLanguage.french;
				break;
				case SystemLanguage.German:
					CCommon.language = enumLanguage.german;
				break;
				case SystemLanguage.Korean:
					CCommon.language = enumLanguage.korean;
				break;
				case SystemLanguage.Russian:
					CCommon.language = enumLanguage.russian;
				break;
				case SystemLanguage.Portuguese:
					CCommon.language = enumLanguage.brazilian;
				break;
				case SystemLanguage.Spanish:
					CCommon.language = enumLanguage.spanish;
				break;
				case SystemLanguage.Indonesian:
					CCommon.language = enumLanguage.Indonesian;
				break;
				case SystemLanguage.Thai:
					CCommon.language = enumLanguage.Thai;
				break;
				default:
					CCommon.language = enumLanguage.english;
				break;
			}
			
			PlayerPrefs.SetInt("language", (int)CCommon.language);
			PlayerPrefs.Save();
		}

		Debug.Log("Language "+CCommon.language);

		if(Application.platform == RuntimePlatform.Android)
		{
			SA_Singleton<ImmersiveMode>.Instance.EnableImmersiveMode();
		}

		foreach(CModeData md in modeObject)
		{
			md.gameObject.SetActive(false);
		}
		
		foreach(CModeData md in modeObject)
		{
			if(md.isDefault)
			{
				Set(md.name);
				break;
			}
		}

		Application.targetFrameRate = 30;
		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;

		Invoke("InitDelay", 1f);
	}

	private void OnBillingConnectFinishedAction (UM_BillingConnectionResult result) {
		// The handler removes itself, so it handles only one connection result. Prices are stored
		// in product order starting at index 0.
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
		
		if(result.isSuccess) {
			Debug.Log("Connected");
			int cnt = 0;
			// If connection to the store returns no errors, we iterate though all of the avaliable products
			foreach(UM_InAppProduct tpl in SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts) {
				CCommon.iapInfoPrice[cnt++] = tpl.LocalizedPrice;
			}

		} else {
			Debug.Log("Failed to connect");
		}
	}

	private void InitDelay()
	{
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
		SA_Singleton<UM_InAppPurchaseManager>.Instance.Init();
		CGameCenter.Init();
	}
	
	public string GetCurrentMode()
	{
		return currentMode.name;
	}
	
	public void Reload()
	{
		CModeObject cmo = (CModeObject)currentMode.gameObject.GetComponent(typeof(CModeObject));
		if(cmo)
		{
			cmo.Close();
			cmo.Init();
		}
		else
		{
			Debug.Log("CModeObject is null");
		}
	}
	
	public void Set(string modeName)
	{
		if(currentMode != null)
		{
			// Asking for the mode already active does nothing, so Init is not sent again; Reload
			// restarts a mode instead.
			if(currentMode.name.CompareTo(modeName) == 0)
			{
				return;
			}
			
			currentMode.gameObject.SendMessage("Close");
			currentMode.gameObject.SetActive(false);
		}
		
		for(int i = 0 ; i < modeObject.Length ; i++)
		{
			if(modeObject[i].name.CompareTo(modeName) == 0)
			{
				currentMode = modeObject[i];
				
				// The new mode is activated before Init is sent to it.
				currentMode.gameObject.SetActive(true);
				currentMode.gameObject.SendMessage("Init");
				return;
			}
		}
		
		Debug.Log("Can not found mode name : "+modeName);
	}
	
	public void Pause(bool pauseStatus)
	{
		if(currentMode != null)
			currentMode.gameObject.SendMessage("Pause", pauseStatus);
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(currentMode == null)
			return;
		// Only going into pause is forwarded to the current mode; resuming is ignored.
		if(pauseStatus == false)
			return;
		Pause(pauseStatus);
	}
}
