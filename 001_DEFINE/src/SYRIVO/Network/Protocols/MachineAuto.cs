/*
 * Buying a soldier booth: the request names a soldier by uXid, and the reply returns uResult and a
 * soldier record.
 */
using System.Xml.Serialization;
using SYRIVO.Network.ProBase;

namespace SYRIVO.Network.Protocols
{
	//C→B: 機体工房ブース購入
	public class C2B_BuySoldier: ProtocolBase<C2B_BuySoldier>
	{
		public uint uXid;	//ブース購入対象ソルジャーＩＤ（id_soldier）
	}
	//C←B: 機体工房ブース購入応答
	public class B2C_BuySoldier: ProtocolBase<B2C_BuySoldier>
	{
		public DB_SOLDIER_DATA soldierData = new DB_SOLDIER_DATA();
		public uint uResult;	//ＲＥＳＰ
	}
}
