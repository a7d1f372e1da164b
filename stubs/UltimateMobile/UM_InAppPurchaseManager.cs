// Stand-in for Ultimate Mobile's billing: the store connection fails with no products and a purchase is not paid, unless a test made the next purchase succeed.
using System;
using System.Collections.Generic;

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	private static bool succeedNext;

	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction = delegate { };
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction = delegate { };

	public List<UM_InAppProduct> InAppProducts { get; } = new List<UM_InAppProduct>();

	// Stand-in only: the next Purchase is paid, for whatever product it asks.
	public static void SucceedNextPurchase() { succeedNext = true; }

	// Stand-in only: nothing pending, nobody subscribed.
	public static void ResetStandIn()
	{
		succeedNext = false;
		OnBillingConnectFinishedAction = delegate { };
		OnPurchaseFlowFinishedAction = delegate { };
	}

	public void Init()
	{
		OnBillingConnectFinishedAction(new UM_BillingConnectionResult(false));
	}

	public void Purchase(string productId, string developerPayload)
	{
		bool paid = succeedNext;
		succeedNext = false;
		OnPurchaseFlowFinishedAction(new UM_PurchaseResult(paid, new UM_InAppProduct(productId), new GooglePurchaseTemplate(developerPayload)));
	}
}

public class UM_InAppProduct
{
	public readonly string id;
	// The store gave no price.
	public readonly string LocalizedPrice = "";

	public UM_InAppProduct(string id) { this.id = id; }
}

public class UM_BillingConnectionResult
{
	public readonly bool isSuccess;

	public UM_BillingConnectionResult(bool isSuccess) { this.isSuccess = isSuccess; }
}

public class UM_PurchaseResult
{
	public readonly bool isSuccess;
	public readonly UM_InAppProduct product;
	public readonly GooglePurchaseTemplate Google_PurchaseInfo;

	public UM_PurchaseResult(bool isSuccess, UM_InAppProduct product, GooglePurchaseTemplate info)
	{
		this.isSuccess = isSuccess;
		this.product = product;
		Google_PurchaseInfo = info;
	}
}

public class GooglePurchaseTemplate
{
	public readonly string developerPayload;

	public GooglePurchaseTemplate(string developerPayload) { this.developerPayload = developerPayload; }
}
