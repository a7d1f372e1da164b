/*
 * Fills the loading screen's two labels once at start: a fixed heading text and one tip picked at
 * random from fifteen numbered text keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CLoadingUI : MonoBehaviour
{
	public UILabel tipTxt;
	public UILabel tip;

    // Use this for initialization
    void Start()
    {
		tipTxt.text = CDataBase.GetText ("uiloadingtip");

		tip.text = GetTipsText ();
    }

    // Update is called once per frame
    void Update()
    {

    }

	string GetTipsText()
	{
		List<string> tips = new List<string>();
		for (int i = 0; i < 15; i++) {
			tips.Add (CDataBase.GetText ("uiloadingtip" + (i + 1)));
		}

		// The integer Random.Range excludes its upper bound, so the index runs 0 to 14 and each of
		// the fifteen tips is equally likely.
		return tips [UnityEngine.Random.Range(0, tips.Count)];
	}
}
