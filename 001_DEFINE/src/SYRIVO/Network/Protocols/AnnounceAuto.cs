/*
 * Message shapes for announcements. DB_ANNOUNCE_DATA holds one announcement's name, note, type,
 * kind, start and end days, time and day flag bits, repeat count and auto-fetch interval.
 * M2B_AnnounceServer and B2C_AnnounceServer each carry an array of these records. Both arrays
 * start empty rather than null, so a message built without data still has a zero-length list.
 */
using System.Xml.Serialization;
using SYRIVO.Network.ProBase;
using DEFINE;


namespace SYRIVO.Network.Protocols
{
	//告知
	public class DB_ANNOUNCE_DATA: ProtocolBase<DB_ANNOUNCE_DATA>
	{
		public int id;							//raw_ｻｰﾊﾞｰ上のID
		public string announce_name = string.Empty;				//施策の名称(ﾀｲﾄﾙ名)
		public string note = string.Empty;						//備考
		public byte announce_type;				//告知タイプの種類
		public long select_time;				//ｵﾍﾟﾚｰﾀが1タグを設定した時刻
		public long announce_startday;
		public long announce_endday;
		public byte announce_kind;				//ﾘﾋﾟｰﾄ入力の時、入力の種類
		public int announce_time_flag;			//flag(dt)の時のみ利用。クロック(秒単位)
		public int announce_day_flag;			//flag(dt曜日)の重複を回避の為に、ここを介す
		public int announce_times;				//回数
		public long start_time;					//ｵﾌﾟﾝ時刻
		public byte auto_announce;				//自動取得データで継続処理する場合の取得間隔
		public uint result;			//C→M→C:使用しても0
	}

	public class M2B_AnnounceServer: ProtocolBase<M2B_AnnounceServer>
	{
		public DB_ANNOUNCE_DATA[] updateData = new DB_ANNOUNCE_DATA[]{};
			//テーブル１つ
	}
	public class B2C_AnnounceServer: ProtocolBase<B2C_AnnounceServer>
	{
		public DB_ANNOUNCE_DATA[] updateData = new DB_ANNOUNCE_DATA[]{};
			//テーブル１つ
	}
}
