/*
 * Gift message shapes. DB_SEND_GIFT_DATA describes one gift sending, with a time window and a list
 * of ids in sg_aid, and M2B_SendGiftServer carries a batch of these records. RankGift,
 * M2B_SendGiftTarget and B2C_SendGift carry gift-box entries (DB_GIFTBOX_DATA) instead; the M2B
 * one is tagged with an account id. Arrays start empty, so an unfilled list reads as zero-length.
 */
using System.Xml.Serialization;
using SYRIVO.Network.ProBase;
using DEFINE;

namespace SYRIVO.Network.Protocols
{
	//ランキング報酬
	public class RankGift: ProtocolBase<RankGift>
	{
		public DB_GIFTBOX_DATA[] Gifts = new DB_GIFTBOX_DATA[]{};
	}

	public class DB_SEND_GIFT_DATA: ProtocolBase<DB_SEND_GIFT_DATA>
	{
		public int id;			//ID
		public string sg_name = string.Empty;		//名前。なので、このtypeで分岐
		public byte sg_type;	//何が送られたかわかる
		public uint xid;		//ギフトテーブルのID
		public long startTime;	//過去データ、ログだと時間になるので。000000000→292271023045
		public long endTime;	//2012/10/09 12:12:12が時間なので保ち
		public int sg_target;	//使用しない。　TARGET_GIFT_TO_SERVERの時使う(過去データ整理用)
		public long[] sg_aid = new long[]{};	//一応ALID、時間はday。
		public uint result;		//レスポンス、サーバーだけが使う
	}
	//M→B: すべてのギフト更新（送信用）
	public class M2B_SendGiftTarget: ProtocolBase<M2B_SendGiftTarget>
	{
		public long lAid;				//アカウントID
		public DB_GIFTBOX_DATA[] updateData = new DB_GIFTBOX_DATA[]{};
			//ギフトデータ
	}
	public class M2B_SendGiftServer: ProtocolBase<M2B_SendGiftServer>
	{
		public DB_SEND_GIFT_DATA[] updateData = new DB_SEND_GIFT_DATA[]{};
			//保存データ(対象は一応識別番号に従っている)１
	}
	//C←B: ギフト情報更新
	public class B2C_SendGift: ProtocolBase<B2C_SendGift>
	{
		public DB_GIFTBOX_DATA[] updateData = new DB_GIFTBOX_DATA[]{};
			//ギフトデータ・１
	}	
}
