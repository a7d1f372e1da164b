/*
 * Runs the in-game shop popup. SetShopBtn fills each CShopItem with a name, description and price
 * by position, and the button handlers spend gems on boosts or gold, or start store purchases. Gem
 * purchases check the balance and, for boosts, that none is running, then deduct, log and save.
 * Store purchases create a random payload, subscribe to the purchase-finished event and request a
 * product. The callback unsubscribes, compares the payload on Android, and credits the gem count
 * matching the product id.
 */
using UnityEngine;
using System;

public class CShopPop : MonoBehaviour 
{
	public GameObject popBg;
	public  UILabel shopPopTitle;

	/// <summary>
	/// Slot i gets tempInfo[i], tempPrice[i] and index i, and CShopItem uses that index to pick its
	/// behaviour.
	/// </summary>
	public CShopItem[] shopItem = new CShopItem[10];

	string payLoad = string.Empty;

	// Use this for initialization
	void Start () 
	{
		SetShopBtn();
		
	}

	void SetShopBtn()
	{
		// The gold line shows the same amount OnBuyGoldBtn grants: (cleared floors + 1) ×
		// goldBuyValue.
		string[] tempInfo = new string[] {	CDataBase.GetText("uishopiteminfo1"),
											CDataBase.GetText("uishopiteminfo2"),
											CDataBase.GetText("uishopiteminfo3")+" : "+CCommon.NumberToString(CCommon.GetCleardFloor() * CCommon.goldBuyValue + CCommon.goldBuyValue),
											"",
											"20% Bonus",
											"40% Bonus",
											"60% Bonus",
											"80% Bonus",
											"100% Bonus",
											CDataBase.GetText("uishopiteminfo10"), 
		};

		// Prices for indices 0, 1, 2 and 9 (5, 5, 10 and 10) match the checks in the buy handlers;
		// rows 3 to 8 display store prices instead.
		decimal[] tempPrice = new decimal[] { 5,5,10,3000,5000,10000,30000,50000,100000,10 };

		// Loops to shopItem.Length, so both local arrays need at least that many entries.
		for(int i = 0; i < shopItem.Length;i++)
		{
			shopItem[i].SetData(CDataBase.GetText("uishopitemname"+(i+1)),tempInfo[i]);
			shopItem[i].SetPrice(tempPrice[i],i);
		}


	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetActivePop()
	{
		TweenPosition 	tweenPosition 	= popBg.GetComponent<TweenPosition>();
		tweenPosition.enabled 		= true;

		shopPopTitle.text		= CDataBase.GetText("uiingamemenushop");

		// Rebuilt on every open so the gold amount reflects current progress.
		SetShopBtn();

		tweenPosition.PlayForward();
	}



	void SetInActivePop()
	{
		gameObject.SetActive(false);
	}


	public void OnCloseBtn()
	{
	
		TweenPosition 	tweenPosition 	= popBg.GetComponent<TweenPosition>();
		tweenPosition.enabled 		= true;
		tweenPosition.PlayReverse();
		// Deactivation waits 0.2 s so the reverse slide can play first.
		Invoke("SetInActivePop",0.2f);

		CCommon.isActiveShopPop = false;
	}




	public void OnBuyAutoFairyBtn()
	{
		Debug.Log("Buy Auto Fairy");

		if( CCommon.curGem < 10 )
			return;
		
		// Allowed only when no fairy boost is running; it adds 3600 seconds, one hour.
		if(CCommon.boostFairyTime >  0 )
			return;
		
		CCommon.boostFairyTime += 3600;
		CCommon.curGem -= 10;

		CCommon.Save();

		GameDataLog.instance.Push("Boost Fairy",10);
	
	}


	public void OnBuyTimeBoosterBtn()
	{
		Debug.Log("Buy Time Booster");

		if( CCommon.curGem < 5 )
			return;

		if(CCommon.boostSpeedTime >  0 )
		 	return;

		// The speed boost lasts 20 minutes (1200 s); the time is assigned, not added.
		CCommon.boostSpeedTime = 20*60;
		CCommon.curGem -= 5;

		GameDataLog.instance.Push("Boost Time",5);
		
		CCommon.Save();

	}

	public void OnBuyExpBoosterBtn()
	{
		Debug.Log("Buy Exp Booster");

		if( CCommon.curGem < 5 )
			return;

		if(CCommon.boostExpTime >  0 )
		  return;

		// The exp boost lasts 10 minutes (600 s).
		CCommon.boostExpTime = 10*60;
		CCommon.curGem -= 5;

		GameDataLog.instance.Push("Boost Exp",5);

		CCommon.Save();

	}

	public void OnBuyGoldBtn()
	{
		Debug.Log("Buy Gold");

		if( CCommon.curGem < 10 )
			return;

		int cleardFloor = CCommon.GetCleardFloor();
		// Example: with 4 cleared floors and a goldBuyValue of 100, the player gets 4 × 100 + 100
		// = 500 gold.
		CCommon.curGold += ( cleardFloor * CCommon.goldBuyValue + CCommon.goldBuyValue );
		CCommon.curGem -= 10;

		GameDataLog.instance.Push("Buy Gold",10);

		CCommon.Save();
	}


	public void OnIap1Btn()
	{
		Debug.Log("Get Free Gem");
		// Korean players get one content provider and everyone else another; no gems are credited
		// in this method.
		if( CCommon.language == (int)enumLanguage.korean )
		{
			AppJJangManager.instance.ShowContent();
		}
		else
		{
			TapJoyManager.instance.ShowContent();
		}
		
	}

	public void OnIap2Btn()
	{
		Debug.Log("Buy iap 2 ");
		
		MakePayLoad();
		// Subscribes on each press, and the callback unsubscribes itself after one result.
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;  
		SA_Singleton <UM_InAppPurchaseManager>.Instance.Purchase("gem60", payLoad);  

	}

	public void OnIap3Btn()
	{
		Debug.Log("Buy iap 3");

		MakePayLoad();
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;  
		SA_Singleton <UM_InAppPurchaseManager>.Instance.Purchase("gem140", payLoad);  
	}

	public void OnIap4Btn()
	{
		Debug.Log("Buy  iap 4");

		MakePayLoad();
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;  
		SA_Singleton <UM_InAppPurchaseManager>.Instance.Purchase("gem480", payLoad);  
	}

	public void OnIap5Btn()
	{
		Debug.Log("Buy iap 5");

		MakePayLoad();
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;  
		SA_Singleton <UM_InAppPurchaseManager>.Instance.Purchase("gem900", payLoad);  
	}

	public void OnIap6Btn()
	{
		Debug.Log("Buy iap 6");

		MakePayLoad();
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;  
		SA_Singleton <UM_InAppPurchaseManager>.Instance.Purchase("gem2000", payLoad);  
	}

	void OnPurchaseFlowFinishedAction (UM_PurchaseResult result) 
	{
		// Unsubscribes first so one result is handled only once per subscription.
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;  
		if (result.isSuccess) 
		{
			if (Application.platform == RuntimePlatform.Android) 
			{
				// On Android, a result whose payload differs from the most recently made one is
				// ignored without crediting.
				if (payLoad != result.Google_PurchaseInfo.developerPayload) 
				{
					return;
				}
			}
			
			switch (result.product.id) 
			{
			case "gem30" :
			{
				CCommon.curGem += 30;
			}
				break;
			case "gem60" :
			{
				CCommon.curGem += 60;
			}
				break;
			case "gem140" :
			{
				CCommon.curGem += 140;
			}
				break;
			case "gem480" :
			{
				CCommon.curGem += 480;
			}
				break;
			case "gem900" :
			{
				CCommon.curGem += 900;
			}
				break;
			case "gem2000" :
			{
				CCommon.curGem += 2000;
			}
				break;
			}

			// Saves only on success; an unknown product id still saves but adds nothing.
			CCommon.Save();
		} 
		else 
		{

		}
	}

	void MakePayLoad()
	{
		// Two random numbers from 10000 to 99998, for example "DH2_12345-67890". A new payload
		// replaces the old one at each purchase start.
		payLoad = "DH2_"+UnityEngine.Random.Range(10000,99999)+"-"+UnityEngine.Random.Range(10000,99999);
		
	}


}
