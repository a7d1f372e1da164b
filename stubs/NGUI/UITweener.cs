// Stand-in for NGUI's tweens (TweenPosition, TweenScale): a play jumps straight to its end value.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public void PlayForward()
	{
		Sample(true);
	}

	public void PlayReverse()
	{
		Sample(false);
	}

	protected abstract void Sample(bool atEnd);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(bool atEnd) { transform.localPosition = atEnd ? to : from; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(bool atEnd) { transform.localScale = atEnd ? to : from; }
}
