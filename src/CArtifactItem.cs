/*
 * Shows one artifact row (icon, name, level, tooltip and gem upgrade cost) and lets the player buy
 * a level. SetArtifactData fills the row once, and UpdateArtifactData and the private setters
 * redraw it. Update re-runs SetPrice every frame, so the button state and price color follow
 * CCommon.curGem as it changes. OnUpBtn spends gems, raises the level kept in CCommon, saves, and
 * redraws through the same path.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CArtifactItem : MonoBehaviour {
	public UILabel name;
	private UI2DSprite icon;
	public UILabel lv;
	public UILabel upPrice;

	public GameObject activePanel;
	public GameObject inActivePanel;
	public GameObject upBtn;
	public UILabel inActiveMsg;

	private int artifactIndex;

	private string curName;
	private string curInfo;
	private int curGrade;
	private int maxGrade;
	private int upgradePrice;
	
	void Start ()
	{
		upBtn.transform.FindChild("Label").GetComponent<UILabel>().text = CDataBase.GetText("uiupgrade");
	}
	
	void Update ()
	{
		SetPrice(upgradePrice);
	}

	public int GetArtifactMaxLevel()
	{
		return maxGrade;
	}

	public void SetArtifactData(Sprite _icon, string _name, string _info, int _curGrade, int _maxGrade, int _artifactIndex)
	{
		// The icon must be found before UpdateArtifactData runs, because SetGrade writes the
		// tooltip onto it. artifactIndex and curInfo are set first for the same reason.
		icon = transform.FindChild("iconBg/icon").GetComponent<UI2DSprite>();
		icon.sprite2D = _icon;

		artifactIndex = _artifactIndex;
		curInfo = _info;

		UpdateArtifactData(_name, _curGrade, _maxGrade);

		if(CDataBase.artifact[artifactIndex].getStyle == 0)
		{
			inActiveMsg.gameObject.SetActive(false);
		}
		else if(CDataBase.artifact[artifactIndex].getStyle == 1)
		{
			inActiveMsg.gameObject.SetActive(true);
			int i;
			// Towers with timeLimit <= 0 are skipped without being counted, so towerOrder is the
			// position among timed towers only. rewardArtifactID is one-based, so ID 4 matches
			// index 3. If the third timed tower rewards this artifact, the message ends in 3.
			int towerOrder = 0;
			for(i = 0;i < CDataBase.tower.Count;i++)
			{
				if(CDataBase.tower[i].timeLimit <= 0)
					continue;
				else
					towerOrder++;

				if(CDataBase.tower[i].rewardArtifactID-1 == artifactIndex)
					SetInActiveMsg(CDataBase.GetText("uibosstowerclearreward")+towerOrder);
			}
		}
	}

	public void UpdateArtifactData(string _name, int _curGrade, int _maxGrade)
	{
		SetName(_name);
		SetGrade(_curGrade, _maxGrade);

		// The cost is 5 gems plus 5 for each level above 1. At level 0 or 1 the loop does not run
		// and the cost is 5; at level 3 it is 5+5+5 = 15.
		upgradePrice = 5;
		for(int i = 1;i < _curGrade;i++)
		{
			upgradePrice += 5;
		}
		SetPrice(upgradePrice);
	}

	void SetName(string _name)
	{
		curName = _name;
		name.text = curName;
	}

	void SetGrade(int _curGrade, int _maxGrade)
	{
		curGrade = _curGrade;
		maxGrade = _maxGrade;

		lv.text = "LV. "+curGrade+"/"+maxGrade;

		// Level 0 means the artifact is not owned yet, so only the inactive panel shows.
		if(curGrade == 0)
		{
			activePanel.SetActive(false);
			inActivePanel.SetActive(true);
		}
		else
		{
			activePanel.SetActive(true);
			inActivePanel.SetActive(false);

			if(_curGrade >= maxGrade) 
			{
				upBtn.SetActive(false);
				transform.FindChild("bg").GetComponent<UISprite>().color = new Color(180.0f/255.0f,240/255.0f,1,1);
			}
			else 
			{
				upBtn.SetActive(true);
				// Shared flag index 2 is set whenever an owned artifact can still be upgraded.
				CCommon.availableFlag[2] = true;//available artifact
			}
		}

		string str = curInfo;
		// The tooltip shows the total effect, which is the per-level value times the current level
		// plus the unit. For example, value 2 at level 3 gives 6 followed by the unit.
		str = str.Replace("[value]", (CDataBase.artifact[artifactIndex].value*curGrade).ToString()+CDataBase.artifact[artifactIndex].unit);
		icon.gameObject.GetComponent<CToolTip>().SetTooltip(curName, str);
	}

	void SetPrice(int _price)
	{
		upgradePrice = _price;
		upPrice.text = upgradePrice.ToString("#,##0");

		if(CCommon.curGem >= upgradePrice)
		{
			upPrice.color = new Color(1,1,1,1);
			SetEnableUpBtn(true);
		}
		else
		{
			upPrice.color = new Color(1,0,0,1);
			SetEnableUpBtn(false);
		}
	}

	public void SetInActiveMsg(string txt)
	{
		inActiveMsg.text = txt;
	}

	public void SetEnableUpBtn(bool _flag)
	{
		upBtn.GetComponent<UIButton>().isEnabled = _flag;
	}

	public void OnUpBtn()
	{
		Debug.Log("On Upgrade Artifact Btn");

		// Gems are spent only if the cost is still affordable. The level is raised in the CCommon
		// artifact record, and Calc and Save run before the row is redrawn with the new level.
		if(CCommon.curGem >= upgradePrice)
		{
			SetPrice(upgradePrice);

			GameDataLog.instance.Push("Upgrade Artifact",upgradePrice);
			CCommon.curGem -= upgradePrice;
			
			CArtifact artifact = CCommon.GetArtifactByID(CDataBase.artifact[artifactIndex].id);
			artifact.level = artifact.level+1;				
			CCommon.Calc();
			CCommon.Save();
			
			UpdateArtifactData(curName, artifact.level, CDataBase.artifact[artifactIndex].maxLevel);

			upgradePrice = 5;
			for(int i = 1;i < artifact.level;i++)
			{
				upgradePrice += 5;
			}
			SetPrice(upgradePrice);
		}
	}
}
