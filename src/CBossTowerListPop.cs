/*
 * Builds the boss tower list popup. Start makes one CBossTowerListItem for each tower with a
 * positive timeLimit and lays the items out in the grid. SetActivePop slides the window in with
 * its title, and OnCloseBtn slides it out, hides it and clears CCommon.isActiveBossTowerPop.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBossTowerListPop : MonoBehaviour {
	private List<CBossTowerListItem> listItem = new List<CBossTowerListItem>();

	public GameObject listItemPrefab;
	public GameObject listItemGrid;
	public GameObject popBg;
	public UILabel listTitleTxt;
	
	public Sprite[] rewardSprSheet;

	void Start ()
	{
		for(int i = 0;i < CDataBase.tower.Count;i++)
		{
			if(CDataBase.tower[i].timeLimit <= 0)
				continue;

			AddListItem(i);
		}

	}

	void AddListItem(int towerIdx)
	{
		GameObject tempItem = Instantiate(listItemPrefab) as GameObject;
		tempItem.transform.parent = listItemGrid.transform;
		tempItem.transform.localPosition = new Vector3(0,0,0);
		tempItem.transform.localScale = new Vector3(1,1,1);
		
		CBossTowerListItem cListItem = tempItem.GetComponent<CBossTowerListItem>();
		if(cListItem)
		{
			cListItem.SetTower(towerIdx);
		}
		
		// The grid is repositioned after each item is added so the new child gets placed.
		listItemGrid.GetComponent<UIGrid>().Reposition();
	}

	public void SetActivePop()
	{
		TweenPosition tw = popBg.GetComponent<TweenPosition>();
		tw.enabled = true;

		listTitleTxt.text = CDataBase.GetText("uipopbosstowerlist");

		tw.PlayForward();
	}

	void SetInActivePop()
	{
		base.gameObject.SetActive(false);
	}

	public void OnCloseBtn()
	{
		Debug.Log("On Close Btn");

		TweenPosition tw = popBg.GetComponent<TweenPosition>();
		tw.enabled = true;
		tw.PlayReverse();
		// Deactivation waits 0.2 seconds so the reverse tween can play first.
		Invoke("SetInActivePop", 0.2f);

		CCommon.isActiveBossTowerPop = false;
	}
}
