using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tower run: builds the floors of CCommon.curTowerIdx, unlocks them as units climb, spawns
/// the owned units and the selected hero, and runs the boss tower's clock, the speed booster and
/// the fairy; the player drags the camera along the tower and taps a floor to move the hero there.
/// Floors are 1.9 apart with floor 1 at y = -4.75.
/// </summary>
public class CGameMode : CModeObject
{
	public static CGameMode instance = null;

	// Prefabs the scene hands in; the tower's own prefabs are loaded by the names its table row gives.
	public GameObject floorLockPrefab;     // 층 잠금 표시
	public GameObject floorSealPrefab;     // 층 봉인 표시
	public GameObject tombPrefab;
	public GameObject heroTombPrefab;
	public GameObject fairyPrefab;

	private List<CFloor> floors = new List<CFloor>();
	private GameObject towerObj;
	private GameObject heroObj;
	private GameObject fairyObj;
	private float fairyTime;
	private int reachedFloor;
	private bool isRun = false;

	// The touch: where it was pressed and last seen, and whether it moved far enough to be a drag.
	private Vector3 pressPos;
	private Vector3 lastPos;
	private bool isDrag = false;

	private Dictionary<string, Object> resList = new Dictionary<string, Object>();

	void Awake()
	{
		instance = this;
	}

	public override void Init()
	{
		int d = (int)CCommon.difficulty;
		int t = CCommon.curTowerIdx;

		CTowerData curTowerData = CDataBase.GetTowerByIdx(t);
		CCommon.curTowerData = curTowerData;
		CCommon.isClear = false;
		CCommon.isFail = false;
		CCommon.isActiveResultUI = false;
		CCommon.isActiveBossTowerPop = false;
		CCommon.bossTowerTimeLimit = curTowerData.timeLimit;

		CUiManager.instance.SetUI(UiMode.UM_GAME);

		// Each run starts with floor 1 at the bottom of the screen, wherever the last run's drag left the camera.
		Vector3 camPos = Camera.main.transform.position;
		camPos.y = 0;
		Camera.main.transform.position = camPos;

		towerObj = new GameObject("Tower");
		towerObj.transform.parent = transform;

		GameObject sky = new GameObject("Sky");
		sky.transform.parent = towerObj.transform;
		sky.AddComponent<CSkyManager>();

		GameObject go = (GameObject)Instantiate(LoadRes("Prefabs/BG/" + curTowerData.groundPrefabName), new Vector3(0, -5.7f, 0), Quaternion.identity);
		go.transform.parent = towerObj.transform;

		Object[] floorRes = Resources.LoadAll("Prefabs/Floor/" + curTowerData.floorPrefabFolderName);
		Object trapRes = LoadRes("Prefabs/Trap/" + curTowerData.trapPrefabName);
		int sealFloor = CCommon.sealedFloor[d, t];
		reachedFloor = CCommon.maxFloor[d, t];

		floors.Clear();
		for(int f = 1; f <= curTowerData.maxFloor; f++){
			Vector3 pos = new Vector3(0, (f - 1) * 1.9f - 4.75f, 0);
			CFloor floor = new CFloor();

			// The top floor is the boss floor; the others take the folder's floors in turn.
			Object res = (f == curTowerData.maxFloor) ? LoadRes("Prefabs/Floor/" + curTowerData.bossFloorPrefabName) : floorRes[(f - 1) % floorRes.Length];
			floor.floorObj = (GameObject)Instantiate(res, pos, Quaternion.identity);
			floor.unlockObj = (GameObject)Instantiate(floorLockPrefab, pos, Quaternion.identity);
			floor.sealObj = (GameObject)Instantiate(floorSealPrefab, pos, Quaternion.identity);
			floor.floorObj.transform.parent = towerObj.transform;
			floor.unlockObj.transform.parent = towerObj.transform;
			floor.sealObj.transform.parent = towerObj.transform;
			floors.Add(floor);

			// A trap on every fifth floor below the boss, at that floor's monster level.
			if(f % 5 == 0 && f < curTowerData.maxFloor){
				pos.x = Random.Range(-1.5f, 1.5f);
				go = (GameObject)Instantiate(trapRes, pos, Quaternion.identity);
				go.transform.parent = towerObj.transform;
				go.SendMessage("SetLevel", GetMonsterLevelByFloor(f));
			}
		}

		// Floors reached so far open without the effect; the first floor above the seal is always open.
		for(int f = 1; f <= floors.Count; f++){
			floors[f - 1].Init(f, f > sealFloor && (f <= reachedFloor || f == sealFloor + 1), f <= sealFloor);
		}

		heroObj = null;
		CreateHero(sealFloor + 1);

		fairyTime = Random.Range(60f, 120f);
		isRun = true;
	}

	void Update ()
	{
		if(!isRun) return;

		for(int i = 0; i < floors.Count; i++){
			floors[i].Update();
		}

		if(CCommon.isClear || CCommon.isFail) return;

		int d = (int)CCommon.difficulty;
		int t = CCommon.curTowerIdx;
		int sealFloor = CCommon.sealedFloor[d, t];

		// Units raise maxFloor as they climb; every floor up to it opens with its effect.
		int reached = CCommon.maxFloor[d, t];
		for(int f = sealFloor + 1; f <= reached; f++){
			if(!floors[f - 1].unlocked && !floors[f - 1].seal) floors[f - 1].Unlock();
		}
		if(reached > reachedFloor){
			reachedFloor = reached;
			// Tower 6 is the infinity tower (CMinimapUI); its score is the floor reached.
			if(t == 6) CGameCenter.SummitScore(reached);
			CCommon.Save();
		}

		// Each owned unit comes every spawnTimeMax seconds while fewer than ten of it are alive.
		for(int i = 0; i < CDataBase.unit.Count; i++){
			CPlayerUnit u = CCommon.unit[i];
			if(u.level <= 0) continue;

			u.spawnTime += Time.deltaTime;
			if(u.spawnTime < u.spawnTimeMax) continue;
			u.spawnTime = u.spawnTimeMax;
			if(CCommon.unitCnt[i] >= 10) continue;
			u.spawnTime = 0;

			GameObject go = CObjectPool.instance.GetObject(u.res, new Vector3(999999, 9999999, 0), Quaternion.identity);
			CUnitPlayer player = go.GetComponent<CUnitPlayer>();
			player.SetLevel(u.level, u.power, u.armor, u.maxHP, u.moveSpeed, u.criticalRate, u.criticalDamage, i);
			player.SetFloor(sealFloor + 1);
		}

		// The hero comes back once its body is gone and its cooldown has passed.
		if(CCommon.curHeroGameObject == null && (heroObj == null || !heroObj.activeSelf)){
			CreateHero(sealFloor + 1);
		}

		if(CCommon.isBossTower()){
			CCommon.bossTowerTimeLimit -= Time.deltaTime;
			if(CCommon.bossTowerTimeLimit <= 0){
				CCommon.bossTowerTimeLimit = 0;
				CCommon.isFail = true;
				CGameUI.instance.InvokeActiveResultUI();
			}
		}

		if(CCommon.jumpCoolTime > 0) CCommon.jumpCoolTime = Mathf.Max(0, CCommon.jumpCoolTime - Time.deltaTime);
		UpdateTouch();

		Time.timeScale = (CCommon.boostSpeedTime > 0) ? 2.0f : 1.0f;

		fairyTime -= Time.deltaTime;
		if(fairyTime <= 0){
			fairyTime = Random.Range(60f, 120f);
			if(fairyObj == null){
				fairyObj = (GameObject)Instantiate(fairyPrefab);
				fairyObj.transform.parent = Camera.main.transform;
			}
			else if(!fairyObj.activeSelf){
				fairyObj.SetActive(true);
			}
		}
	}

	public override void Close()
	{
		isRun = false;

		for(int i = 0; i < floors.Count; i++){
			floors[i].Close();
		}
		floors.Clear();

		// Pooled objects go back to the pool by deactivation; coins in the air reach the purse.
		foreach(CUnitBase u in FindObjectsOfType<CUnitBase>()) u.gameObject.SetActive(false);
		foreach(CBullet b in FindObjectsOfType<CBullet>()) b.gameObject.SetActive(false);
		foreach(CCoinDrop c in FindObjectsOfType<CCoinDrop>()) c.Get();
		foreach(CTomb tomb in FindObjectsOfType<CTomb>()) tomb.gameObject.SetActive(false);
		foreach(CInactiveTimer e in FindObjectsOfType<CInactiveTimer>()) e.gameObject.SetActive(false);

		for(int i = 0; i < CDataBase.unit.Count; i++){
			CCommon.unitCnt[i] = 0;
		}
		CCommon.curHeroClass = null;
		CCommon.curHeroGameObject = null;
		heroObj = null;

		if(fairyObj != null) Destroy(fairyObj);
		fairyObj = null;
		Destroy(towerObj);

		Time.timeScale = 1.0f;
		CCommon.Save();
	}

	public override void Pause(bool isPause)
	{
		CCommon.Save();
	}

	Object LoadRes(string path)
	{
		if(!resList.ContainsKey(path)){
			resList[path] = Resources.Load(path);
		}
		return resList[path];
	}

	/// <summary>
	/// Puts curSelectedHeroIndex's hero on a floor when it is owned and not cooling down.
	/// </summary>
	void CreateHero(int floor)
	{
		int idx = CCommon.curSelectedHeroIndex;
		CPlayerHero h = CCommon.hero[idx];
		if(h.unitData.level <= 0) return;
		if(!CCommon.CanUseByTicks(h.coolTime)) return;

		CCommon.curHeroIdx = idx;
		CCommon.Calc();   // the field hero's passives count from here on
		heroObj = CObjectPool.instance.GetObject(LoadRes("Prefabs/Hero/" + CDataBase.hero[idx].prefabFilename), new Vector3(999999, 9999999, 0), Quaternion.identity);
		CUnitHero hero = heroObj.GetComponent<CUnitHero>();
		hero.SetLevel(h.unitData.level, h.unitData.power, h.unitData.armor, h.unitData.maxHP, h.unitData.moveSpeed, h.unitData.criticalRate, h.unitData.criticalDamage);

		CCommon.curHeroClass = hero;
		CCommon.curHeroGameObject = heroObj;

		hero.SetFloor(floor);
	}

	public void ChangeHero()
	{
		int idx = CCommon.curSelectedHeroIndex;
		if(CCommon.hero[idx].unitData.level <= 0) return;
		if(!CCommon.CanUseByTicks(CCommon.hero[idx].coolTime)) return;
		if(idx == CCommon.curHeroIdx && CCommon.curHeroGameObject != null) return;

		// The new hero takes the old one's place, or the first floor above the seal.
		if(CCommon.curHeroGameObject != null){
			int floor = CCommon.curHeroClass.GetFloor();
			Vector2 pos = new Vector2(CCommon.curHeroGameObject.transform.position.x, 0);
			CCommon.curHeroGameObject.SetActive(false);
			CreateHero(floor);
			SetHero(floor, pos);
		}
		else{
			CreateHero(CCommon.sealedFloor[(int)CCommon.difficulty, CCommon.curTowerIdx] + 1);
		}
	}

	/// <summary>
	/// Moves the field hero to a floor at pos.x; the height comes from the floor.
	/// </summary>
	public void SetHero(int floor, Vector2 pos)
	{
		if(CCommon.curHeroClass == null) return;

		CCommon.curHeroClass.SetFloor(floor);
		CCommon.curHeroClass.SetPosition(new Vector3(pos.x, (floor - 1) * 1.9f - 4.75f, -2f));
	}

	/// <summary>
	/// A drag scrolls the camera along the tower, between the first and the top floor; a tap (a press
	/// and release that moved no more than 10 pixels) moves the hero to the floor tapped.
	/// </summary>
	void UpdateTouch()
	{
		Vector3 mouse = Input.mousePosition;
		if(Input.GetMouseButtonDown(0)){
			pressPos = mouse;
			lastPos = mouse;
			isDrag = false;
		}
		else if(Input.GetMouseButton(0)){
			if(Vector3.Distance(mouse, pressPos) > 10) isDrag = true;
			if(isDrag){
				Camera cam = Camera.main;
				Vector3 camPos = cam.transform.position;
				camPos.y += cam.ScreenToWorldPoint(lastPos).y - cam.ScreenToWorldPoint(mouse).y;
				camPos.y = Mathf.Clamp(camPos.y, -4.75f, (floors.Count - 1) * 1.9f - 4.75f);
				cam.transform.position = camPos;
			}
			lastPos = mouse;
		}
		else if(Input.GetMouseButtonUp(0) && !isDrag){
			MoveHeroTo(Camera.main.ScreenToWorldPoint(mouse));
		}
	}

	/// <summary>
	/// Moves the field hero to the open floor (unlocked, not sealed) nearest pos.y, at pos.x, once
	/// jumpCoolTime has run out; the move starts a 5-second jumpCoolTime.
	/// </summary>
	void MoveHeroTo(Vector3 pos)
	{
		int floor = Mathf.FloorToInt((pos.y + 4.75f) / 1.9f + 0.5f) + 1;
		CFloor data = GetFloorData(floor);
		if(data == null || !data.unlocked || data.seal) return;
		if(CCommon.curHeroClass == null || CCommon.curHeroClass.GetFloor() == floor || CCommon.jumpCoolTime > 0) return;

		CEffectManager.instance.Create(enumEffect.moveFloorOut, CCommon.curHeroGameObject.transform.position, Vector3.one);
		SetHero(floor, pos);
		CEffectManager.instance.Create(enumEffect.moveFloorIn, CCommon.curHeroGameObject.transform.position, Vector3.one);
		CCommon.jumpCoolTime = 5f;
	}

	public CFloor GetFloorData(int floor)
	{
		if(floor < 1 || floor > floors.Count) return null;
		return floors[floor - 1];
	}

	/// <summary>
	/// -1 picks at random among the tower's monster rows whose floor range holds the floor; another
	/// value picks the row with that id. The calling CFloor keeps the monster in its list.
	/// </summary>
	public GameObject CreateMonster(int monsterId, Vector3 pos, int floor)
	{
		List<CMonsterData> rows = new List<CMonsterData>();
		foreach(CMonsterData m in CDataBase.GetMonster(CCommon.curTowerData.dataFileName)){
			if(monsterId == -1 ? (floor >= m.startFloor && floor <= m.endFloor) : m.id == monsterId) rows.Add(m);
		}
		CMonsterData data = rows[Random.Range(0, rows.Count)];

		return SpawnMonster(LoadRes("Prefabs/Monster/" + data.prefabName), pos, floor);
	}

	/// <summary>
	/// A summoned monster of the given prefab, added to its floor's list.
	/// </summary>
	public GameObject CreateMonster(Object res, Vector3 pos, int floor)
	{
		GameObject go = SpawnMonster(res, pos, floor);
		GetFloorData(floor).GetMonster().Add(go);
		return go;
	}

	GameObject SpawnMonster(Object res, Vector3 pos, int floor)
	{
		GameObject go = CObjectPool.instance.GetObject(res, pos, Quaternion.identity);
		CUnitBase unitBase = go.GetComponent<CUnitBase>();

		// Set before SetLevel, whose elite roll reads the floor. A tenth of the boss's stats.
		decimal el = GetMonsterLevelByFloor(floor);
		unitBase.SetFloor(floor);
		unitBase.SetLevel(el, el * 10, el, el * 30, unitBase.moveSpeed, 0.05f, 1.5m);
		return go;
	}

	/// <summary>
	/// Grows the way CPlayerUnit grows its price: floor 1 is startLevel, each floor above adds
	/// levelInc, which is multiplied by levelIncRate floor by floor. Example: start 1, inc 1, rate
	/// 1.1 gives floor 3 = 1 + 1 + 1.1 = 3.1, floored to 3.
	/// </summary>
	public decimal GetMonsterLevelByFloor(int floor)
	{
		decimal level = CCommon.curTowerData.startLevel;
		decimal inc = CCommon.curTowerData.levelInc;
		for(int i = 1; i < floor; i++){
			level += inc;
			inc *= CCommon.curTowerData.levelIncRate;
		}
		return System.Math.Floor(level);
	}

	public decimal GetCoinDropByLevel(decimal level)
	{
		return level * 2;
	}

	public GameObject GetTombRes()
	{
		return tombPrefab;
	}

	public GameObject GetHeroTombRes()
	{
		return heroTombPrefab;
	}

	/// <summary>
	/// Seals 20 more floors of this tower at this difficulty; their monsters go and the hero moves
	/// above them by itself (CUnitHero).
	/// </summary>
	public void Seal()
	{
		int d = (int)CCommon.difficulty;
		int t = CCommon.curTowerIdx;
		CCommon.sealedFloor[d, t] += 20;

		int sealFloor = CCommon.sealedFloor[d, t];
		for(int f = 1; f <= sealFloor; f++){
			if(floors[f - 1].seal) continue;
			floors[f - 1].Seal();
			CEffectManager.instance.Create(enumEffect.seal, floors[f - 1].sealObj.transform.position, new Vector3(2.0f, 2.0f, 1.0f));
		}
	}
}
