using UnityEngine;

public class CShopItem : MonoBehaviour 
{
	public UILabel name;
	public UILabel info;
	UILabel priceTxt;

	public decimal price;
	public GameObject buyBtnGem;

	UIButton buyBtn;

	int num;

	// Use this for initialization
	void Start () 
	{
		InvokeRepeating("UpdateUI",0.1f,0.1f );
	}

	void UpdateUI()
	{
		if(num > 2)
		{
			return;
		}

		if( CCommon.curGem >= price )
		{
			if( num == 0 && (float)CCommon.boostSpeedTime <= 0 )
			{
				CCommon.availableFlag[3] = true;
			}
			if( num == 1 && (float)CCommon.boostExpTime <= 0 )
			{
				CCommon.availableFlag[3] = true;
			}
			if( num == 2 )
			{
				CCommon.availableFlag[3] = true;
			}
		}

	}

	// Update is called once per frame
	void Update () 
	{
		if(num > 2 &&  num < 9 )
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

			if(num == 0)
			{
				if((float)CCommon.boostSpeedTime > 0)
				{
					buyBtn.isEnabled = false;	
				}
				else
				{
					buyBtn.isEnabled = true;	
				}
			}

			if(num == 1)
			{
				if((float)CCommon.boostExpTime > 0)
				{
					buyBtn.isEnabled = false;	
				}
				else
				{
					buyBtn.isEnabled = true;	
				}
			}

			if(num == 9)
			{
				if((float)CCommon.boostFairyTime > 0)
				{
					buyBtn.isEnabled = false;	
				}
				else
				{
					buyBtn.isEnabled = true;	
				}
			}


			if(num == 2)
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

	public void SetPrice(decimal _price,int _num)
	{
		price = _price;
		num = _num;
		priceTxt = transform.FindChild("buyBtn/price").GetComponent<UILabel>();
		buyBtn = transform.FindChild("buyBtn").GetComponent<UIButton>();
		buyBtn.transform.FindChild("Label").GetComponent<UILabel>().text = CDataBase.GetText("uibuy");

		if(num == 3)
		{
			buyBtn.transform.FindChild("Label").GetComponent<UILabel>().text = CDataBase.GetText("uigetbtn");
		}

		if(num >= 3 && num < 9 )
		{
			priceTxt.text =  CCommon.iapInfoPrice[num-3];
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
