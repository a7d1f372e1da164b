/*
 * Drives one shop row. SetPrice stores the row's price and index and finds its buy button and
 * price label. Update then enables or disables the button each frame from the gem balance and
 * boost timers. Indices 0, 1, 2 and 9 are gem purchases, while 3 to 8 skip Update and show store
 * prices. A repeating UpdateUI sets a shared availability flag when one of the first three gem
 * items could be bought.
 */
using UnityEngine;

public class CShopItem : MonoBehaviour 
{
	public UILabel name;
	public UILabel info;
	UILabel priceTxt;

	public decimal price;
	public GameObject buyBtnGem;

	UIButton buyBtn;

	int index;

	// Use this for initialization
	void Start () 
	{
		// Runs every 0.1 s after a 0.1 s delay; it only ever sets availableFlag[3] to true, never
		// back to false.
		InvokeRepeating("UpdateUI",0.1f,0.1f );
	}

	void UpdateUI()
	{
		if(index > 2)
		{
			return;
		}

		if( CCommon.curGem >= price )
		{
			if( index == 0 && CCommon.boostSpeedTime <= 0 )
			{
				CCommon.availableFlag[3] = true;
			}
			if( index == 1 && CCommon.boostExpTime <= 0 )
			{
				CCommon.availableFlag[3] = true;
			}
			if( index == 2 )
			{
				CCommon.availableFlag[3] = true;
			}
		}

	}

	// Update is called once per frame
	void Update () 
	{
		// Indices 3 to 8 are left alone here. SetPrice must run before the first Update so that
		// buyBtn and priceTxt exist.
		if(index > 2 &&  index < 9 )
		{
			return;
		}

		if( CCommon.curGem < price )
		{
			buyBtn.isEnabled = false;	
			priceTxt.color = Color.red;
		}
		else
		{
			priceTxt.color = Color.white;

			if(index == 0)
			{
				if(CCommon.boostSpeedTime > 0)
				{
					buyBtn.isEnabled = false;	
				}
				else
				{
					buyBtn.isEnabled = true;	
				}
			}

			if(index == 1)
			{
				if(CCommon.boostExpTime > 0)
				{
					buyBtn.isEnabled = false;	
				}
				else
				{
					buyBtn.isEnabled = true;	
				}
			}

			if(index == 9)
			{
				if(CCommon.boostFairyTime > 0)
				{
					buyBtn.isEnabled = false;	
				}
				else
				{
					buyBtn.isEnabled = true;	
				}
			}


			if(index == 2)
			{
				buyBtn.isEnabled = true;	
			}

		}
		

	
	}

	public void SetData(string _name,string _info)
	{
		name.text = _name;
		info.text = _info;
		
	}

	public void SetPrice(decimal _price,int _index)
	{
		price = _price;
		index = _index;
		priceTxt = transform.FindChild("buyBtn/price").GetComponent<UILabel>();
		buyBtn = transform.FindChild("buyBtn").GetComponent<UIButton>();
		buyBtn.transform.FindChild("Label").GetComponent<UILabel>().text = CDataBase.GetText("uibuy");

		// Index 3 gets the get-button caption instead of the buy caption.
		if(index == 3)
		{
			buyBtn.transform.FindChild("Label").GetComponent<UILabel>().text = CDataBase.GetText("uigetbtn");
		}

		// Indices 3 to 8 read a store price string from iapInfoPrice, offset so that index 3 reads
		// entry 0. Other rows format the gem price, so 10000 shows as "10,000".
		if(index >= 3 && index < 9 )
		{
			priceTxt.text =  CCommon.iapInfoPrice[index-3];
		}
		else
		{
			priceTxt.text = _price.ToString("#,##0");
		}
		
	}

	public void ActiveGemSpr(bool _flag)
	{
		buyBtnGem.SetActive(_flag);
		
	}


}
