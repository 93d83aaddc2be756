using System.Xml.Serialization;
using SYRIVO.Network.ProBase;
using DEFINE;

namespace SYRIVO.Network.Protocols
{
	//C→B→M   ランダムフレンド	更新
	public class C2B_FriendRandomRefresh: ProtocolBase<C2B_FriendRandomRefresh>
	{
		//データ必要ない
	}
	/// <summary>
	/// The battle server adds the account aid, because the client request carries no data.
	/// </summary>
	public class B2M_FriendRandomRefresh: ProtocolBase<B2M_FriendRandomRefresh>
	{
		public long lAid;			//アカウントID
	}//M→B	ランダムフレンドリスト
	public class FriendRandomData_Refresh: ProtocolBase<FriendRandomData_Refresh>
	{
		public long lAID;			//アカウントのaid
		/// <summary>
		/// Stored time of the last random-friend refresh, used when handling errors.
		/// </summary>
		public long lRefreshFriendRandomTime;	//ランダムフレンドリストの時間(エラー処理用で時刻が使用)
		/// <summary>
		/// One array with two uses: on the way to the master it is saved, on the way to the client
		/// it is applied.
		/// </summary>
		public FRIEND_RANDOM_DATA[] updateData = new FRIEND_RANDOM_DATA[]{};	//更新データ。B2Mは保存用、B2Cは更新用データ
	}	//M→B	ランダムフレンドリスト
	/// <summary>
	/// Removes one account (removeAid) from the random-friend list of lAID.
	/// </summary>
	public class FriendRandomData_Remove: ProtocolBase<FriendRandomData_Remove>
	{
		public long lAID;			//アカウントのaid
		public long removeAid;
	}
	
	//C→B→M   ランダムフレンド			雙方	招待
	public class C2B_FriendRandomInvite: ProtocolBase<C2B_FriendRandomInvite>
	{
		public long lFriendAid;		//更新対象の友達aid
		public string pName = string.Empty;					//送.名前
	}
	/// <summary>
	/// Forwarded invite with the sender's aid added by the battle server.
	/// </summary>
	public class B2M_FriendRandomInvite: ProtocolBase<B2M_FriendRandomInvite>
	{
		public long lAid;			//アカウントID
		public long lFriendAid;		//更新対象の友達aid
		public string pName = string.Empty;					//送. 名前
	}
	/// <summary>
	/// Reply to an invite, routed back by lAid, with the RESP result and the sender name.
	/// </summary>
	public class FriendRandomInvite: ProtocolBase<FriendRandomInvite>
	{
		public long lAid;			//アカウントID
		public long lFriendAid;		//更新対象の友達aid
		public string pName = string.Empty;					//送. 名前
		public uint uResult;	//ＲＥＳＰ
	}
}
