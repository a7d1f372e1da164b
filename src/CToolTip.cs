/*
 * Holds a title and description for one UI element and writes them into the single shared tooltip
 * panel owned by CUiManager.instance when ActiveToolTip is called. InActiveToolTip hides that
 * panel.
 */
using UnityEngine;

public class CToolTip : MonoBehaviour {

    string toolTipTitle;
    string toolTipDescription;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetTooltip(string _toolTipTitle, string _toolTipDescription)
    {
        // Must run before ActiveToolTip, or the panel shows whatever these fields currently hold.
        toolTipTitle = _toolTipTitle;
        toolTipDescription = _toolTipDescription;
    }

    public void ActiveToolTip()
    {
        Debug.Log("Enable");
        CUiManager.instance.toolTip.SetActive(true);
        CUiManager.instance.title.text = toolTipTitle;
        CUiManager.instance.description.text = toolTipDescription;
    }

    public void InActiveToolTip()
    {
        Debug.Log("Disable");
        CUiManager.instance.toolTip.SetActive(false);
    }
}
