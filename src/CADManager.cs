/*
 * Shows a medium-rectangle banner ad only for free builds without the purchase flag, outside the
 * Windows editor. Start creates the banner hidden, and Update shows or hides it each frame
 * according to the static mode, which other code sets.
 */
using UnityEngine;

public class CADManager : MonoBehaviour
{
    GoogleMobileAdBanner banner;

    private static CADManager instance;

    public static enumBannerMode mode = enumBannerMode.none;


    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (!CCommon.isFree || CCommon.inAppPurchase == 1)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }
        GoogleMobileAd.Init();

        banner = GoogleMobileAd.CreateAdBanner(TextAnchor.MiddleLeft, GADBannerSize.MEDIUM_RECTANGLE);


        banner.ShowOnLoad = false; // don't display the ad when it's loaded
    }

    // Update is called once per frame
    void Update()
    {
        // These guards repeat those in Start, so Update never touches banner in the cases where it
        // was never created.
        if (!CCommon.isFree || CCommon.inAppPurchase == 1)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }

        if (mode == enumBannerMode.top)
        {
            if (banner.IsOnScreen == false)
            {
                // Centres the banner horizontally at y 200; with a 1080-wide screen and a 600-wide
                // banner, x is 240, and on iPhone both halve to 120 and 100.
                float x = (Screen.width - banner.width) / 2;
                float y = 200;
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    x /= 2;
                    y /= 2;
                }

                banner.SetBannerPosition((int)x, (int)y);
                banner.Show();
            }
        }
        else
        {
            banner.Hide();
        }

    }

}
