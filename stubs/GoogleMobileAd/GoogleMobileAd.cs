// Stand-in for the Google Mobile Ad plugin: CreateAdBanner makes a banner that only remembers its position and whether it is shown.
using UnityEngine;

public enum GADBannerSize
{
	MEDIUM_RECTANGLE,
}

public static class GoogleMobileAd
{
	// Stand-in only: the banner made last (CADManager keeps its own privately).
	public static GoogleMobileAdBanner lastBanner;

	public static void Init() { }

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		lastBanner = new GoogleMobileAdBanner();
		return lastBanner;
	}
}

public class GoogleMobileAdBanner
{
	// Held only: the banner is not shown until Show is called.
	public bool ShowOnLoad = true;
	// The medium rectangle's width in pixels (300x250).
	public readonly int width = 300;
	public int x;
	public int y;

	public bool IsOnScreen { get; private set; }

	public void SetBannerPosition(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public void Show() { IsOnScreen = true; }

	public void Hide() { IsOnScreen = false; }
}
