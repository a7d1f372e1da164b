// Stand-in for the Tapjoy SDK (TapjoyUnity): a currency balance (0 unless a test gives points) and an offerwall placement that opens and closes at once (app pause and resume), answering through the SDK's static events.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		private const string currencyName = "point";
		// Stand-in only: the currency's server side, kept across restarts of the game.
		public static int balance;

		public static bool IsConnected { get; private set; }

		public static event Action OnConnectSuccess;
		public static event Action<string, int> OnAwardCurrencyResponse;
		public static event Action<string> OnAwardCurrencyResponseFailure;
		public static event Action<string, int> OnSpendCurrencyResponse;
		public static event Action<string> OnSpendCurrencyResponseFailure;
		public static event Action<string, int> OnGetCurrencyBalanceResponse;
		public static event Action<string> OnGetCurrencyBalanceResponseFailure;
		public static event Action<string, int> OnEarnedCurrency;

		// Stand-in only: what the scene's Tapjoy component does at start (the example calls it after TapJoyManager's Start).
		public static void Connect()
		{
			IsConnected = true;
			OnConnectSuccess?.Invoke();
		}

		// Stand-in only: the player earns points in the offerwall.
		public static void GivePoints(int points) { balance += points; }

		// Stand-in only: a fresh start: no balance, not connected, nobody subscribed.
		public static void ResetStandIn()
		{
			balance = 0;
			IsConnected = false;
			OnConnectSuccess = null;
			OnAwardCurrencyResponse = null;
			OnAwardCurrencyResponseFailure = null;
			OnSpendCurrencyResponse = null;
			OnSpendCurrencyResponseFailure = null;
			OnGetCurrencyBalanceResponse = null;
			OnGetCurrencyBalanceResponseFailure = null;
			OnEarnedCurrency = null;
			TJPlacement.ResetStandIn();
		}

		public static void GetCurrencyBalance()
		{
			if (!IsConnected)
			{
				OnGetCurrencyBalanceResponseFailure?.Invoke("not connected");
				return;
			}
			OnGetCurrencyBalanceResponse?.Invoke(currencyName, balance);
		}

		public static void SpendCurrency(int amount)
		{
			if (!IsConnected || amount > balance)
			{
				OnSpendCurrencyResponseFailure?.Invoke(IsConnected ? "balance too low" : "not connected");
				return;
			}
			balance -= amount;
			OnSpendCurrencyResponse?.Invoke(currencyName, balance);
		}
	}

	public class TJPlacement
	{
		private bool contentReady;

		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;
		public static event Action<TJPlacement> OnRequestSuccess;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement> OnContentReady;
		public static event Action<TJPlacement> OnContentShow;
		public static event Action<TJPlacement> OnContentDismiss;

		private TJPlacement() { }

		public static TJPlacement CreatePlacement(string name) { return new TJPlacement(); }

		internal static void ResetStandIn()
		{
			OnPurchaseRequest = null;
			OnRewardRequest = null;
			OnRequestSuccess = null;
			OnRequestFailure = null;
			OnContentReady = null;
			OnContentShow = null;
			OnContentDismiss = null;
		}

		public void RequestContent()
		{
			if (!Tapjoy.IsConnected)
			{
				OnRequestFailure?.Invoke(this, "not connected");
				return;
			}
			contentReady = true;
			OnRequestSuccess?.Invoke(this);
			// Not when the success handler has already shown it.
			if (contentReady) OnContentReady?.Invoke(this);
		}

		public bool IsContentAvailable() { return contentReady; }

		// The offerwall opens over the game (the app pauses) and the player closes it at once (the
		// app resumes, and the game asks for its balance then).
		public void ShowContent()
		{
			if (!contentReady) return;
			contentReady = false;
			OnContentShow?.Invoke(this);
			StandIn.ApplicationPause(true);
			StandIn.ApplicationPause(false);
			OnContentDismiss?.Invoke(this);
		}
	}

	// The offerwall never asks for purchases or rewards here; the class is what the game's handlers take.
	public class TJActionRequest
	{
		public void Completed() { }
	}
}
