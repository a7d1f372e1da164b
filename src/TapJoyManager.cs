/*
 * Converts Tapjoy virtual currency into gems and opens the offerwall. Start only waits for a
 * connection; on connect the placement is created, every handler is subscribed and the balance is
 * read. A positive balance is saved and spent in full, and the spend response credits that saved
 * amount as gems. Earning currency or resuming the app reads the balance again, so the same chain
 * repeats.
 */
using UnityEngine;
using TapjoyUnity;

public class TapJoyManager : MonoBehaviour
{

    TJPlacement offerwallPlacement;
    /// <summary>
    /// Holds the amount being spent between the balance response and the spend response; it is zero
    /// when nothing is pending.
    /// </summary>
    int savedBalance;

    public static TapJoyManager instance = null;
    void Awake()
    {
        instance = this;
    }


    // Use this for initialization
    void Start()
    {

        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
    }


    public void HandleAwardCurrencyResponse(string currencyName, int balance)
    {
    }

    // currency reward failure
    public void HandleAwardCurrencyResponseFailure(string error)
    {
    }

    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        // A zero or negative balance starts no spend, so nothing is credited.
        if (balance > 0)
        {
            savedBalance = balance;
            Tapjoy.SpendCurrency(balance);
        }
    }

    public void HandleGetCurrencyBalanceResponseFailure(string error)
    {
    }

    public void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        // Adds the saved amount rather than the balance argument, then clears it, so a later spend
        // response without a new balance adds nothing.
        CCommon.curGem += savedBalance;
        CCommon.Save();
        savedBalance = 0;
    }

    public void HandleSpendCurrencyResponseFailure(string error)
    {
    }

    // called whenever currency has been awarded
    public void HandleEarnedCurrency(string currencyName, int amount)
    {
        Tapjoy.GetCurrencyBalance();
    }


    void OnApplicationPause(bool pauseStatus)
    {
        // Skipped until connected, since the currency handlers are subscribed only after connect.
        if (Tapjoy.IsConnected == false) return;

        if (pauseStatus == false)
        {

            Tapjoy.GetCurrencyBalance();

        }
    }

    public void HandleConnectSuccess()
    {
        // The placement exists only after a connect succeeds; ShowContent before that does
        // nothing.
        offerwallPlacement = TJPlacement.CreatePlacement("도트히어로2");
        TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
        TJPlacement.OnRewardRequest += HandleOnRewardRequest;

        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TJPlacement.OnContentReady += HandlePlacementContentReady;
        TJPlacement.OnContentShow += HandlePlacementContentShow;
        TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;

        Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
        Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;
        Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
        Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;

        Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
        // Reads the balance right away, so any balance already held is converted.
        Tapjoy.GetCurrencyBalance();
    }

    public void ShowContent()
    {
        if (offerwallPlacement == null) return;
        // The request result arrives in HandlePlacementRequestSuccess, which shows the wall only
        // if content is available.
        offerwallPlacement.RequestContent();
    }

    public void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        if (placement.IsContentAvailable())
        {
            placement.ShowContent();
        }
        else
        {
        }
    }

    public void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
    }
    public void HandlePlacementContentReady(TJPlacement placement)
    {
        if (placement.IsContentAvailable())
        {
        }
    }

    public void HandlePlacementContentShow(TJPlacement placement)
    {
    }

    public void HandlePlacementContentDismiss(TJPlacement placement)
    {
    }

    public void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest request, string productId)
    {
        // Purchase and reward requests from placement content are acknowledged without granting
        // anything here.
        request.Completed();
    }

    public void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity)
    {
        request.Completed();
    }


}
