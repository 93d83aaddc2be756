// Stand-in for the game server's answers to the battle requests (create and finish a battle) (the server is not here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DEFINE;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
		// One AP comes back every 3 minutes (PlayerDataCache.GetAP), in DateTime ticks.
		private const long AP_RECOVER_TICKS = 1800000000L;

		private class OpenBattle
		{
			public Player m_Player;
			public XElement m_Stage;
		}

		// Battles created and not yet finished, by the lKey B2C_CreateBattle gave.
		private readonly Dictionary<long, OpenBattle> m_Battles = new Dictionary<long, OpenBattle>();

		private void AddBattleHandlers()
		{
			m_Received.OnC2B_CreateBattleReceived += OnC2B_CreateBattle;
			m_Received.OnC2B_FinishBattleReceived += OnC2B_FinishBattle;
		}

		// A battle from a map stage (uKey is the map object id): its stage, random seeds and the battle's key.
		private void OnC2B_CreateBattle(object e, C2B_CreateBattle p)
		{
			Player player = GetPlayer(e);
			if (player == null)
				return;
			B2C_CreateBattle reply = new B2C_CreateBattle() { uKey = p.uKey };
			XElement map = p.GetSetSourceType == C2B_CreateBattle.SOURCE_TYPE.MAP ? Row("mapset", p.uKey) : null;
			XElement stage = map == null || Int(map, "obj_type") != (int)MAP_OBJ_TYPE.STAGE_BTN ? null : Row("stage", (uint)Int(map, "value1"));
			DB_STAGE_DATA record = stage == null ? null : player.m_Stages.Find(r => r.uXID == (uint)Int(stage, "id"));
			if (stage == null)
				reply.uResult = (uint)RESULT.DATA_ERROR;
			else if (Str(map, "value2").Split(',').Any(s => s != string.Empty && s != "0" && !player.m_Stages.Exists(r => r.uXID.ToString() == s)))
				reply.uResult = (uint)RESULT.NO_PRE_STAGE;
			else if (BattleApNow(player) < Int(stage, "cost_ap"))
				reply.uResult = (uint)RESULT.NO_AP;
			else if (record != null && record.nAttackTimes >= Int(stage, "times"))
				reply.uResult = (uint)RESULT.BATTLE_TIMES_LIMIT;
			else
			{
				reply.uStageID = (uint)Int(stage, "id");
				reply.nSeedA = m_Random.Next(1, int.MaxValue);
				reply.nSeedB = m_Random.Next(1, int.MaxValue);
				do
					reply.lKey = m_Random.NextInt64(1, long.MaxValue);
				while (m_Battles.ContainsKey(reply.lKey));
				m_Battles[reply.lKey] = new OpenBattle() { m_Player = player, m_Stage = stage };
			}
			((Connection)e).Send(reply);
		}

		// The first finish of a battle takes its AP; a win counts the stage cleared and gives steel, tech points
		// and medals within the stage's ranges and what its box draws. A quit, or a key already finished, gets no reply.
		private void OnC2B_FinishBattle(object e, C2B_FinishBattle p)
		{
			Connection c = (Connection)e;
			Player player = GetPlayer(e);
			OpenBattle battle;
			if (player == null || !m_Battles.TryGetValue(p.lKey, out battle) || battle.m_Player != player)
				return;
			m_Battles.Remove(p.lKey);
			XElement stage = battle.m_Stage;
			DB_ACCOUNT_DATA a = player.m_Account;
			a.lFullAPTime = Math.Max(a.lFullAPTime, DateTime.Now.Ticks) + Int(stage, "cost_ap") * AP_RECOVER_TICKS;
			c.Send(new SaveAP() { lFullApTime = a.lFullAPTime });
			if (p.bIsQuit)
				return;

			uint uStageID = (uint)Int(stage, "id");
			DB_STAGE_DATA record = player.m_Stages.Find(r => r.uXID == uStageID);
			B2C_FinishBattle reply = new B2C_FinishBattle() { bIsWin = p.bIsWin };
			if (p.bIsWin)
			{
				if (record == null)
				{
					record = new DB_STAGE_DATA() { lUID = NewUID(), lAid = player.lAID, uXID = uStageID };
					player.m_Stages.Add(record);
				}
				record.nAttackTimes++;
				record.nTotalTimes++;
				reply.steel = m_Random.Next(Int(stage, "steel_min"), Int(stage, "steel_max") + 1);
				reply.techPoint = m_Random.Next(Int(stage, "tech_min"), Int(stage, "tech_max") + 1);
				reply.medal = m_Random.Next(Int(stage, "medal_min"), Int(stage, "medal_max") + 1);
				OpenStageBox(c, player, Row("openbox", (uint)Int(stage, "box_id")), reply);
				AddCurrency(c, player, BOX_TYPE.STEEL, reply.steel);
				AddCurrency(c, player, BOX_TYPE.TECH_POINT, reply.techPoint);
				AddCurrency(c, player, BOX_TYPE.MEDALS, reply.medal);
			}
			reply.stage = record ?? new DB_STAGE_DATA();
			c.Send(reply);
			if (p.bIsWin && uStageID == (uint)STAGE.BATTLE_TEST)
				SaveBeginerFlag(c, player, ACCOUNT_FLAG.BATTLE_TEST);
		}

		// Draws open_num_min..max entries by prob (box_type 2: each entry once) into the report.
		private void OpenStageBox(Connection c, Player player, XElement box, B2C_FinishBattle reply)
		{
			if (box == null)
				return;
			List<int> entries = Enumerable.Range(1, 63).TakeWhile(i => Int(box, "type" + i) != 0).Where(i => Int(box, "prob" + i) > 0).ToList();
			List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
			List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
			List<DB_MECH_DATA> mechs = new List<DB_MECH_DATA>();
			List<uint> showIDs = new List<uint>();
			List<int> showNums = new List<int>();
			int nOpen = m_Random.Next(Int(box, "open_num_min"), Int(box, "open_num_max") + 1);
			for (int n = 0; n < nOpen && entries.Count > 0; n++)
			{
				int nRoll = m_Random.Next(entries.Sum(i => Int(box, "prob" + i)));
				int nPick = entries.First(i => (nRoll -= Int(box, "prob" + i)) < 0);
				if (Int(box, "box_type") == (int)GameDataReader._OPENBOX_.OPEN_TYPE.NOT_REPEAT)
					entries.Remove(nPick);
				BOX_TYPE eType = (BOX_TYPE)Int(box, "type" + nPick);
				uint uID = (uint)Int(box, "id" + nPick);
				int nNum = box.Attribute("num" + nPick) == null ? 1 : Int(box, "num" + nPick);
				switch (eType)
				{
					case BOX_TYPE.STEEL:
						reply.steel += nNum;
						break;
					case BOX_TYPE.TECH_POINT:
						reply.techPoint += nNum;
						break;
					case BOX_TYPE.MEDALS:
						reply.medal += nNum;
						break;
					default:
						Give(c, player, eType, uID, nNum, items, equips, mechs);
						if (eType == BOX_TYPE.ITEM)
						{
							showIDs.Add(uID);
							showNums.Add(nNum);
						}
						break;
				}
			}
			reply.items = items.ToArray();
			reply.equips = equips.ToArray();
			reply.mechs = mechs.ToArray();
			reply.showItemID = showIDs.ToArray();
			reply.showItemNum = showNums.ToArray();
		}

		// The AP now: the cap (60 plus the AP_LIMIT shop rows bought) less one a 3 minutes still to wait.
		private static int BattleApNow(Player player)
		{
			int nMax = 60 + player.m_Shops.Sum(s =>
			{
				XElement row = Row("shop", s.uXID);
				return row != null && Int(row, "type") == (int)SHOP_TYPE.AP_LIMIT ? Int(row, "type_value") * s.nNum : 0;
			});
			long lRest = player.m_Account.lFullAPTime - DateTime.Now.Ticks;
			return lRest <= 0 ? nMax : nMax - (int)((lRest + AP_RECOVER_TICKS - 1) / AP_RECOVER_TICKS);
		}
	}
}
