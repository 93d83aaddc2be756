using System.Xml.Serialization;
using SYRIVO.Network.ProBase;

namespace SYRIVO.Network.Protocols
{
	//バトル中とログアウト時に必要なセーブ通知
	public class B2M_SaveAccountFlag: ProtocolBase<B2M_SaveAccountFlag>
	{
		/// <summary>
		/// Sent during battle and at logout so the master server saves the flags.
		/// </summary>
		public long lAid;	//アカウントID
		/// <summary>
		/// A bitmask of ACCOUNT_FLAG values; several steps can be set at once.
		/// </summary>
		public long lFlag;	//対象の各フラグ
	}
	public class B2C_SaveAccountFlag: ProtocolBase<B2C_SaveAccountFlag>
	{
		public long lFlag;	//対象の各フラグ
	}	
	//C→B: ビギーナースキップ
	public class C2B_BeginerSkip: ProtocolBase<C2B_BeginerSkip>
	{
		//データなし
	}
	//C←B: ビギーナースキップ応答
	public class B2C_BeginerSkip: ProtocolBase<B2C_BeginerSkip>
	{
		public uint uResult;	//ＲＥＳＰ
		/// <summary>
		/// The flags after the skip, which also sets STEP7_SKIP among the ACCOUNT_FLAG bits.
		/// </summary>
		public long lFlag;	//フラグ通知
		/// <summary>
		/// Stage entries unlocked by skipping the beginner flow.
		/// </summary>
		public DB_STAGE_DATA[] stage = new DB_STAGE_DATA[]{};
	}
	//M→B: ビギーナースキップ通知
	public class B2M_BeginerSkip: ProtocolBase<B2M_BeginerSkip>
	{
		public long lAid;	//アカウントID
		public long lFlag;	//フラグ値
		public DB_STAGE_DATA[] stage = new DB_STAGE_DATA[]{};
	}
	//C→B: アイコン画像更新ＲＥＱ
	public class C2B_ChangeHeadPic: ProtocolBase<C2B_ChangeHeadPic>
	{
		/// <summary>
		/// Only the file name of the icon is sent, not the image data.
		/// </summary>
		public string pHeadPic = string.Empty;	//アイコン画像ファイル名
	}
	//C←B: アイコン画像更新ＲＥＳＰ
	public class B2C_ChangeHeadPic: ProtocolBase<B2C_ChangeHeadPic>
	{
		public string pHeadPic = string.Empty;	//アイコン画像ファイル名
		public uint uResult;	//ＲＥＳＰ
	}
	//B→M: アイコン画像更新通知(ページ遷移対応)
	public class B2M_ChangeHeadPic: ProtocolBase<B2M_ChangeHeadPic>
	{
		/// <summary>
		/// Tells the master server so that the new icon also appears on other pages.
		/// </summary>
		public long lAid;	//アカウントID
		public string pHeadPic = string.Empty;	//アイコン画像ファイル名
	}	
}
