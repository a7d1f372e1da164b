/*
 * Drives the map screen's menu. Start restores the sound and language settings, enables the tower
 * buttons and stars from CCommon.unlockLevel, hides the popups, and creates the shop and boss
 * tower lists once under this object. UpdateUI then runs every 0.1 s to refresh the gold and gem
 * labels and the login-dependent buttons. Each tower button stores CCommon.curTowerIdx before
 * opening the difficulty popup; the choice made there sets CCommon.difficulty and switches mode
 * through the ModeControl object. Popups open by playing a tween forward and close by reversing
 * it, then deactivating after a short Invoke delay, and their open flags (some held in CCommon)
 * let the Escape handler close the topmost one.
 */
using UnityEngine;

public class CMinimapUI : MonoBehaviour {

	//text.
	public UILabel goldText;
	public UILabel gemText;

	//sound
	public GameObject OnStateBtn;
	public GameObject OffStateBtn;

	//game center
	public GameObject LogInBtn;
	public GameObject LogOutBtn;
	
	private bool isLogIn;
	public UIButton rankingBtn;
	public UIButton achieveBtn;
	
	//shop
	public GameObject shopPopPrefab;
	private GameObject shopPop;

	//tower
	public GameObject[] towerBtn = new GameObject[7];
	/// <summary>
	/// Three star icons per regular tower, filled in Start from the children of towerBtn[0] to
	/// towerBtn[5].
	/// </summary>
	private GameObject[,] towerStar = new GameObject[6,3];
	private int stageNum = 0;

	//boss tower
	public GameObject bossTowerListPrefab;
	private GameObject bossTowerPop;

	//difficultyPop.
    public GameObject difficultyPop;
	public TweenScale difficultyPopWnd;
	private UILabel difficultyPopTitle;

	/// <summary>
	/// Easy, normal and hard in that order; OpenDifficultyPop enables entry i by comparing its
	/// index with the tower's unlock level.
	/// </summary>
	private UIButton[] difficultyPopBtn = new UIButton[3];

	/// <summary>
	/// Read by the Escape handler in Update to decide which popup to close first.
	/// </summary>
	private bool isActiveDifficultyPop = false;

	//optionPop
	public GameObject optionPop;
	public TweenScale optionPopWnd;

	private bool isActiveOptionPop = false;

	//language pop
	public GameObject lanBtn;
	public GameObject langPopPanel;
	public GameObject langBackBtnPanel;
	public GameObject langPopWnd;
	
	private bool isActiveLangPop = false;


	private void Start () {
		
		//sound
		if(CCommon.volume == 0){
			OnStateBtn.SetActive(true);
			OffStateBtn.SetActive(false);
		}
		else{
			OnStateBtn.SetActive(false);
			OffStateBtn.SetActive(true);
		}
		
		// The saved preference overrides the volume checked above. A missing key counts as 1, so a
		// first run starts with sound on, and any stored value other than 1 turns sound off.
		int sound = PlayerPrefs.GetInt("sound", 1);
		if(sound == 1){
			CCommon.volume = 1;
			OnStateBtn.SetActive(true);
			OffStateBtn.SetActive(false);
		}
		else{
			CCommon.volume = 0;
			OnStateBtn.SetActive(false);
			OffStateBtn.SetActive(true);
		}		
		
		AudioListener.volume = CCommon.volume;

		//unlock Level.
		for(int i = 0; i < CCommon.unlockLevel.Length; i++){
			// Stops once unlockLevel has more entries than there are buttons, so the extra levels
			// are ignored. A zero level disables the button and any other value enables it.
			if(towerBtn.Length <= i)
				break;

			if(CCommon.unlockLevel[i] == 0){
				towerBtn[i].GetComponent<UIButton>().isEnabled = false;
			}
			else{
				towerBtn[i].GetComponent<UIButton>().isEnabled = true;
			}
		}
		

		// Once tower 0 has a level above 1 (at least one star, per the star loop below), the
		// infinity tower at index 6 is unlocked in CCommon and its button enabled. Both
		// unlockLevel and towerBtn must hold at least seven entries for this.
		if(CCommon.unlockLevel[0] > 1){
			CCommon.unlockLevel[6] = 1;
			towerBtn[6].GetComponent<UIButton>().isEnabled = true;
		}

		//tower star.
		for(int i = 0; i < 6; i++){
			for(int j=0; j < 3; j++){
				towerStar[i,j] = towerBtn[i].transform.FindChild("nameTag/star/star_" + (j+1)).gameObject;
				towerStar[i,j].SetActive(false);

				// Star j+1 shows when the level reaches j+2, so level 1 means unlocked with no
				// stars. For example, level 3 shows stars 1 and 2 but not 3, since 3 >= 4 fails.
				// If a star child is missing, FindChild returns null and .gameObject throws.
				if(CCommon.unlockLevel[i] >= (j+2)){
					towerStar[i,j].SetActive(true);
				}
			}
		}

		//difficultyPop.
		difficultyPop.SetActive(false);
		// Kept disabled so the tween does not run until OpenDifficultyPop enables it and calls
		// PlayForward.
		difficultyPopWnd.enabled = false;
		difficultyPopTitle = difficultyPopWnd.transform.FindChild("TitleBg/Title").GetComponent<UILabel>();

		// These names must stay in easy, normal, hard order because the difficultyPopBtn indices
		// are compared with unlock levels.
		string[] difficultyBtnNames = {
			"Button_easy", 
			"Button_normal", 
			"Button_hard"
		};

		for(int i = 0; i < 3; i++){
			difficultyPopBtn[i] = difficultyPopWnd.transform.FindChild(difficultyBtnNames[i]).GetComponent<UIButton>();
		}

		//optionPop.
		optionPop.SetActive(false);
		optionPopWnd.enabled = false;

		//language pop
		InActiveLangPopPanel();

		TweenPosition tweenPos = langPopWnd.GetComponent<TweenPosition>();
		tweenPos.enabled = false;

		// A language with no branch here keeps the sprite set in the scene. These sprite names
		// must match the ones the language button handlers set below.
		if(CCommon.language == enumLanguage.brazilian){
			lanBtn.GetComponent<UIButton>().normalSprite = "flag_brazil";
		}
		if(CCommon.language == enumLanguage.english){
			lanBtn.GetComponent<UIButton>().normalSprite = "flag_usa";
		}
		if(CCommon.language == enumLanguage.french){
			lanBtn.GetComponent<UIButton>().normalSprite = "flag_france";
		}
		if(CCommon.language == enumLanguage.german){
			lanBtn.GetComponent<UIButton>().normalSprite = "flag_deutsch";
		}
		if(CCommon.language == enumLanguage.Indonesian){
			lanBtn.GetComponent<UIButton>().normalSprite = "flag_indonesian";
		}
		if(CCommon.language == enumLanguage.korean){
			lanBtn.GetComponent<UIButton>().normalSprite = "flag_korea";
		}
		if(CCommon.language == enumLanguage.russian){
			lanBtn.GetComponent<UIButton>().normalSprite = "flag_russia";
		}
		if(CCommon.language == enumLanguage.Thai){
			lanBtn.GetComponent<UIButton>().normalSprite = "flag_thai";
		}
		if(CCommon.language == enumLanguage.spanish){
			lanBtn.GetComponent<UIButton>().normalSprite = "flag_spain";
		}

		//shop
		shopPop = (GameObject)Instantiate(shopPopPrefab);
		shopPop.transform.parent     = gameObject.transform;
		shopPop.transform.localPosition = Vector3.zero;
		shopPop.transform.localScale = new Vector3(1, 1, 1);
		shopPop.SetActive(false);

		//boss tower list
		bossTowerPop = (GameObject)Instantiate(bossTowerListPrefab);
		bossTowerPop.transform.parent     = gameObject.transform;
		bossTowerPop.transform.localPosition = Vector3.zero;
		bossTowerPop.transform.localScale = new Vector3(1, 1, 1);
		bossTowerPop.SetActive(false);

		//game center
		if(CGameCenter.IsOnline()){
			ChangeLogIn(true);
			rankingBtn.gameObject.SetActive(true);
			achieveBtn.gameObject.SetActive(true);

			rankingBtn.isEnabled = true;
			achieveBtn.isEnabled = true;
		}
		else{
			ChangeLogIn(false);
			rankingBtn.isEnabled = false;
			achieveBtn.isEnabled = false;

			rankingBtn.gameObject.SetActive(false);
			achieveBtn.gameObject.SetActive(false);
		}
		
		// First call after 0.1 s, then every 0.1 s.
		InvokeRepeating("UpdateUI", 0.1f, 0.1f);
	}
	
	private void Update() {
		// Escape is the Android back key. Each press closes only the topmost popup, checked in the
		// order language, difficulty, option, boss tower, shop; with none open it returns to title
		// mode. The logging runs on every platform, but the handling only on Android and in the
		// Windows editor.
		if(Input.GetKeyUp(KeyCode.Escape)){
			Debug.Log("isActiveLangPop : " 							+ isActiveLangPop);
			Debug.Log("isActiveDifficultyPop : " 					+ isActiveDifficultyPop);
			Debug.Log("isActiveOptionPop : " 						+ isActiveOptionPop);
			Debug.Log("CCommon.isActiveBossTowerPop : " + CCommon.isActiveBossTowerPop);
			Debug.Log("CCommon.isActiveShopPop : " 		+ CCommon.isActiveShopPop);

			if(Application.platform == RuntimePlatform.Android ||
			   Application.platform == RuntimePlatform.WindowsEditor){

				if(isActiveLangPop){
					OnCloseLangPopBtn();
				}
				else if(isActiveDifficultyPop){
					OnDifficultyPopCancelBtn();
				}
				else if(isActiveOptionPop){
					OnOptionPopCancelBtn();
				}
				else if(CCommon.isActiveBossTowerPop){
					// The popup instance is found by its clone name, so renaming the prefab breaks
					// this lookup.
					transform.FindChild("BossTowerListPop(Clone)").GetComponent<CBossTowerListPop>().OnCloseBtn();
				}
				else if(CCommon.isActiveShopPop){
					transform.FindChild("ShopPop(Clone)").GetComponent<CShopPop>().OnCloseBtn();
				}
				else{
					OnBackBtn();
				}
			}		
		}
	}

	private void UpdateUI() {

		UpdateLanguage();

		//金.
		goldText.text = CCommon.NumberToString(CCommon.curGold);
		// The custom format groups thousands and shows no decimals; for example, 1234567 becomes
		// "1,234,567" under a culture that uses commas.
		gemText.text = CCommon.curGem.ToString("#,##0");


		// Polled so the login, ranking and achievement buttons follow connection changes, such as
		// a connect started by OnLogInBtn.
		if(CGameCenter.IsOnline()){
			ChangeLogIn(true);			
		}
		else{
			ChangeLogIn(false);
		}
	}

	private void InActiveLangPopPanel() {
		langPopPanel.SetActive(false);
		langBackBtnPanel.SetActive(false);
	}

	private void UpdateLanguage() {
		
	}

	private void ChangeLogIn(bool _flag) {
		isLogIn = _flag;

		// On iPhone every login-related button is hidden whatever _flag is. Elsewhere the login
		// button shows only while offline, and the ranking and achievement buttons only while
		// online. The logout button is hidden on every platform.
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			LogInBtn.SetActive(false);
			LogOutBtn.SetActive(false);

			rankingBtn.isEnabled 	= false;
			achieveBtn.isEnabled 	= false;
			
			rankingBtn.gameObject.SetActive(false);
			achieveBtn.gameObject.SetActive(false);
		}
		else{
			LogInBtn.SetActive(!_flag);
			LogOutBtn.SetActive(false);

			rankingBtn.gameObject.SetActive(_flag);
			achieveBtn.gameObject.SetActive(_flag);
			
			rankingBtn.isEnabled = _flag;
			achieveBtn.isEnabled = _flag;
		}
	}
	
	private void CloseDifficultyPop() {
		// The flag stays true until this delayed call runs, 0.4 s after the cancel handler.
		isActiveDifficultyPop = false;
		difficultyPop.SetActive(false);
	}
	
	
	private void OpenDifficultyPop() {
		isActiveDifficultyPop = true;

		// Moves the ad banner to the top while the popup is open; the cancel handler sets the mode
		// back to none.
		CADManager.mode = enumBannerMode.top;

		difficultyPop.SetActive(true);
		
		difficultyPopWnd.enabled = true;
		difficultyPopWnd.PlayForward();
		
		// CCommon.curTowerIdx must already be set by the caller, as each tower button handler does
		// before calling.
		difficultyPopTitle.text = CDataBase.GetText(CDataBase.tower[CCommon.curTowerIdx].name2TextCode);
		
		for(int i = 0; i < 3; i++){
			difficultyPopBtn[i].isEnabled = false;
			
			// Button i opens at level i+1. For example, level 2 enables easy and normal, while
			// hard stays disabled until level 3.
			if(CCommon.unlockLevel[CCommon.curTowerIdx] >= (i+1)){
				difficultyPopBtn[i].isEnabled = true;
			}
		}
	}
	
	private void CloseOptionPop() {
		optionPop.SetActive(false);
	}
	
	
	private void OpenOptionPop() {
		optionPop.SetActive(true);
		optionPopWnd.enabled = true;
		optionPopWnd.PlayForward();
	}
	
	/// <summary>
	/// Mode switches go through SendMessage("Set", name) on the object named ModeControl; if no
	/// such object exists, the call is skipped silently.
	/// </summary>
	private void GoGameMode() {
		GameObject modeControl = GameObject.Find("ModeControl");
		if(modeControl != null) {
			modeControl.SendMessage("Set", "GameMode");
		}
	}

	private void GoInfinityTowerMode() {
		GameObject modeControl = GameObject.Find("ModeControl");
		if(modeControl != null) {
			modeControl.SendMessage("Set", "InfinityTowerMode");
		}
	}
	
	//타이틀 모드로.
	public void OnBackBtn() {
		GameObject modeControl = GameObject.Find("ModeControl");
		if(modeControl != null) {
			modeControl.SendMessage("Set", "TitleMode");
		}
	}
	

	public void OnTower1Btn() {
		CCommon.curTowerIdx = 0;
		OpenDifficultyPop();
	}
	public void OnTower2Btn() {
		CCommon.curTowerIdx = 1;
		OpenDifficultyPop();
	}
	public void OnTower3Btn() {
		CCommon.curTowerIdx = 2;
		OpenDifficultyPop();
	}
	public void OnTower4Btn() {
		CCommon.curTowerIdx = 3;
		OpenDifficultyPop();
	}
	public void OnTower5Btn() {
		CCommon.curTowerIdx = 4;
		OpenDifficultyPop();
	}
	public void OnTower6Btn() {
		CCommon.curTowerIdx = 5;
		OpenDifficultyPop();
	}
	public void OnTowerInfinityBtn() {
		// Index 6 skips the difficulty popup and goes straight to infinity mode.
		CCommon.curTowerIdx = 6;

		GoInfinityTowerMode();
	}


//DifficultyPop
	public void OnDifficultyPopCancelBtn() {
		Debug.Log("On Cancel DifficultyPop");
		
		difficultyPopWnd.enabled = true;
		// Reverses the open tween. CloseDifficultyPop deactivates the popup after 0.4 s, while the
		// banner mode is reset right away.
		difficultyPopWnd.PlayReverse();
		
		Invoke("CloseDifficultyPop", 0.4f);

		CADManager.mode = enumBannerMode.none;
	}

	public void OnDifficultyPopEasyBtn() {
		Debug.Log("On Easy Mode Btn");
		// The three difficulty handlers differ only in this value. Each closes the popup, shows
		// the loading UI and switches to game mode 2 s later.
		CCommon.difficulty = enumDifficulty.easy;
		
		OnDifficultyPopCancelBtn();
		CUiManager.instance.SetLoadingUI();
		
		Invoke("GoGameMode", 2f);
	}
	
	public void OnDifficultyPopNormalBtn() {
		Debug.Log("On Normal Mode Btn");
		CCommon.difficulty = enumDifficulty.normal;
		
		OnDifficultyPopCancelBtn();
		CUiManager.instance.SetLoadingUI();
		
		Invoke("GoGameMode", 2f);
	}
	
	public void OnDifficultyPopHardBtn() {
		Debug.Log("On Hard Mode Btn");
		CCommon.difficulty = enumDifficulty.hard;
		
		OnDifficultyPopCancelBtn();
		CUiManager.instance.SetLoadingUI();
		
		Invoke("GoGameMode", 2f);
	}

	public void OnInfinityTowerBtn() {
		Debug.Log("On Infinity Tower Btn");
		
		GoInfinityTowerMode();
	}

//BossTower.
	public void OnBossTowerPopBtn() {
		Debug.Log("On BossTower Pop Btn");

		bossTowerPop.SetActive(true);
		bossTowerPop.GetComponent<CBossTowerListPop>().SetActivePop();

		// Update's Escape handling checks this CCommon flag; it is set here, not by the popup.
		CCommon.isActiveBossTowerPop = true;
	}
	
	//상점 팝업.
	public void OnShopPopBtn() {
		Debug.Log("On Shop Pop Btn");

		shopPop.SetActive(true);
		shopPop.GetComponent<CShopPop>().SetActivePop();

		CCommon.isActiveShopPop = true;
	}
	
	//사운드 변경.
	public void setSndChangeState() {
		
		// Toggles between 0 and 1 and applies the value to AudioListener. It then saves it under
		// the same "sound" key Start reads, so the choice survives restarts, and PlayerPrefs.Save
		// writes it out now.
		if(CCommon.volume == 0){
			CCommon.volume = 1;
			
			OnStateBtn.SetActive(true);
			OffStateBtn.SetActive(false);
		}
		else{
			CCommon.volume = 0;

			OnStateBtn.SetActive(false);
			OffStateBtn.SetActive(true);
		}
		
		AudioListener.volume = CCommon.volume;	
		
		//sound save.
		PlayerPrefs.SetInt("sound", CCommon.volume);
		PlayerPrefs.Save();
		
	}

	//log-out btn.
	public void OnLogOutBtn() {
		Debug.Log("On Log-Out Btn");

	}

	//log-in btn.
	public void OnLogInBtn() {
		Debug.Log("On Log-In Btn");

		// Only starts a connection. The buttons change when UpdateUI next sees
		// CGameCenter.IsOnline report true.
		SA_Singleton<UM_GameServiceManager>.Instance.Connect();
	}

	//랭킹 보드 출력.
	public void OnRankBtn() {
		Debug.Log("On Rank Btn");

		// When offline, initialises the service and then calls ShowLeaderboard in the same call,
		// with no wait in between.
		if(!CGameCenter.IsOnline()){
			//게임센터 세팅.
			CGameCenter.Init();
		}

		CGameCenter.ShowLeaderboard();
	}

	//업적 보드 출력
	public void OnAchieveBtn() {
		Debug.Log("On Achieve Btn");

		if(!CGameCenter.IsOnline()){
			//게임센터 세팅.
			CGameCenter.Init();
		}

		CGameCenter.ShowAchievement();
	}

	public void OnOptionBtn() {
		// The option flag is set here and cleared in the cancel handler, not in OpenOptionPop or
		// CloseOptionPop, unlike the difficulty popup.
		isActiveOptionPop = true;

		Debug.Log("On Option Btn");

		OpenOptionPop();
	}

	//OptionPopCancelBtn.	
	public void OnOptionPopCancelBtn() {
		isActiveOptionPop = false;

		Debug.Log("On Cancel OptionPop");
		
		optionPopWnd.enabled = true;
		optionPopWnd.PlayReverse();
		
		Invoke("CloseOptionPop", 0.4f);
	}
		
	//language
	public void SetLanguageState() {
		Debug.Log("On Language Btn");

		langPopPanel.SetActive(true);
		langBackBtnPanel.SetActive(true);

		TweenPosition tweenPos = langPopWnd.GetComponent<TweenPosition>();
		tweenPos.enabled = true;
		tweenPos.PlayForward();

		isActiveLangPop = true;
	}
	
	//Language Pop Close
	public void OnCloseLangPopBtn() {
		TweenPosition tweenPos = langPopWnd.GetComponent<TweenPosition>();
		// The back-button panel hides at once, while the main panel stays active for 0.3 s as the
		// reverse tween plays; then InActiveLangPopPanel hides both.
		tweenPos.PlayReverse();
		
		langBackBtnPanel.SetActive(false);
		Invoke("InActiveLangPopPanel", 0.3f);
		
		isActiveLangPop = false;
	}
	
	public void OnBrazilBtn() {
		Debug.Log("On Brazil Btn");
		
		CCommon.language = enumLanguage.brazilian;
		
		// The enum is stored as its integer value, so reordering or inserting enumLanguage members
		// changes what saved values mean. Every language handler follows the same steps: store and
		// save the choice, set the flag sprite Start also uses, call CMinimapLanguage.SetLanguage
		// on this object, then close the popup.
		PlayerPrefs.SetInt("language", (int)CCommon.language);
		PlayerPrefs.Save();
		
		lanBtn.GetComponent<UIButton>().normalSprite = "flag_brazil";
		
		gameObject.GetComponent<CMinimapLanguage>().SetLanguage();
		OnCloseLangPopBtn();
	}
	
	public void OnEnglishBtn() {
		Debug.Log("On English Btn");
		
		CCommon.language = enumLanguage.english;
		
		PlayerPrefs.SetInt("language", (int)CCommon.language);
		PlayerPrefs.Save();
		
		lanBtn.GetComponent<UIButton>().normalSprite = "flag_usa";
		
		gameObject.GetComponent<CMinimapLanguage>().SetLanguage();
		OnCloseLangPopBtn();
	}

	public void OnFranceBtn() {
		Debug.Log("On France Btn");
		
		CCommon.language = enumLanguage.french;
		
		PlayerPrefs.SetInt("language", (int)CCommon.language);
		PlayerPrefs.Save();
		
		lanBtn.GetComponent<UIButton>().normalSprite = "flag_france";
		
		gameObject.GetComponent<CMinimapLanguage>().SetLanguage();
		OnCloseLangPopBtn();
	}
	
	public void OnGermanBtn() {
		Debug.Log("On German Btn");
		
		CCommon.language = enumLanguage.german;
		
		PlayerPrefs.SetInt("language", (int)CCommon.language);
		PlayerPrefs.Save();
		
		lanBtn.GetComponent<UIButton>().normalSprite = "flag_deutsch";
		
		gameObject.GetComponent<CMinimapLanguage>().SetLanguage();
		OnCloseLangPopBtn();
	}

	public void OnIndonesian() {
		Debug.Log("On Japan Btn");
		
		CCommon.language = enumLanguage.Indonesian;
		
		PlayerPrefs.SetInt("language", (int)CCommon.language);
		PlayerPrefs.Save();
		
		lanBtn.GetComponent<UIButton>().normalSprite = "flag_indonesian";
		
		gameObject.GetComponent<CMinimapLanguage>().SetLanguage();
		OnCloseLangPopBtn();
	}
	
	public void OnKoreaBtn() {
		Debug.Log("On Korea Btn");
		
		CCommon.language = enumLanguage.korean;
		
		PlayerPrefs.SetInt("language", (int)CCommon.language);
		PlayerPrefs.Save();
		
		lanBtn.GetComponent<UIButton>().normalSprite = "flag_korea";
		
		gameObject.GetComponent<CMinimapLanguage>().SetLanguage();
		OnCloseLangPopBtn();
	}

	public void OnRussiaBtn() {
		Debug.Log("On Russia Btn");
		
		CCommon.language = enumLanguage.russian;
		
		PlayerPrefs.SetInt("language", (int)CCommon.language);
		PlayerPrefs.Save();
		
		lanBtn.GetComponent<UIButton>().normalSprite = "flag_russia";
		
		gameObject.GetComponent<CMinimapLanguage>().SetLanguage();
		OnCloseLangPopBtn();
	}
	
	public void OnSpainBtn() {
		Debug.Log("On Spain Btn");
		
		CCommon.language = enumLanguage.spanish;
		
		PlayerPrefs.SetInt("language", (int)CCommon.language);
		PlayerPrefs.Save();
		
		lanBtn.GetComponent<UIButton>().normalSprite = "flag_spain";
		
		gameObject.GetComponent<CMinimapLanguage>().SetLanguage();
		OnCloseLangPopBtn();
	}
	
	public void OnThai() {
		Debug.Log("On Thai Btn");
		
		CCommon.language = enumLanguage.Thai;
		
		PlayerPrefs.SetInt("language", (int)CCommon.language);
		PlayerPrefs.Save();
		
		lanBtn.GetComponent<UIButton>().normalSprite = "flag_thai";
		
		gameObject.GetComponent<CMinimapLanguage>().SetLanguage();
		OnCloseLangPopBtn();
	}

	public void OnIap1Btn() {
		Debug.Log("Get Free Gem");
		
		// Korean selects AppJJangManager content; every other language uses TapJoyManager.
		if(CCommon.language == enumLanguage.korean)
		{
			AppJJangManager.instance.ShowContent();			
		}
		else
		{
			TapJoyManager.instance.ShowContent();
		}
	}
}
