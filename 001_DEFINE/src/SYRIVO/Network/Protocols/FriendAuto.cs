/*
 * Friend message shapes. A gift send or a gift get starts as a C2B message that names only
 * lFriendAid. The B2M and B2C messages for the same step carry the account id or a uResult code,
 * together with the updated DB_FRIEND_DATA. The bulk claim, C2B_FriendGiftAuto, sends no fields;
 * its replies return arrays of updated friend entries, and nAddAP gives the AP gained. Every
 * reference field starts as an empty object, array or string, not null.
 */
using DEFINE;
using System.Xml.Serialization;
using SYRIVO.Network.ProBase;

namespace SYRIVO.Network.Protocols
{
	public class FriendDelete:ProtocolBase<FriendDelete>
	{
		public long lAid;			//アカウントID
		public byte cType;						//種類
		public DB_FRIEND_DATA updateFriend = new DB_FRIEND_DATA();			//削除・申請承認の場合、1entry
	}
	
	//C→B→M→B→C: フレンドプレゼントを送る
	public class C2B_FriendGiftSend: ProtocolBase<C2B_FriendGiftSend>
	{
		public long lFriendAid;		//更新対象の友達aid
	}
	public class B2M_FriendGiftSend: ProtocolBase<B2M_FriendGiftSend>
	{
		public long lAid;			//アカウントID
		public DB_FRIEND_DATA updateFriend = new DB_FRIEND_DATA();			//更新データ
	}
	public class B2C_FriendGiftSend: ProtocolBase<B2C_FriendGiftSend>
	{
		public uint uResult;	//ＲＥＳＰ
		public DB_FRIEND_DATA updateFriend = new DB_FRIEND_DATA();			//更新データ	
	}

	//C→B→C: ギフトをゲットする
	public class C2B_FriendGiftGet: ProtocolBase<C2B_FriendGiftGet>
	{
		public long lFriendAid;		//更新対象の友達aid
	}
	public class B2C_FriendGiftGet: ProtocolBase<B2C_FriendGiftGet>
	{
		public uint uResult;	//ＲＥＳＰ
		public DB_FRIEND_DATA updateFriend = new DB_FRIEND_DATA();			//更新データ
	}
	public class B2M_FriendGiftGet: ProtocolBase<B2M_FriendGiftGet>
	{
		public long lAid;			//アカウントID
		public DB_FRIEND_DATA updateFriend = new DB_FRIEND_DATA();			//更新データ
	}	

	//一括処理、ゲームモード内ギフトゲット(全一括送信)
	public class C2B_FriendGiftAuto: ProtocolBase<C2B_FriendGiftAuto>
	{
		//データ不問、3entry
	}
	public class B2C_FriendGiftAuto: ProtocolBase<B2C_FriendGiftAuto>
	{
		public uint uResult;	//ＲＥＳＰ
		public int nAddAP;      //ユーザーのAP増加数
		public DB_FRIEND_DATA[] updataFriend = new DB_FRIEND_DATA[]{};
		// 1要素：ギフトを受け取った所有者のaid
	}
	public class B2M_FriendGiftAuto: ProtocolBase<B2M_FriendGiftAuto>
	{
		public long lAid;			//B2C:aid→ M2Bサーバー操作
        public DB_FRIEND_DATA[] updataFriend = new DB_FRIEND_DATA[] { };
            //1要素：送る側のaid		
        
        public long[] sendList = new long[] { }; 
            //1要素：受け取る対象のAID(B2C:サーバー操作  M2B:オペレーターデータ)
        
	}	
	
	//基本データ
	public class DB_FRIEND_INFO:ProtocolBase<DB_FRIEND_INFO>
	{
		public long lAID;						//ユーザーのaid
		public string pName = string.Empty;						//ユーザー名
		public long lLoginTime;					//ユーザーの最後のログイン時刻
		public string pHeadPic = string.Empty;					//Race（国）のナンバリングと服装、各種管理の利便性
		/// <summary>
		/// An empty public constructor; the field initializers still run first, so both strings
		/// begin empty.
		/// </summary>
		public DB_FRIEND_INFO()
		{ }
	}
}
