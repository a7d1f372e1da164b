/*
 * Loads the game's design tables from CSV text resources into static lists and dictionaries, then
 * serves lookups by list position, id or text key; the same code also holds the row classes, a
 * small CSV splitter and several Unity behaviours for effects, coin and gem drops, sounds, gauges,
 * tombs, clouds and tower floors. CDataBase.Init must run before any getter, and it reads tables
 * one after another through a single CCSV whose Load empties the previous table. CCSV turns a
 * whole file into one flat list of cells, and each table loop walks that list in steps of the
 * table's column count. CFloor spawns and respawns its monsters through CGameMode and CObjectPool,
 * and drops gold through CItemManager's pooled coin prefabs.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 설계도 데이터 베이스 클레스
/// </summary>
public static class CDataBase
{
	/// <summary>
	/// Shared by every table in Init; each Load clears the cells of the table before it, so a table
	/// must be fully read before the next Load.
	/// </summary>
	static CCSV csv = new CCSV();
	
	public static List<CArtifactData>   artifact = new List<CArtifactData>();   // 아티팩트 데이터
	public static List<CTowerData>      tower    = new List<CTowerData>();      // 타워 데이터
	/// <summary>
	/// Keyed by a tower's dataFileName, so towers naming the same file get the same list.
	/// </summary>
	public static Dictionary<string, List<CMonsterData>> monster = new Dictionary<string, List<CMonsterData>>();    // 몬스터 데이터
   	public static List<CHeroData>       hero     = new List<CHeroData>();       // 히어로 데이터
   	public static List<CSkillData>      skill    = new List<CSkillData>();      // 스킬 데이터
   	public static List<CUnitData>       unit     = new List<CUnitData>();       // 유닛 데이터
    /// <summary>
    /// Keyed by the text id in column 0; each entry holds one string per language column.
    /// </summary>
    public static Dictionary<string, CTextData> text = new Dictionary<string, CTextData>();		// 텍스트 데이터

 	/// <summary>
 	/// Rows are only appended here, so a second call adds every list row again. A cell that Convert
 	/// cannot parse, such as an empty numeric cell, throws FormatException and stops loading of
 	/// this and all later tables.
 	/// </summary>
 	public static void Init()
    { 
		csv.Load("DataBase/artifact");

		// Stride of 10 cells per row; starting at 10 skips the first row as a header, and cell i+1
		// is never read. Example: 35 cells gives rows at 10 and 20, then i=30 breaks because 35 <
		// 40, dropping the partial row.
		for(int i = 10; i < csv.Size(); i += 10){
		    if(csv.Size() < i + 10) break;

			CArtifactData itemTemp = new CArtifactData();
			itemTemp.id             = System.Convert.ToInt32(csv.GetString(i + 0));
			itemTemp.iconIdx        = System.Convert.ToInt32(csv.GetString(i + 2));
			itemTemp.nameTextCode   = csv.GetString(i + 3);
			itemTemp.descTextCode   = csv.GetString(i + 4);
			itemTemp.effectCode   = csv.GetString(i + 5);
			itemTemp.value   = System.Convert.ToSingle(csv.GetString(i + 6));
			itemTemp.maxLevel   = System.Convert.ToInt32(csv.GetString(i + 7));
			itemTemp.unit   = csv.GetString(i + 8);
			itemTemp.getStyle   = System.Convert.ToInt32(csv.GetString(i + 9));

            artifact.Add(itemTemp);
		}


		csv.Load("DataBase/tower");

		// Tower rows are 24 cells wide, header skipped the same way; list order is what
		// GetTowerByIdx indexes, not the idx column.
		for(int i = 24; i < csv.Size(); i += 24){
		    if(csv.Size() < i + 24) break;

			CTowerData itemTemp = new CTowerData();
            itemTemp.idx = System.Convert.ToInt32(csv.GetString(i + 0));
            itemTemp.nameTextCode = csv.GetString(i + 1);
			itemTemp.name2TextCode = csv.GetString(i + 2);
            itemTemp.maxFloor = System.Convert.ToInt32(csv.GetString(i + 3));
            itemTemp.startLevel = System.Convert.ToDecimal(csv.GetString(i + 4));
            itemTemp.levelInc = System.Convert.ToDecimal(csv.GetString(i + 5));
            itemTemp.levelIncRate = System.Convert.ToDecimal(csv.GetString(i + 6));
            itemTemp.floorPrefabFolderName = csv.GetString(i + 7);
            itemTemp.bossFloorPrefabName = csv.GetString(i + 8);
            itemTemp.groundPrefabName = csv.GetString(i + 9);
            itemTemp.skyPrefabName = csv.GetString(i + 10);
			itemTemp.cloudPrefabFolderName = csv.GetString(i + 11);
			itemTemp.dataFileName   = csv.GetString(i + 12);
			itemTemp.bossPrefabName   = csv.GetString(i + 13);
			itemTemp.trapPrefabName   = csv.GetString(i + 14);

			itemTemp.timeLimit      = System.Convert.ToSingle(csv.GetString(i + 15));
			itemTemp.coolTime      = System.Convert.ToSingle(csv.GetString(i + 16));
			itemTemp.rewardGem      = System.Convert.ToInt32(csv.GetString(i + 17));
			itemTemp.rewardGold     = System.Convert.ToDecimal(csv.GetString(i + 18));
			itemTemp.rewardSkillID  = System.Convert.ToInt32(csv.GetString(i + 19));
			itemTemp.rewardHeroID   = System.Convert.ToInt32(csv.GetString(i + 20));
			itemTemp.rewardArtifactID   = System.Convert.ToInt32(csv.GetString(i + 21));
            itemTemp.cleard_rewardGold = System.Convert.ToDecimal(csv.GetString(i + 22));
            itemTemp.cleard_rewardGem = System.Convert.ToInt32(csv.GetString(i + 23));


			tower.Add(itemTemp);
		}


		csv.Load("DataBase/hero");

		// Hero rows are 18 cells wide; cells i+1 and i+2 are not read.
		for(int i = 18; i < csv.Size(); i += 18){
		    if(csv.Size() < i + 18) break;

			CHeroData itemTemp = new CHeroData();
			itemTemp.id         = System.Convert.ToInt32(csv.GetString(i + 0));
			itemTemp.nameTextID = csv.GetString(i + 3);
			itemTemp.iconIndex  = System.Convert.ToInt32(csv.GetString(i + 4));
			itemTemp.descTextID = csv.GetString(i + 5);

			itemTemp.prefabFilename = csv.GetString(i + 6);
			itemTemp.power  = System.Convert.ToDecimal(csv.GetString(i + 7));
            itemTemp.armor  = System.Convert.ToDecimal(csv.GetString(i + 8));
			itemTemp.hp  = System.Convert.ToDecimal(csv.GetString(i + 9));
			itemTemp.moveSpeed  = System.Convert.ToSingle(csv.GetString(i + 10));
			itemTemp.gem  = System.Convert.ToInt32(csv.GetString(i + 11));
			itemTemp.skillId[0]  = System.Convert.ToInt32(csv.GetString(i + 12));
			itemTemp.skillId[1]  = System.Convert.ToInt32(csv.GetString(i + 13));
			itemTemp.skillId[2]  = System.Convert.ToInt32(csv.GetString(i + 14));
			itemTemp.skillId[3]  = System.Convert.ToInt32(csv.GetString(i + 15));
			itemTemp.skillId[4]  = System.Convert.ToInt32(csv.GetString(i + 16));
			itemTemp.getStyle  = System.Convert.ToInt32(csv.GetString(i + 17));

            hero.Add(itemTemp);
		}

		// Runs after the tower table is loaded, because each tower's dataFileName names the
		// monster file to read.
		for(int i = 0; i < tower.Count; i++){

			CTowerData towerTemp = tower[i];
			// Towers that share a dataFileName share its rows, read once.
			if(monster.ContainsKey(towerTemp.dataFileName)) continue;

			csv.Load("DataBase/" + towerTemp.dataFileName);

			// Monster rows are 4 cells wide. A file with no complete data row adds no key, so
			// GetMonster throws for it and the file is loaded again for each later tower naming
			// it.
			for(int q = 4; q < csv.Size(); q += 4){
			    if(csv.Size() < q + 4) break;

				CMonsterData itemTemp = new CMonsterData();
				itemTemp.id         = System.Convert.ToInt32(csv.GetString(q + 0));
				itemTemp.prefabName = csv.GetString(q + 1);
				itemTemp.startFloor  = System.Convert.ToInt32(csv.GetString(q + 2));
				itemTemp.endFloor  = System.Convert.ToInt32(csv.GetString(q + 3));

				// The key is created on the first data row.
				if(!monster.ContainsKey(towerTemp.dataFileName)){
					monster[towerTemp.dataFileName] = new List<CMonsterData>();
				}
				
				monster[towerTemp.dataFileName].Add(itemTemp);				
			}
		}

		csv.Load("DataBase/text");

		// Text rows are 11 cells wide: id, an unread cell, then nine language strings.
		for(int i = 11; i < csv.Size(); i += 11){
		    if(csv.Size() < i + 11) break;

			CTextData textTemp = new CTextData();
			string	id = csv.GetString(i + 0);

			// 키 번호 빼고 9개
			textTemp.text[0] = csv.GetString(i + 2);
            textTemp.text[1] = csv.GetString(i + 3);
            textTemp.text[2] = csv.GetString(i + 4);
            textTemp.text[3] = csv.GetString(i + 5);
            textTemp.text[4] = csv.GetString(i + 6);
            textTemp.text[5] = csv.GetString(i + 7);
            textTemp.text[6] = csv.GetString(i + 8);
            textTemp.text[7] = csv.GetString(i + 9);
			textTemp.text[8] = csv.GetString(i + 10);

			// A duplicate id is logged, and its later row takes the key.
			if(text.ContainsKey(id)){
				Debug.Log("아이디 " + id + " 중복됨");
			}

			// The indexer replaces an existing entry instead of throwing as Add would.
			text[id] = textTemp;
		}


		csv.Load("DataBase/skill");
	
		// Skill rows are 19 cells wide; cells i+1 and i+2 are not read.
		for(int i = 19; i < csv.Size(); i += 19){
		    if(csv.Size() < i + 19) break;

			CSkillData itemTemp = new CSkillData();
			itemTemp.id             = System.Convert.ToInt32(csv.GetString(i + 0));
			itemTemp.nameTextID     = csv.GetString(i + 3);
			itemTemp.iconIndex      = System.Convert.ToInt32(csv.GetString(i + 4));
			itemTemp.descTextID     = csv.GetString(i + 5);

			itemTemp.isActive       = System.Convert.ToInt32(csv.GetString(i + 6));
			itemTemp.effectCode     = csv.GetString(i + 7);
            itemTemp.value          = System.Convert.ToDecimal(csv.GetString(i + 8));
            itemTemp.valueInc       = System.Convert.ToDecimal(csv.GetString(i + 9));
            itemTemp.activeTime     = System.Convert.ToDecimal(csv.GetString(i + 10));
            itemTemp.activeTimeInc  = System.Convert.ToDecimal(csv.GetString(i + 11));

			itemTemp.maxLevel       = System.Convert.ToInt32(csv.GetString(i + 12));

            itemTemp.coolTime       = System.Convert.ToSingle(csv.GetString(i + 13));

            itemTemp.effectPrefabName[0] = csv.GetString(i + 14);
            itemTemp.effectPrefabName[1] = csv.GetString(i + 15);
            itemTemp.effectPrefabName[2] = csv.GetString(i + 16);
            itemTemp.effectPrefabName[3] = csv.GetString(i + 17);
            itemTemp.effectPrefabName[4] = csv.GetString(i + 18);

			skill.Add(itemTemp);
		}

        csv.Load("DataBase/unit");

        // Unit rows are 14 cells wide; cells i+1 and i+2 are not read.
        for (int i = 14; i < csv.Size(); i += 14){
            if (csv.Size() < i + 14) break;

            CUnitData itemTemp = new CUnitData();
            itemTemp.id = System.Convert.ToInt32(csv.GetString(i + 0));
            itemTemp.nameTextID = csv.GetString(i + 3);
            itemTemp.iconIndex = System.Convert.ToInt32(csv.GetString(i + 4));
            itemTemp.descTextID = csv.GetString(i + 5);
            
            itemTemp.prefabFilename = csv.GetString(i + 6);
            itemTemp.power = System.Convert.ToDecimal(csv.GetString(i + 7));
            itemTemp.armor = System.Convert.ToDecimal(csv.GetString(i + 8));
            itemTemp.hp = System.Convert.ToDecimal(csv.GetString(i + 9));
            itemTemp.moveSpeed = System.Convert.ToSingle(csv.GetString(i + 10));
            itemTemp.unlockPrice = System.Convert.ToDecimal(csv.GetString(i + 11));
            itemTemp.priceStart = System.Convert.ToDecimal(csv.GetString(i + 12));
            itemTemp.priceInc = System.Convert.ToDecimal(csv.GetString(i + 13));

            unit.Add(itemTemp);
        }
    }
    /// <summary>
    /// Indexes by position in file order; an index outside 0..Count-1 throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static CTowerData GetTowerByIdx(int idx)
    {
        return tower[idx];
    }
    /// <summary>
    /// Linear search returning the first row with this id, or null when none matches.
    /// </summary>
    public static CSkillData GetSkillDataByID(int id)
    {
		for(int i = 0; i < skill.Count; i++){
			if(skill[i].id == id)
				return skill[i];
		}

		return null;
	}

	/// <summary>
	/// Linear search returning the first row with this id, or null when none matches.
	/// </summary>
	public static CArtifactData GetArtifactDataByID(int id){
		for(int i = 0; i < artifact.Count; i++){
			if(artifact[i].id == id)
				return artifact[i];
		}

		return null;
	}
 
	/// <summary>
	/// Throws KeyNotFoundException for a name that never got a row list.
	/// </summary>
	public static List<CMonsterData> GetMonster(string towerDataFileName){
		return monster[towerDataFileName];
	}
 
	/// <summary>
	/// A missing id returns a readable message instead of throwing. The column is chosen by
	/// (int)CCommon.language, which must be in 0..8. With args the text goes through string.Format,
	/// so "{0} gold" with 5 gives "5 gold" and a stray brace throws FormatException; with no args
	/// the raw text is returned and braces stay as written.
	/// </summary>
	public static string GetText(string id, params object[] args) {
		if(!text.ContainsKey(id)) {
			string ret = "키: " + id+ "가 없습니다. 확인해주세요";
			Debug.Log(ret);
			return ret;
		}

		
		if(args.Length > 0){
			return string.Format( text[id].text[(int)CCommon.language], args); 
		}

		return text[id].text[(int)CCommon.language];
	}
}

/// <summary>
/// Row of the hero table; skillId always has five slots, filled from columns 12 to 16.
/// </summary>
public class CHeroData
{
	public int id = 0;
	public string nameTextID;
	public int iconIndex;
	public string descTextID;
	public string prefabFilename;

	public decimal power;
	public decimal armor;
	public decimal hp;

	public float moveSpeed;
	public int gem = 0;
  
	public int getStyle = 0;

    public int[] skillId = new int[5];
}


/// <summary>
/// A monster entry for a tower's data file, with startFloor and endFloor read as ints.
/// </summary>
public class CMonsterData
{
	public int id = 0;
	public string prefabName;
	public int    startFloor = 0;
	public int    endFloor = 0;
}

/// <summary>
/// Row of the tower table; dataFileName selects the monster list in CDataBase.monster and
/// bossPrefabName the boss loaded by CFloor.
/// </summary>
public class CTowerData
{
	public int idx          = 0;    // 인덱스
	public string nameTextCode;    // 타워 이름
	public string name2TextCode;    // 타워 이름

	public int maxFloor     = 0;
	public decimal startLevel;
	public decimal levelInc;
	public decimal levelIncRate;

	public string floorPrefabFolderName;
    public string bossFloorPrefabName;
    public string groundPrefabName;
	public string skyPrefabName;
	public string cloudPrefabFolderName;
	public string dataFileName;
	public string bossPrefabName;
	public string trapPrefabName;

	public float timeLimit  = 0;
	public float coolTime;
	public int rewardGem    = 0;    // 클리어시 보상( 젬 )
	public decimal rewardGold;    // 클리어시 보상( 골드 )
	public int rewardSkillID= 0;    // 기본 보상( 스킬티켓 )
	public int rewardHeroID = 0;    // 기본 보상( 영웅티켓 )
	public int rewardArtifactID = 0;    // 기본 보상( 아티팩트 )
	public int cleard_rewardGem    = 0;    // 클리어시 보상( 젬 )
    public decimal cleard_rewardGold;    // 클리어시 보상( 골드 )
}

public class CArtifactData
{
	public int id       = 0;    // 인덱스
	public int iconIdx       = 0;    // 인덱스
	public string nameTextCode;    // 이름
	public string descTextCode;    // 설명
	public string effectCode;    // 효과 
	public float value        = 0;    // 벨류
	public int maxLevel        = 0;
	public string unit;
	
	public int getStyle        = 0;    // 보상 클리어해야 얻나 전리품 구매로 얻나
}

public class CTextData
{
    public string[] text;

    /// <summary>
    /// Nine slots, one per language column read in Init and chosen by CCommon.language in GetText.
    /// </summary>
    public CTextData() { text = new string[9]; }

}

public class CSkillData
{
	public int    id = 0;
	public string nameTextID;
	public int    iconIndex = 0;
	public string descTextID;

	public int 	  isActive = 0;
	public string effectCode;
	public decimal value;
	public decimal valueInc;
	public decimal activeTime;
	public decimal activeTimeInc;

	public int maxLevel = 0;

	public float coolTime;
  
	/// <summary>
	/// Five slots, filled from skill columns 14 to 18.
	/// </summary>
	public string[] effectPrefabName = new string[5];

}

public class CUnitData
{
    public int id = 0;
    public string nameTextID;
    public int    iconIndex = 0;
    public string descTextID;
    
    public string prefabFilename;
    public decimal power;
    public decimal armor;
    public decimal hp;
    public float moveSpeed;
    
    public decimal unlockPrice;
    public decimal priceStart;
    public decimal priceInc;
}
  
/// <summary>
/// Holds one file's cells in a flat list, row after row, with no row boundaries kept.
/// </summary>
class CCSV
{
	List<string> DataBlock = new List<string>();
 
  	public CCSV()
    { }
 
  	public void Clear()
	{
		DataBlock.Clear();
	}
 
  	public int Size()
	{
		return DataBlock.Count;
	}
 
  	public string GetString(int idx)
	{
		return DataBlock[idx];
	}
 
  	/// <summary>
  	/// Clears first, so a missing resource leaves Size() at 0 and every table loop in Init then
  	/// adds nothing.
  	/// </summary>
  	public void Load(string filename)
    {
		Clear();
 
    	TextAsset txt = Resources.Load(filename) as TextAsset;
 
		if(txt == null){ 
			Debug.Log("file not found! : " + filename);
			return;
		}
 
      	string str = txt.text;
		// Dropping carriage returns lets CRLF files split on '\n' alone.
		str = str.Replace("\r", string.Empty);
 
      	string[] data = SplitExludeQuotes(str, ',','\n');
 
      	foreach(var d in data)
        {
			// A '|' inside a cell becomes a line break, which lets one cell hold multi-line text.
			DataBlock.Add(d.Replace("|", System.Environment.NewLine));
		}
	}
 
    /// <summary>
    /// A double quote toggles quoted mode and is not kept, and outside quotes either separator ends
    /// a cell. Example: a,"b,c" followed by newline gives "a" and "b,c". A blank line yields one
    /// empty cell, which shifts the stride alignment of later rows.
    /// </summary>
    public static string[] SplitExludeQuotes(string aText, char aSplitChar1, char aSplitChar2)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        List<string> resultList = new List<string>();
        bool inQoute = false;
 
      	foreach (char c in aText)
        {
          	if (c == '"')
            {
              	inQoute = !inQoute;
            }
          	else if (!inQoute && (c == aSplitChar1 || c == aSplitChar2))
            {
              	resultList.Add(sb.ToString());
				sb.Length = 0;
			}
            else
                sb.Append(c);
        }
 
      	// Text after the last separator is never added, so a file's final cell counts only when a
      	// comma or newline follows it.
      	return resultList.ToArray();
	}
}

/// <summary>
/// Spawns effect prefabs from CObjectPool at a position and scale; Awake publishes the instance
/// used by callers such as CFloor.
/// </summary>
public class CEffectManager : MonoBehaviour
{
    public static CEffectManager instance = null;

	/// <summary>
	/// Nine slots indexed by enumEffect, filled in Start; Create with an enum needs Start to have
	/// run.
	/// </summary>
	private Object[] effectObj = new Object[9];
    private Dictionary<string, Object> resList = new Dictionary<string, Object>();

	void Awake () {
        instance = this;
	}

	void Start()
    {
		effectObj[(int)enumEffect.seal]		  = Resources.Load("Prefabs/Eft/eftPrefab_seal");
		effectObj[(int)enumEffect.unlockFloor]		    = Resources.Load("Prefabs/Eft/EftPrefab_openLock");
		effectObj[(int)enumEffect.heal]		    = Resources.Load("Prefabs/Eft/eftPrefab_heal");
		effectObj[(int)enumEffect.lifeUp]		  = Resources.Load("Prefabs/Eft/eftPrefab_lifeUp");
		effectObj[(int)enumEffect.critical]	  = Resources.Load("Prefabs/Eft/eftPrefab_critical");
		effectObj[(int)enumEffect.moveFloorOut]	= Resources.Load("Prefabs/Eft/EftPrefab_MoveFloorOut");
		effectObj[(int)enumEffect.moveFloorIn]		= Resources.Load("Prefabs/Eft/EftPrefab_MoveFloorIn");
		effectObj[(int)enumEffect.lvupLight]		= Resources.Load("Prefabs/Eft/EftPrefab_lvupLight");
		effectObj[(int)enumEffect.eftPrefab_trap_4_warp]		= Resources.Load("Prefabs/Eft/eftPrefab_trap_4_warp");
	}

	public void Create(enumEffect id, Vector3 pos, Vector3 scale, GameObject parentObj = null) {
		GameObject go = CObjectPool.instance.GetObject(effectObj[(int)id], pos, Quaternion.identity);
		go.transform.localScale = scale;

		if(parentObj != null){
			go.transform.parent = parentObj.transform;
		}
	}

	/// <summary>
	/// Caches each Resources.Load result by name, so a prefab is loaded from Resources once per
	/// name, a null result included. Unlike the enum overload, a null parentObj here detaches the
	/// pooled object from any parent.
	/// </summary>
	public GameObject Create(string prefabName, Vector3 pos, Vector3 scale, GameObject parentObj = null) {
        Object res = null;

        if (resList.ContainsKey(prefabName)){
            res = resList[prefabName];
        }
        else{
            res = Resources.Load(prefabName);
            resList[prefabName] = res;
        }
        
        GameObject go = CObjectPool.instance.GetObject(res, pos, Quaternion.identity);
		go.transform.localScale = scale;

		if(parentObj != null){
			go.transform.parent = parentObj.transform;
		}else{
			go.transform.parent = null;
		}
		return go;
	}
}

/// <summary>
/// Keeps a gauge at a fixed size relative to its parent and sets its fill by x scale.
/// </summary>
public class CGaugeBase : MonoBehaviour
{
    public GameObject gauge;

	void Start()
	{ }

	void OnEnable()
	{
		transform.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// Counter-scales against the parent so the product is 2; example: parent x scale 0.5 gives
	/// local x 4. If either parent axis equals 2 the scale is left as it is.
	/// </summary>
	void Update () {
		Transform parent = transform.parent;

		if(parent != null)
		{
			Vector3 scale = parent.transform.localScale;

			if(scale.x != 2 && scale.y != 2){
			    scale.x = (1.0f / scale.x) * 2;
			    scale.y = (1.0f / scale.y) * 2;
				transform.localScale = scale;
			}
		}
	}

	/// <summary>
	/// Negative values clamp to 0; there is no upper clamp, so the value maps straight to the bar's
	/// x scale.
	/// </summary>
	public void UpdateGauge(float _value)
    {
		if(_value < 0) _value = 0;
		gauge.transform.localScale = new Vector3(_value , 1, 1);
	}
}

public class CInfinityTowerMode : CModeObject
{
	void Start () { }

	// Update is called once per frame
	void Update () { }

	/// <summary>
	/// Entering this mode switches the UI to the lobby screen.
	/// </summary>
	public override void Init()
	{
		CUiManager.instance.SetUI(UiMode.UM_LOBBY);
	}

	public override void Close(){}

	public override void Pause(bool isPause){}
}

/// <summary>
/// Spawns pooled coin and gem objects and hands each its share of value via SendMessage("SetGold").
/// </summary>
public class CItemManager : MonoBehaviour
{
	public static CItemManager instance = null;

	private decimal buyGoldData = 0;

	/// <summary>
	/// Indices 0 to 3 are coin tiers picked by amount; index 4 is the gem.
	/// </summary>
	private Object[] goldObj = new Object[5];

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		goldObj[0] = Resources.Load("Prefabs/Gold/coin_0");
		goldObj[1] = Resources.Load("Prefabs/Gold/coin_1");
		goldObj[2] = Resources.Load("Prefabs/Gold/coin_2");
		goldObj[3] = Resources.Load("Prefabs/Gold/coin_3");
		goldObj[4] = Resources.Load("Prefabs/Gold/gem");
	}

	public void CalcBuyGoldData()
	{
		int tower = 0;

		buyGoldData = 10000000 + (tower / 10) * 10000000;
	}

	public void BuyGem(int cnt = 1) {
		Vector3 pos = new Vector3(0, 2.5f, -5);

		for(int i = 0; i < cnt; i++){
			CreateGem(pos);
		}
	}

	/// <summary>
	/// Splits buyGoldData into coins: cnt starts at value/100+1 and each tier step divides it by
	/// 10, up to tier 3. Example: 10000000 gives 100001, then 10000, 1000 and 100 at tier 3, so 100
	/// coin_3 objects of 100000 each.
	/// </summary>
	public void BuyGold()
	{
		Vector3 pos = new Vector3(Camera.main.transform.position.x, 2.5f, -5);

		decimal value = buyGoldData;

		int idx  = 0;
		int cnt  = (int)(value / 100) + 1;
		
		while(true){
			if(cnt <= 5) break;
			
			idx++;
			cnt /= 10;
			
			if(idx == 3) break;
		}
		
		// Integer division can leave 0, which would spawn nothing; the cap of 100 bounds objects
		// per purchase.
		if(cnt == 0) cnt = 1;
		
		if(cnt > 100) cnt = 100;

		for(int i = 0; i < cnt; i++){
			pos.z = -5;

			GameObject go = CObjectPool.instance.GetObject(goldObj[idx], pos, Quaternion.identity);
			go.SendMessage("SetGold", value / cnt);
		}
	}

	public void CreateGem(Vector3 pos)
	{
		// Gems use z -6, a different depth from the coins' -5.
		pos.z = -6;
		
		GameObject go = CObjectPool.instance.GetObject(goldObj[4], pos, Quaternion.identity);
		go.SendMessage("SetGold", 1m);
	}

	/// <summary>
	/// Scales the amount for difficulty and the "gold" passive, then either credits it directly or
	/// drops coins.
	/// </summary>
	public void CreateGold(Vector3 pos, decimal value){

		if(CCommon.difficulty == enumDifficulty.hard){
			// Hard gives 6.0 times the gold and normal, below, 3.0; easy keeps 1.0.
			value *= 6.0m;
		}

		if(CCommon.difficulty == enumDifficulty.normal){
			value *= 3.0m;
		}
		
		// The multiplier is 1.0 plus the passive "gold" value in percent, as every passive is read.
		// Example: value 50 gives 1.5.
		value *= 1.0m + (CCommon.GetPassiveSkillCodeValue("gold") / 100.0m);

		// Drops more than 6 units above or below the camera are credited to curGold at once, with
		// no coins spawned.
		if(Mathf.Abs(Camera.main.transform.position.y - pos.y) > 6) {
			CCommon.curGold += value;
			return;
		}

		// Tier selection: cnt starts at value/300+1 and each step divides by 20, up to tier 3.
		// Example: 600 gives cnt 3 and three coin_0 of 200; 1500 gives 6, then 0 at tier 1, raised
		// to 1, one coin_1 of 1500.
		int idx  = 0;
		int cnt  = (int)(value / (300)) + 1;

		while(true){
			if(cnt <= 3) break;

			idx++;
			cnt /= 20;

			if(idx == 3) break;
		}

		if(cnt == 0) cnt = 1;

		// At most three coins per drop; their values still sum to the full amount.
		if(cnt > 3) cnt = 3;

		for(int i = 0; i < cnt; i++){
			pos.z = -5;

			GameObject go = CObjectPool.instance.GetObject(goldObj[idx], pos, Quaternion.identity);
			go.SendMessage("SetGold", value / cnt);
		}
	}
}

public class CMinimapMode : CModeObject
{
	void Start () { }

	// Update is called once per frame
	void Update () { }

	public override void Init() {
		CUiManager.instance.SetUI(UiMode.UM_MINIMAP);
	}

	public override void Close(){}

	public override void Pause(bool isPause){}
}

/// <summary>
/// A sound prefab with a countdown that throttles how often it may play.
/// </summary>
class CSoundObject {
	public Object res;
	public float delayTime = 0;
}

public class CSoundManager : MonoBehaviour
{
	public static CSoundManager instance = null;
	
	private CSoundObject[] soundObj = new CSoundObject[5];
	
	void Awake () {
		instance = this;
	}
	
	/// <summary>
	/// Counts every sound's delay down each frame; Unity runs Start before the first Update, so the
	/// entries exist by then.
	/// </summary>
	void Update(){
		for(int i = 0; i < soundObj.Length; i++){
			soundObj[i].delayTime -= Time.smoothDeltaTime;
		}
	}

	void Start()
	{
		for(int i = 0; i < soundObj.Length; i++){
			soundObj[i] = new CSoundObject();
		}

		soundObj[(int)enumSound.drop_coin].res  = Resources.Load("Sound/sfxPrefab_dropTicket");
		soundObj[(int)enumSound.die_monster].res = Resources.Load("Sound/sfxPrefab_DieMonster");
		soundObj[(int)enumSound.die_unit].res    = Resources.Load("Sound/sfxPrefab_DieUnit");
		soundObj[(int)enumSound.get_gold].res    = Resources.Load("Sound/sfxPrefab_getGold");
		soundObj[(int)enumSound.get_ticket].res  = Resources.Load("Sound/sfxPrefab_getTicket");
	}

	/// <summary>
	/// Plays a sound only when its delay has run out, then blocks it for 0.1 s; the instance is
	/// destroyed after time seconds.
	/// </summary>
	public void Create(enumSound eft, Vector3 pos, float time = 1.0f)
    {
		if(soundObj[(int)eft].delayTime <= 0){
			soundObj[(int)eft].delayTime = 0.1f;
			
			GameObject go = (GameObject)Instantiate(soundObj[(int)eft].res, pos, Quaternion.identity);
			Destroy(go, time);
		}
	}
}

public class CTitleMode : CModeObject
{
	void Start () { }

	// Update is called once per frame
	void Update () { }

	/// <summary>
	/// Shows the intro screen on a first run and the title screen otherwise.
	/// </summary>
	public override void Init() {

		if(CCommon.isFirstRun){
			CUiManager.instance.SetUI(UiMode.UM_INTRO);
		}else{
            CUiManager.instance.SetUI(UiMode.UM_TITLE);
        }
	}

	public override void Close(){}

	public override void Pause(bool isPause){}
}

public class CTomb : MonoBehaviour {

	SpriteRenderer sr;

	int floor = 0;
	float time = 300.0f;

	/// <summary>
	/// -1 means no unit index was set, and Revive then does nothing.
	/// </summary>
	int unitIdx = -1;

	void Start()
	{ }

	void SetUnitIdx(int idx){
		unitIdx = idx;
	}

	void SetFloor(int _floor){
		floor = _floor;
	}

	/// <summary>
	/// Spawns the stored unit far off-screen, applies the stats from CCommon.unit, moves it to the
	/// tomb's position on the tomb's floor, then hides the tomb.
	/// </summary>
	public void Revive() {
		if(unitIdx == -1) return;

		Vector3 pos;
		pos.x = 999999;
		pos.y = 9999999;
		pos.z = 0;

		GameObject go = CObjectPool.instance.GetObject(CCommon.unit[unitIdx].res, pos, Quaternion.identity);

		CUnitPlayer player = go.GetComponent<CUnitPlayer>();

		player.SetLevel(CCommon.unit[unitIdx].level, CCommon.unit[unitIdx].power, CCommon.unit[unitIdx].armor, CCommon.unit[unitIdx].maxHP, CCommon.unit[unitIdx].moveSpeed, CCommon.unit[unitIdx].criticalRate, CCommon.unit[unitIdx].criticalDamage, unitIdx);
		player.SetFloor(floor);
		player.SetPosition(transform.position);
		gameObject.SetActive(false);
	}

	void OnEnable(){
		// Every activation resets the lifetime to 30 seconds, replacing the field's initial value.
		time = 30.0f;
		sr = GetComponent<SpriteRenderer>();
	}

	void Update () {

		time -= Time.smoothDeltaTime;

		// Fades out over the last 10 seconds; example: 5 seconds left gives alpha 0.5.
		if(time < 10){
			sr.color = new Color(1,1,1,(time / 10));
		}else{
			sr.color = Color.white;
		}

		if(time <= 0){
			gameObject.SetActive(false);
		}
	}
}

public class CBGTower : MonoBehaviour {

	void Start()
	{ }

	void Update () { }
}

public class CCloud : MonoBehaviour
{
	private int direction;
	private float speed = 0;
	private Vector3 position = Vector3.zero;

	/// <summary>
	/// Starts at a random point moving left (direction 1); scale sets both size and speed.
	/// </summary>
	void Start () {
		position.x = Random.Range(-8.4f, 8.4f);
		position.y = Random.Range(-8f, 8f);
		position.z = -0.1f;
		SetRandomScale();

		direction = 1;
	}

	/// <summary>
	/// Larger clouds move faster; size 3 gives speed 0.3 units per second, and a negative x scale
	/// mirrors the sprite.
	/// </summary>
	void SetRandomScale(){
		float size = Random.Range(2.0f, 5.0f);
		Vector3 scale = new Vector3(size, size, size);

		if(Random.value < 0.5f) scale.x = -scale.x;
		transform.localScale = scale;
		speed = size * 0.1f;
	}

	/// <summary>
	/// Puts the cloud back at the edge it travels from, with a new height and size.
	/// </summary>
	void Reset() {
		
		if(direction == 0){
			position.x = -8.4f;
		} else{
			position.x = 8.4f;
		}

		position.y = Random.Range(-8f, 8f);
		position.z = -0.1f;
		SetRandomScale();
	}
    

	void Update()
	{
        if (direction == 0){
            position.x += speed * Time.smoothDeltaTime;
            if (position.x > 8.4f)
            {
                Reset();
            }
        }
        else
        {
            position.x -= speed * Time.smoothDeltaTime;
            if (position.x < -8.4f)
            {
                Reset();
            }
        }

		transform.localPosition = position;
	}
}

/// <summary>
/// One tower floor: spawns its monsters on unlock, respawns them on a timer and clears them when
/// sealed or closed.
/// </summary>
public class CFloor
{
    public GameObject floorObj;
    public GameObject unlockObj;
    public GameObject sealObj;     
    
    public bool seal;
    public bool unlocked;

    private float curCreateTime = 0;
    private float maxCreateTime = 5.0f;

    private int curFloor;
    private int maxMonster = 7;

    // 층에 있는 몹
    private List<GameObject> monsterList = new List<GameObject>();

    /// <summary>
    /// Each call hides the seal; a true _lock unlocks at once without the effect, and a true _seal
    /// then seals.
    /// </summary>
    public void Init( int floor ,  bool _lock, bool _seal) {
        curFloor = floor;
        sealObj.SetActive(false);

        if(_lock)Unlock(false);
        if(_seal)Seal();
    }
    
    public bool isUnlocked(){
        return unlocked;
    }

    /// <summary>
    /// Fills the floor with maxMonster spawns at once; the floor equal to the tower's maxFloor also
    /// gets the boss.
    /// </summary>
    public void Unlock(bool effectShow = true){
        
        if(effectShow){
            CEffectManager.instance.Create(enumEffect.unlockFloor, unlockObj.transform.position, new Vector3(2.0f, 2.0f, 1.0f));
        }

        unlockObj.SetActive(false);
        unlocked = true;
        
        for(int i = 0; i < maxMonster; i++)
        {
            Create();
        }

        if(curFloor == CCommon.curTowerData.maxFloor){
            CreateBoss();
        }
    }
 
    /// <summary>
    /// Hides and forgets every monster; Update then stops respawning because seal is set.
    /// </summary>
    public void Seal(){
        seal = true;

        for (int i = 0; i < monsterList.Count; i++){
			monsterList[i].SetActive(false);
		}
		
        sealObj.SetActive(true);
        unlockObj.SetActive(false);
        monsterList.Clear();
    }

    public List<GameObject> GetMonster(){
        return monsterList;
    }

    /// <summary>
    /// After the first spawn the timer is 5 seconds, so at most one monster appears per 5 seconds
    /// while fewer than maxMonster are listed. The boss counts toward the limit.
    /// </summary>
    public void Update()
    {   
        if (seal)return;
        if (!unlocked)return;

        curCreateTime -= Time.smoothDeltaTime;
        if (curCreateTime <= 0) curCreateTime = 0;

        if (curCreateTime > 0) return;
        if (monsterList.Count >= maxMonster) return;
        curCreateTime += maxCreateTime;

        Create();
    }

    /// <summary>
    /// Removes only the first matching entry, which frees a slot for the next timed spawn.
    /// </summary>
    public void DeleteMonster(GameObject go){
        
		for(int i = 0; i < monsterList.Count; i++){
			if(monsterList[i] == go){
				monsterList.RemoveAt(i);
				break;
			}
		}
    }

    void Create()
    {   
        Vector3 pos;
        pos.x = Random.Range(-2.24f, 2.24f);
        // Floors are 1.9 units apart starting at -4.75; example: floor 2 gives y -2.85.
        pos.y = (curFloor - 1) * 1.9f - 4.75f;
        pos.z = 0;

        monsterList.Add(CGameMode.instance.CreateMonster(-1, pos, curFloor));
    }

	void CreateBoss() {
    	Vector3 pos;
    	pos.x = 1.4f;
    	pos.y = (curFloor - 1) * 1.9f - 4.75f;
    	pos.z = 0;

        GameObject go = CObjectPool.instance.GetObject(Resources.Load("Prefabs/Boss/" + CCommon.curTowerData.bossPrefabName), pos, Quaternion.identity);

    	CUnitBase unitBase = go.GetComponent<CUnitBase>();

		decimal el = CGameMode.instance.GetMonsterLevelByFloor(curFloor);
		// Passes the floor's monster level and multiples of it (x100, x10, x300) with fixed
		// values; example: level 10 gives 1000, 100 and 3000.
		unitBase.SetLevel(el, el * 100, el * 10, el * 300, 0.7f, 0.1f, 2m);
    	monsterList.Add(go);

    	go.SendMessage("SetFloor", curFloor);
	}

	/// <summary>
	/// Hides and forgets the monsters, then destroys the floor's three scene objects.
	/// </summary>
	public void Close(){
		for (int i = 0; i < monsterList.Count; i++){
			monsterList[i].SetActive(false);
		}
        monsterList.Clear();

		GameObject.Destroy(floorObj);
		GameObject.Destroy(unlockObj);
		GameObject.Destroy(sealObj);
	}
}
