using System.Xml.Serialization;
using SYRIVO.Network.ProBase;

namespace SYRIVO.Network.Protocols
{
	//C→B: ソルジャーランクアップ
	public class C2B_SoldierRankLvUp: ProtocolBase<C2B_SoldierRankLvUp>
	{
		/// <summary>
		/// Instance uid of the soldier being ranked up.
		/// </summary>
		public long lUID;	//対象ＵＩＤ
	}
	//C←B: ソルジャーランクアップ応答
	public class B2C_SoldierRankLvUp: ProtocolBase<B2C_SoldierRankLvUp>
	{
		//表示無しパラメータ　：　ＲＥＳＰ 

		public DB_SOLDIER_DATA soldierData = new DB_SOLDIER_DATA();
		/// <summary>
		/// Items changed by the rank-up, such as consumed materials.
		/// </summary>
		public DB_ITEM_DATA[] itemData = new DB_ITEM_DATA[]{};
		public uint uResult;	//ＲＥＳＰ
	}	
    //对战记录
    public class BattleRecord : ProtocolBase<BattleRecord>
    {
        /// <summary>
        /// Frame on which the action happens; an ACTION_TYPE value tells whether it applies at once
        /// or later.
        /// </summary>
        public int nFrame;          //行动发生帧
        public byte cActionType;    // 行动类型 0为立即生效 1为延时生效
        public long lValue;         //伤害值
    }
}
