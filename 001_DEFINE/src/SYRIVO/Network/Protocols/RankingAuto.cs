/*
 * Two requests with few fields: C2B_Ping carries nothing, and C2B2M_AskRank carries only an
 * account id.
 */
using System.Xml.Serialization;
using SYRIVO.Network.ProBase;

namespace SYRIVO.Network.Protocols
{
	public class C2B_Ping:ProtocolBase<C2B_Ping>	//データを送信。バージョン"N"
	{

	}

	//ランキングの履歴を読む（クライントがベースタグの情報
	public class C2B2M_AskRank:ProtocolBase<C2B2M_AskRank>
	{
		public long lAid;			//アカウントID
	}
}
