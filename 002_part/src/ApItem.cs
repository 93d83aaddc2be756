/*
 * Row showing an icon, an AP amount text from string 341, and a button. One SetData overload
 * builds a point icon and shows a price with a coin icon. The other shows an item, how many the
 * player holds, and a button label from string 105.
 */
using UnityEngine;
using SYRIVO.Network.Protocols;
using Newtonsoft.Json;
using IFacebook;

public class ApItem : GeneralObj
{
	public UILabel ItemCount;
	public UILabel AmountOfAp;
	public UILabel BtnText;
	public GameObject coinIconObj;

	public GameObject Btn;
	public Transform IconTransfrom;
	private uint id;

	public void SetData(string IconName, string APamount, int itemCount = 0, int nPrice = 0,uint uXid =0)
	{
		Obj obj = CreateObj<Obj>(IconTransfrom, ObjectReferences.g_Obj);

		obj.SetPoint();			
			
		obj.ObjShow();
	
		AmountOfAp.text = GameDataReader._STRINGDATA_.GetString(341, APamount);

		BtnText.text = nPrice.ToString();
		coinIconObj.SetActive(true);
	}

	public void SetData(uint itemID)
	{
		this.id = itemID;
		var iconSet = GameDataReader.XmlData<uint,GameDataReader._ITEM_>.GetData(itemID);
		var itemAmount = GData.g_PlayerData.GetItemNum(itemID);
		Obj obj = CreateObj<Obj>(IconTransfrom, ObjectReferences.g_Obj);
		obj.SetData(iconSet,itemAmount.ToString());
		// ItemCount is pointed at the icon's count label, so Refresh rewrites the count shown on
		// the icon for id.
		this.ItemCount = obj.m_Num;
		obj.ObjShow();
		
		AmountOfAp.text = GameDataReader._STRINGDATA_.GetString(341, iconSet.nValue1);
		
		ItemCount.text = itemAmount.ToString();
		BtnText.transform.localPosition = new Vector3(0f, 0f, -50f);
		BtnText.text = GameDataReader._STRINGDATA_.GetString(105);
		// With none held, the button is grayed and its UIButton is disabled.
		if (itemAmount == 0)
		{
			Btn.GetComponent<UISprite>().Gray(true);
			Btn.GetComponent<UIButton>().enabled = false;
		}
	}

	public override void Refresh ()
	{
		base.Refresh ();
		this.ItemCount.text =  GData.g_PlayerData.GetItemNum(id).ToString(); 

	}
}
