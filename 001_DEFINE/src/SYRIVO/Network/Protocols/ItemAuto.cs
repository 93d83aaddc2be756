/*
 * Requests and replies for using items and levelling up mechs. C2B_UseItem names an item by uXid
 * and gives a count. B2C_UseItem answers with uResult, the changed items, equipment and mechs, and
 * the Ap, Point, Steel, Medal and TechPoint values. C2B_LvUpMech names the mech by lUID, and its
 * reply returns that mech's record.
 */
using System.Xml.Serialization;
using SYRIVO.Network.ProBase;

namespace SYRIVO.Network.Protocols
{
	//C→B: アイテム使用
	public class C2B_UseItem: ProtocolBase<C2B_UseItem>
	{
		public uint uXid;		//アイテムテーブルID
		public int nNum;		//アイテム数
		public bool bBeginer;	//ビギーナーボールかどうか
	}
	
	//C←B: アイテム使用応答
	public class B2C_UseItem: ProtocolBase<B2C_UseItem>
	{
		public uint uResult;	//ＲＥＳＰ
		public DB_ITEM_DATA[] items = new DB_ITEM_DATA[]{};
		public DB_EQUIP_DATA[] equips = new DB_EQUIP_DATA[]{};
		public DB_MECH_DATA[] mechs = new DB_MECH_DATA[]{};
		public int Ap;
		public int Point;
		public int Steel;
		public int Medal;
		public int TechPoint;
	}

	//メック
	//C→B: メック強化ＲＥＱ
	public class C2B_LvUpMech: ProtocolBase<C2B_LvUpMech>
	{
		public long lUID;		//メックUID
		public bool beginer;		
	}
	//C←B: メック強化ＲＥＳＰ
	public class B2C_LvUpMech: ProtocolBase<B2C_LvUpMech>
	{
		public DB_MECH_DATA mech = new DB_MECH_DATA();
		public uint uResult;		//ＲＥＳＰ
	}
}
