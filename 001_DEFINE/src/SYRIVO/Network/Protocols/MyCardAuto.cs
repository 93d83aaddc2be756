/*
 * Message shapes for paying through MyCard in two round trips. First, C2B_MyCardAskAuth sends the
 * item id xid; B2M_MyCardAskAuth adds the account id, and Return_MyCardAskAuth comes back with a
 * result and a MYCARD_AskAuth_DATA holding an AuthCode. The trade query messages then carry an
 * AuthCode. Return_MyCardTradeQuery answers with return codes, PayResult, updated point data and
 * activity data. Return_MyCardWebPayment carries the same point and activity updates for an
 * account. The other MYCARD_ classes hold their fields only as strings.
 */
using System.Xml.Serialization;
using SYRIVO.Network.ProBase;

namespace SYRIVO.Network.Protocols
{
	//MyCardAskAuth: MyCard課金認証
	public class C2B_MyCardAskAuth:ProtocolBase<C2B_MyCardAskAuth>
	{
		public uint xid;   //アイテムID
	}
	
	public class B2M_MyCardAskAuth:ProtocolBase<B2M_MyCardAskAuth>
	{
		public long aid;	//アカウントのID
		public uint xid;	//アイテム
	}
		
	public class Return_MyCardAskAuth:ProtocolBase<Return_MyCardAskAuth>
	{
		public long aid;
		public uint result;//結果
		public MYCARD_AskAuth_DATA MyCardData = new MYCARD_AskAuth_DATA();
	}
		
	
	//< MyCardAskAuth | MyCardTradeQuery > 
	public class MYCARD_AskAuth_DATA:ProtocolBase<MYCARD_AskAuth_DATA>
	{
		public string ReturnCode= string.Empty;
		public string ReturnMsg = string.Empty;
		public string AuthCode = string.Empty;
		public string TradeSeq = string.Empty;
		public string InGameSaveType = string.Empty;	//ゲームのセーブタイプ返却
	}//MyCardTradeQuery
	public class C2B_MyCardTradeQuery:ProtocolBase<C2B_MyCardTradeQuery>
	{
		public string AuthCode = string.Empty;
	}
	
	public class B2M_MyCardTradeQuery:ProtocolBase<B2M_MyCardTradeQuery>
	{
		public string AuthCode = string.Empty;
		public long aid;	//アカウントのID
	}
	
	public class Return_MyCardTradeQuery:ProtocolBase<Return_MyCardTradeQuery>
	{
		public long aid;
		public uint result;		//結果
		public string ReturnCode = string.Empty;
		public string ReturnMsg = string.Empty;
		public string PayResult = string.Empty;
		
		public DB_POINT_DATA aPointData = new DB_POINT_DATA();
		public DB_ACTIVITY_DATA[] activityData = new DB_ACTIVITY_DATA[]{};
	}	

	
	//< MyCardTradeQuery > 
	public class MYCARD_TradeQuery_DATA:ProtocolBase<MYCARD_TradeQuery_DATA>
	{
		public string ReturnCode= string.Empty;
		public string ReturnMsg = string.Empty;
		public string PayResult = string.Empty;
		public string FacTradeSeq = string.Empty;	
		public string PaymentType = string.Empty;
		/// <summary>
		/// Like every field in this class, Amount is text, so it must be parsed before any
		/// arithmetic.
		/// </summary>
		public string Amount = string.Empty;
		public string Currency = string.Empty;
		public string MyCardTradeNo = string.Empty;	//MyCard管理番号
		public string MyCardType = string.Empty;	//MyCardのタイプ
		public string PromoCode = string.Empty;
		public string SerialId = string.Empty;		//シリアル番号
	}	
	

	
	//< MyCardPaymentConfirm >
	public class MYCARD_PaymentConfirm_DATA:ProtocolBase<MYCARD_PaymentConfirm_DATA>
	{
		public string ReturnCode= string.Empty;
		public string ReturnMsg = string.Empty;
		public string FacTradeSeq = string.Empty;
		public string TradeSeq = string.Empty;
		public string SerialId = string.Empty;		//MyCardシリアル番号
	}
	
	public class Return_MyCardWebPayment:ProtocolBase<Return_MyCardWebPayment>
	{
		public long aid;
		public DB_ACTIVITY_DATA[] activityData = new DB_ACTIVITY_DATA[]{};
		public DB_POINT_DATA aPointData = new DB_POINT_DATA();
	}
}
