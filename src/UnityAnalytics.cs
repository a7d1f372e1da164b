using UnityEngine;

/// <summary>
/// Empty component. Start does nothing.
/// </summary>
public class UnityAnalytics : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
