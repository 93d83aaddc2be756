/*
 * One message that carries the whole game state for account lAid. It holds one array per kind of
 * record, from friends, teams and items through mechs, stages, quests and equipment to
 * announcements and random friends. It also holds single equip and stage rank records and
 * lNewLoginTime. The fields run from updateData1 to updateData23 with no updateData4, so the
 * number does not count the arrays. Every array starts empty and each rank record starts as a new
 * object, so a freshly built message has no null parts.
 */
using System.Xml.Serialization;
using SYRIVO.Network.ProBase;

namespace SYRIVO.Network.Protocols
{
	//全情報更新
	public class Update_AllGame_DATA: ProtocolBase<Update_AllGame_DATA>
	{
		public long lAid;						//アカウントID
		public FBFRIEND_DATA[] updateData1 = new FBFRIEND_DATA[]{};	//更新データ
		public DB_DRAWRECORD_DATA[] updateData2 = new DB_DRAWRECORD_DATA[]{};	
		public DB_TEAM_DATA[] updateData3 = new DB_TEAM_DATA[]{};	
		public DB_ITEM_DATA[] updateData5 = new DB_ITEM_DATA[]{};	
		public DB_MECH_DATA[] updateData6 = new DB_MECH_DATA[]{};	
		public DB_STAGE_DATA[] updateData7 = new DB_STAGE_DATA[]{};	
		public DB_SHOP_DATA[] updateData8 = new DB_SHOP_DATA[]{};	
		public DB_QUEST_DATA[] updateData9 = new DB_QUEST_DATA[]{};	
		public DB_ACTIVITY_DATA[] updateData10 = new DB_ACTIVITY_DATA[]{};	
		public DB_MACHINE_DATA[] updateData11 = new DB_MACHINE_DATA[]{};	
		public DB_SOLDIER_DATA[] updateData12 = new DB_SOLDIER_DATA[]{};	
		public DB_LOG_QUEST[] updateData13 = new DB_LOG_QUEST[]{};	
		public DB_EXCHANGE_DATA[] updateData14 = new DB_EXCHANGE_DATA[]{};	
		public DB_EQUIP_DATA[] updateData15 = new DB_EQUIP_DATA[]{};	
		public DB_GIFTBOX_DATA[] updateData16 = new DB_GIFTBOX_DATA[]{};	
		public DB_ANNOUNCE_DATA[] updateData17 = new DB_ANNOUNCE_DATA[]{};	
		public DB_TECH_DATA[] updateData18 = new DB_TECH_DATA[]{};	
		public DB_INVITE_RECORD[] updateData19 = new DB_INVITE_RECORD[]{};	
		public DB_FRIEND_DATA[] updateData20 = new DB_FRIEND_DATA[]{};
		public FRIEND_RANDOM_DATA[] updateData21 = new FRIEND_RANDOM_DATA[]{};
        public DB_EQUIP_RANK_DATA updateData22 = new DB_EQUIP_RANK_DATA();//装備の履歴
        public DB_STAGE_RANK_DATA updateData23 = new DB_STAGE_RANK_DATA();//ステージの履歴
		public long lNewLoginTime;				//1回前に最後にログインしている時間
		}
}
