/*
 * Serial-number redemption shapes. DB_SerialNumber defines a campaign: its reward xid, the number
 * of uses num allows, and a window from startDay to endDay. DB_SerialNumberUsed records one use,
 * holding actid and aid along with a time and a server name. The code string travels in
 * C2B_SerialNumber, and with the account id in B2M_SerialNumber. SerialNumber_Update returns a
 * result and one gift-box entry.
 */
using System.Xml.Serialization;
using SYRIVO.Network.ProBase;

namespace SYRIVO.Network.Protocols
{
	public class DB_SerialNumber:ProtocolBase<DB_SerialNumber>
	{
		public int id;			//ID
		public string actName = string.Empty;			//施策名称
		public string note = string.Empty;			//備考
		public uint xid;		//使用できる報酬ID
		public int num;			//使用できる回数
		public long startDay;	//開始日時と認識
		public long endDay;		//開始対象期間終了(day)
		public bool serverAllow;	//サーバー内で使用するかどうか
	}
	public class DB_SerialNumberUsed:ProtocolBase<DB_SerialNumberUsed>
	{
		public int id;
		public int actid;
		public long aid;
		public long activateTime;	//運用者は感知しない。
		public string server = string.Empty;
	}	
	
	//シリアルナンバー確認
	//C→B: 通常と通常スペシャル受取りリクエスト
	public class C2B_SerialNumber: ProtocolBase<C2B_SerialNumber>
	{
		public string SerialNumber = string.Empty;
	}
	public class B2M_SerialNumber: ProtocolBase<B2M_SerialNumber>
	{
		public long lAid;	//アカウントID
		public string SerialNumber = string.Empty;
	}
	public class B2C_SerialNumber: ProtocolBase<B2C_SerialNumber>
	{
		public uint uResult;	//ＲＥＳＰ
	}
	public class SerialNumber_Update: ProtocolBase<SerialNumber_Update>
	{
		public long lAID;						//アカウントのaid
		public uint uResult;	//ＲＥＳＰ
		public DB_GIFTBOX_DATA GiftBoxData = new DB_GIFTBOX_DATA();	//更新データ
	}	
}
