// Stand-in for NGUI's tweens (TweenPosition, TweenScale): a play jumps straight to its end value and remembers its direction.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	// Stand-in only: true after PlayForward, false after PlayReverse.
	public bool playedForward;

	public void PlayForward()
	{
		playedForward = true;
		Sample(true);
	}

	public void PlayReverse()
	{
		playedForward = false;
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
