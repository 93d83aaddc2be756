// Stand-in for the game server's answers to the battle requests (create and finish a battle) (the server is not here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DEFINE;
using GameDataReader;
using SYRIVO.Network.Protocols;

namespace GameServerStandIn
{
	public partial class Server
	{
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
			else if (GetAP(player) < Int(stage, "cost_ap"))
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
		// and medals within the stage's ranges, the rewards its info window shows and what its box draws. A quit,
		// or a key already finished, gets no reply.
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
			a.lFullAPTime = Math.Max(a.lFullAPTime, DateTime.Now.Ticks) + Int(stage, "cost_ap") * AP_TICKS;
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
				OpenStageBox(c, player, stage, reply);
				AddCurrency(c, player, BOX_TYPE.STEEL, reply.steel);
				AddCurrency(c, player, BOX_TYPE.TECH_POINT, reply.techPoint);
				AddCurrency(c, player, BOX_TYPE.MEDALS, reply.medal);
			}
			reply.stage = record ?? new DB_STAGE_DATA();
			c.Send(reply);
			if (p.bIsWin && uStageID == (uint)STAGE.BATTLE_TEST)
				SetFlag(c, player, ACCOUNT_FLAG.BATTLE_TEST);
		}

		// Gives the stage's rewards (type1/value1 .. type5/value5, as _STAGE_ reads them: one item, piece of
		// equipment or mech, or an amount) and opens its box, into the report.
		private void OpenStageBox(Connection c, Player player, XElement stage, B2C_FinishBattle reply)
		{
			List<DB_ITEM_DATA> items = new List<DB_ITEM_DATA>();
			List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
			List<DB_MECH_DATA> mechs = new List<DB_MECH_DATA>();
			List<uint> showIDs = new List<uint>();
			List<int> showNums = new List<int>();
			List<BoxData> prizes = OpenBox((uint)Int(stage, "box_id"));
			for (int i = 1; i <= 5 && Int(stage, "type" + i) != 0; i++)
				prizes.Insert(i - 1, Reward((BOX_TYPE)Int(stage, "type" + i), Int(stage, "value" + i)));
			foreach (BoxData prize in prizes)
			{
				switch (prize.m_ItemType)
				{
					case BOX_TYPE.STEEL:
						reply.steel += prize.m_nNum;
						break;
					case BOX_TYPE.TECH_POINT:
						reply.techPoint += prize.m_nNum;
						break;
					case BOX_TYPE.MEDALS:
						reply.medal += prize.m_nNum;
						break;
					default:
						Give(c, player, prize.m_ItemType, prize.m_uXID, prize.m_nNum, items, equips, mechs);
						if (prize.m_ItemType == BOX_TYPE.ITEM)
						{
							showIDs.Add(prize.m_uXID);
							showNums.Add(prize.m_nNum);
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
	}
}
