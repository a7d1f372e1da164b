// Stand-in for NGUI's input widgets (UIButton, UISlider, UIToggle): they hold the state the code sets; taps arrive as messages (the example's `send`).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
}

public class UISlider : MonoBehaviour
{
	// 0..1, the gauge's fill.
	public float value = 1f;
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}
