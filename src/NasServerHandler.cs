/*
 * Turns Nas points into gems. A positive point balance is remembered and spent in full on item
 * 550, and the purchase success credits the remembered amount, clears it, then queries points
 * again. Resuming from pause also queries, once AppJJangManager has initialised the plugin.
 */
using System;
using UnityEngine;
using Nas.Common;

public class NasServerHandler : Nas.EventHandler
{
    private int savedBalance;

    public override void OnNASWallClose()
    {
    }

    public override void OnUserPointSuccess(int point, string unit)
    {
        if (point > 0)
        {
            savedBalance = point;
            Nas.Plugin.Instance.purchaseItem("550", point);
        }
    }


    public override void OnUserPointError(int code)
    {
    }

    public override void OnPurchaseItemSuccess(string itemId, int purchaseCount, int point, string unit)
    {
        if (savedBalance > 0)
        {
            // Credits the amount saved before the purchase, not the callback's point argument.
            CCommon.curGem += savedBalance;
            CCommon.Save();
            savedBalance = 0;
            Nas.Plugin.Instance.getUserPoint();
        }
    }



    public override void OnPurchaseItemNotEnoughPoint(string itemId, int purchaseCount)
    {
    }

    public override void OnPurchaseItemError(string itemId, int purchaseCount, int errorCode)
    {
    }


    void OnApplicationPause(bool pauseStatus)
    {
        if (!AppJJangManager.init) return;

        if (pauseStatus == false)
        {

            Nas.Plugin.Instance.getUserPoint();

        }
    }
}
