/*
 * Defines the game's table record types: each class reads one row's columns through the XmlData
 * base getters, mostly in field initializers, and some constructors also parse numbered column
 * groups that stop at the first empty slot. Several types turn those groups into weighted tables
 * and draw from them with BT.Utility.GetRandomIndex. _TECH_, _BODY_TRANSFORM_ and _EQUIPSET_
 * replace the base reader so that several rows with one key merge into the first object stored for
 * that key. _ITEM_ also fills static lists as rows are built, so ClearData must run before rows
 * are read again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BT;

namespace GameDataReader
{
	/// <summary>
	/// One exchange offer: what is given (type, value), what is required (type, id, amount), a
	/// limit and a store page. Enum values are read as Int32 and narrowed to byte before the cast.
	/// </summary>
	public class _EXCHANGE_ : XmlData<_EXCHANGE_>
	{
		public readonly DEFINE.BOX_TYPE m_eGetType = (DEFINE.BOX_TYPE)(byte)GetInt("get_type");
		public readonly UInt32 m_uGetValue = GetUInt("get_value");
		public readonly DEFINE.BOX_TYPE m_eNeedType = (DEFINE.BOX_TYPE)(byte)GetInt("exchange_type");
		public readonly UInt32 m_uNeedID = GetUInt("exchange_id");
		public readonly Int32 m_nNeedValue = GetInt("exchange_value");
		public readonly Int32 m_nExchangeLimit = GetInt("limit");
		public readonly DEFINE.BOX_TYPE_EXCHANGE m_PageType = (DEFINE.BOX_TYPE_EXCHANGE)(byte)GetInt("store_page");

		/// <summary>
		/// Builds a display label for the granted reward. Items and equipment use the target
		/// record's name. Currency types join a string-table label with the amount. Any other type
		/// gives an empty string.
		/// </summary>
		public string GetComment()
		{
			switch(m_eGetType)
			{
				case DEFINE.BOX_TYPE.ITEM:
					return _ITEM_.GetData(m_uGetValue).pName;
				case DEFINE.BOX_TYPE.EQUIP:
					return _EQUIP_.GetData(m_uGetValue).pName;
				case DEFINE.BOX_TYPE.MECH:
					// Mech rewards look up the enemy one id above the stored value; a value of 100
					// reads enemy 101.
					return _ENEMY_.GetData(m_uGetValue+1).pName;
				case DEFINE.BOX_TYPE.MEDALS:
					return _STRINGDATA_.GetString(DEFINE.ID_STRING._000224) + m_uGetValue;
				case DEFINE.BOX_TYPE.POINT:
					return _STRINGDATA_.GetString(DEFINE.ID_STRING._000225) + m_uGetValue;
				case DEFINE.BOX_TYPE.STEEL:
					return _STRINGDATA_.GetString(DEFINE.ID_STRING._000222) + m_uGetValue;
				case DEFINE.BOX_TYPE.TECH_POINT:
					return _STRINGDATA_.GetString(DEFINE.ID_STRING._000223) + m_uGetValue;
				default:
					return string.Empty;
			}
		}
	}

	public class _PO_ : XmlData<_PO_>
	{
		public readonly Single fCountdown = GetFloat("countdown");
		/// <summary>
		/// Maps enemy id to weight, filled from up to ten enemyN/probN pairs.
		/// </summary>
		public readonly Dictionary<UInt32,Int32> enemySets = new Dictionary<uint,Int32>();

		public _PO_()
		{
			for(int i = 1; i <= 10; i++)
			{
				// Reading stops at the first zero id, so slots after a gap are never read. A
				// repeated id overwrites the earlier weight.
				var uID = GetUInt(string.Format("enemy{0}", i));

				if(uID == 0)
				{
					break;
				}

				enemySets[uID] = GetInt(string.Format("prob{0}", i));
			}
		}

		/// <summary>
		/// Picks one enemy id by weight using the caller's Random. The index from GetRandomIndex is
		/// applied with ElementAt, which works because a Dictionary's Values list and its own
		/// enumeration share one order. The true flag is the one _OPENBOX_ passes for REPEAT boxes.
		/// </summary>
		public UInt32 GetID(Random r)
		{
			return enemySets.ElementAt(BT.Utility.GetRandomIndex(r,enemySets.Values.ToList(),true,1)[0]).Key;
		}
	}


	public class _ASSEMBLY_ : XmlData<_ASSEMBLY_>
	{
		public readonly UInt32 uXID = GetUInt("create_id");
		public readonly List<UInt32> NeedIDs = new List<uint>();
		public readonly Single fRange = GetFloat("range");

		/// <summary>
		/// Collects up to three required ids. The early return ends the constructor at the first
		/// zero, so NeedIDs holds only the leading non-zero ids.
		/// </summary>
		public _ASSEMBLY_()
		{
			for(Int32 i = 1; i <= 3; ++i)
			{
				var uValue = GetUInt("need_id" + i);

				if(uValue <= 0)
					return;

				NeedIDs.Add(uValue);
			}
		}
	}

	public class _ENEMY_ : XmlData<_ENEMY_>
	{
		public readonly Single fPosX = GetFloat("pos");
		public readonly UInt32 uSpineID = GetUInt("spine");
		public readonly DEFINE.ARMS arms = (DEFINE.ARMS)GetInt("arms");
		public readonly string pName = GetString("name");
		public readonly UInt32 uTerrain = GetUInt("terrain");
		public readonly DEFINE.WEAPON_TYPE weaponType = (DEFINE.WEAPON_TYPE)GetInt("weapon_type");
		public readonly DEFINE.ARMOR_TYPE armorType = (DEFINE.ARMOR_TYPE)GetInt("armor_type");
		public readonly Int32 nCostGo = GetInt("cost");
		public readonly Int32 nCountdown = GetInt("countdown");
		public readonly UInt32 uNormalSkill = GetUInt("normal_skill");
		public readonly UInt32 uAttackSkill = GetUInt("attack_skill");
		public readonly UInt32 uPassiveSkill = GetUInt("passive_skill");
		public readonly string pComment = GetString("comment");

		public readonly DEFINE.MECH_TYPE mechType = (DEFINE.MECH_TYPE)GetInt("mech_type");
		public readonly Int32 nHp = GetInt("hp");
		public readonly Int32 nMoveSpeed = GetInt("move_speed");
		public readonly Int32 nCriticalProb = GetInt("critical_prob");
		public readonly Int32 nCriticalDamage = GetInt("critical_damage");
		public readonly Int32 nAtk = GetInt("atk");
		public readonly Int32 nDef = GetInt("def");
		public readonly UInt32 uAssembly = GetUInt("assembly");
		public readonly Int32 nLvUpCostSteel = GetInt("lvup_cost");
	}
	
	/// <summary>
	/// One tech level. Rows that share a key are kept as levels of one tech in a level-keyed
	/// collection.
	/// </summary>
	public class _TECH_ : XmlData<_TECH_>
	{
		public readonly string pName = GetString("name");
		public readonly string pPicID = GetString("pic");
		public readonly DEFINE.TECH_TYPE techType = (DEFINE.TECH_TYPE)GetInt("tech_type");
		public readonly byte cLevel = GetByte("level");
		public readonly Single fValue = GetFloat("value");
		public readonly Int32 nTechPoint = GetInt("tech_point");

		public readonly Int32 nPosX;
		public readonly Int32 nPosY;
		public readonly UInt32 uPreTech1;
		public readonly UInt32 uPreTech2;
		public readonly byte cPreLv1;
		public readonly byte cPreLv2;

		public readonly string pComment = GetString("comment");

		private Dictionary<byte,_TECH_> m_TechCol = new Dictionary<byte, _TECH_>();

		/// <summary>
		/// Field initializers run before this body. Both columns are "a,b" pairs: position becomes
		/// X,Y, and each condition becomes a prerequisite tech id and level. An empty column leaves
		/// both values at 0.
		/// </summary>
		public _TECH_()
		{
			if(!string.IsNullOrEmpty(GetString("position")))
			{
				var values = GetString("position").Split(',');
				nPosX = Int32.Parse(values[0]);
				nPosY = Int32.Parse(values[1]);
			}

			if(GetString("condition1") != string.Empty)
			{
				var vValues = GetString("condition1").Split(',');
				uPreTech1 = UInt32.Parse(vValues[0]);
				cPreLv1 = byte.Parse(vValues[1]);
			}

			if(GetString("condition2") != string.Empty)
			{
				var vValues = GetString("condition2").Split(',');
				uPreTech2 = UInt32.Parse(vValues[0]);
				cPreLv2 = byte.Parse(vValues[1]);
			}
		}

		/// <summary>
		/// Hands the base reader this class's Read, so each row is routed through the merge below
		/// rather than the default storage.
		/// </summary>
		new public static void Reader(string pFileName)
		{
			System.Console.WriteLine("Read : {0}", pFileName);
			XmlData<UInt32, _TECH_>.Reader(pFileName, KeyFunc, Read);
		}

		/// <summary>
		/// Rows with key 0 are skipped. The first row read for a key becomes the stored entry.
		/// Every row, the first included, then takes over that entry's collection and registers
		/// itself under its level. For rows with key 5 at levels 1, 2 and 3, m_Datas[5] is the
		/// level-1 object, and all three objects share the collection {1,2,3}.
		/// </summary>
		new protected static void Read()
		{
			if(m_Key == 0)
			{
				return;
			}

			_TECH_ TempData = new _TECH_();

			if(!m_Datas.ContainsKey(m_Key))
			{
				m_Datas.Add(m_Key,TempData);
			}

			// Sharing the dictionary lets any level object reach its siblings, which GetNext
			// needs. For the first row this line assigns the object its own collection.
			TempData.m_TechCol = m_Datas[m_Key].m_TechCol;
			m_Datas[m_Key].Combine(TempData);
		}

		/// <summary>
		/// A later row with the same level replaces the earlier one.
		/// </summary>
		void Combine(_TECH_ aData)
		{
			m_TechCol[aData.cLevel] = aData;
		}

		/// <summary>
		/// Returns null when that level is not in the shared collection.
		/// </summary>
		public _TECH_ GetTech(byte cLv)
		{
			_TECH_ pRet = null;
			m_TechCol.TryGetValue(cLv,out pRet);
			return pRet;
		}

		/// <summary>
		/// Returns null when either the key or the level is missing.
		/// </summary>
		public static _TECH_ GetData(UInt32 uXid, byte cLv)
		{
			var data = GetData(uXid);

			if(data != null)
			{
				return data.GetTech(cLv);
			}

			return data;
		}

		/// <summary>
		/// Level 2 returns level 3 from the same tech, or null after the last level.
		/// </summary>
		public _TECH_ GetNext()
		{
			return GetTech((byte)(this.cLevel + 1));
		}

		public Dictionary<byte,_TECH_> GetAll()
		{
			return m_TechCol;
		}

	}
	
	public class _BODY_TRANSFORM_ : XmlData<_BODY_TRANSFORM_>
	{
		/// <summary>
		/// Maps transform type to a value-to-weight table. Rows with the same key each add one
		/// type.
		/// </summary>
		public readonly Dictionary<DEFINE.BODY_TRANSFORM_TYPE, Dictionary<int,int>> m_Prob = new Dictionary<DEFINE.BODY_TRANSFORM_TYPE, Dictionary<int, int>>();

		public _BODY_TRANSFORM_()
		{
			var temp = new Dictionary<int, int>();

			// Reads up to 60 pairs and stops at the first weight that is not positive. Each weight
			// is stored under its value column, so a repeated value keeps the later weight.
			for(int i = 1; i <= 60; ++i)
			{
				var prob = GetInt("prob" + i);
				if(prob > 0)
				{
					temp[GetInt("value" + i)] = prob;
				}
				else
				{
					break;
				}
			}

			m_Prob[(DEFINE.BODY_TRANSFORM_TYPE)GetInt("type")] = temp;
		}

		new public static void Reader(string pFileName)
		{
			System.Console.WriteLine("Read : {0}", pFileName);
			XmlData<UInt32, _BODY_TRANSFORM_>.Reader(pFileName, KeyFunc, Read);
		}

		/// <summary>
		/// The first row for a key is stored. Later rows merge their type table into it, and a
		/// repeated type replaces the earlier table.
		/// </summary>
		protected new static void Read()
		{
			if(m_Key == 0)
			{
				return;
			}
			
			if(!m_Datas.ContainsKey(m_Key))
			{
				m_Datas.Add(m_Key,new _BODY_TRANSFORM_());
			}
			else
			{
				m_Datas[m_Key].Combine(new _BODY_TRANSFORM_());
			}
		}

		void Combine(_BODY_TRANSFORM_ target)
		{
			foreach(var p in target.m_Prob)
			{
				m_Prob[p.Key] = p.Value;
			}
		}
	
		/// <summary>
		/// Returns 0 when the type has no table. Otherwise it draws one value by weight, passing
		/// the same false flag that _OPENBOX_ uses for NOT_REPEAT.
		/// </summary>
		public int GetNum(DEFINE.BODY_TRANSFORM_TYPE type)
		{
			if (!m_Prob.ContainsKey(type)) return 0;
			var pList = m_Prob[type];
			return pList.ElementAt(BT.Utility.GetRandomIndex(pList.Values.ToList(),false,1)[0]).Key;
		}
	}

	public class _COMPOSE_ : XmlData<_COMPOSE_>
	{
		public readonly uint uItemID = GetUInt("give_item");
		public readonly Int32 nCostSteel = GetInt("cost_steel");
		/// <summary>
		/// Ingredient id mapped to the amount required, taken from up to four itemN/numN pairs.
		/// </summary>
		public readonly Dictionary<uint,int> costDic = new Dictionary<uint,int>();
		public readonly UInt32 uDesignPaperID = GetUInt("design_paper_id");

		public _COMPOSE_()
		{
			// The return stops at the first zero item id and also skips the check below. The check
			// therefore runs only when all four slots are filled, and it prints a console message
			// when the produced item is also one of its own ingredients.
			for(int i = 1; i <= 4; ++i)
			{
				uint uItemX = GetUInt("item" + i);

				if(uItemX == 0u)
				{
					return;
				}

				costDic[uItemX] = GetInt("num" + i);
			}

			if(costDic.ContainsKey(uItemID))
			{
				System.Console.WriteLine("去你的企劃搞我啊?");
			}
		}
	}

	public class _ITEM_ : XmlData<_ITEM_>
	{
		public readonly string pPic = GetString("pic");
		public readonly string pName = GetString("name");
		public readonly DEFINE.ITEM_TYPE m_ItemType  = (DEFINE.ITEM_TYPE)GetInt("type");
		public readonly DEFINE.RANK eRank = (DEFINE.RANK)GetInt("rank");
		public readonly Int32 nValue1 = GetInt("value1");
		public readonly Int32 nValue2 = GetInt("value2");
		public readonly Int32 nValue3 = GetInt("value3");
		public readonly Int32 nValue4 = GetInt("value4");
		public readonly Int32 nSellPrice = GetInt("sell_price");
		public readonly string pComment = GetString("comment");
		// 製作零件
		public readonly Int32 nNeedSteel = GetInt("cost_steel");
		public readonly Int32 nNeedTime = GetInt("cost_time");

		/// <summary>
		/// Static registries filled from the constructor as each row is created.
		/// </summary>
		public static readonly List<_ITEM_> g_BodyTransforms = new List<_ITEM_>();
		public static readonly List<_ITEM_> g_MakeItems = new List<_ITEM_>();

		/// <summary>
		/// The field initializers have already run, so type and cost are set here. Body-transform
		/// items and items with both a positive steel cost and a positive time cost are registered.
		/// </summary>
		public _ITEM_()
		{
			if (m_ItemType == DEFINE.ITEM_TYPE.BODY_TRANSFORM)
			{
				g_BodyTransforms.Add(this);
			}

			if (nNeedSteel > 0 && nNeedTime > 0)
			{
				g_MakeItems.Add(this);
			}
		}

		/// <summary>
		/// Must run before data is loaded again, or the registries keep earlier rows and gain
		/// duplicates.
		/// </summary>
		public static void ClearData()
		{
			g_BodyTransforms.Clear();
			g_MakeItems.Clear();
		}

		/// <summary>
		/// Returns the first body-transform item whose inclusive range nValue1..nValue2 contains
		/// the total, or null. With value1 10 and value2 19, a total of 15 matches.
		/// </summary>
		public static _ITEM_ FindBodyTransform(Int32 nTotalNum)
		{
			return g_BodyTransforms.Find(r => r.nValue1 <= nTotalNum && nTotalNum <= r.nValue2);
		}
	}

	public class _OPENBOX_ : XmlData<_OPENBOX_>
	{
		public enum OPEN_TYPE : byte
		{
			[Rename("Error Type")]
			NONE        = 0,
			[Rename("可重複開啟")]
			REPEAT      = 1,
			[Rename("不可重複開啟")]
			NOT_REPEAT  = 2
		}

		/// <summary>
		/// Read before the constructor body, which depends on it.
		/// </summary>
		public readonly OPEN_TYPE OpenType = (OPEN_TYPE)GetByte("box_type");
		public readonly Int32 nOpenNum_Max = GetInt("open_num_max");
		public readonly Int32 nOpenNum_Min = GetInt("open_num_min");

		public readonly List<BoxData> BoxList = new List<BoxData>();

		/// <summary>
		/// A box with type NONE logs its id and keeps an empty list. Otherwise up to 63 entries are
		/// read, stopping at the first entry whose type is NONE.
		/// </summary>
		public _OPENBOX_()
		{
			if(OpenType == OPEN_TYPE.NONE)
			{
				System.Console.WriteLine("ID : {0} 開箱類型未填",this.id);
				return;
			}

			for(int index = 1; index <= 63; index++)
			{
				var eType = (DEFINE.BOX_TYPE)GetByte("type" + index);
				
				if(eType == DEFINE.BOX_TYPE.NONE)
				{
					break;
				}
				
				BoxList.Add(new BoxData(eType,GetUInt("id" + index),GetInt("num" + index,1),GetInt("prob" + index)));
			}

			// Without repeats a box cannot give more entries than it holds, so the maximum is
			// clamped. A maximum of 5 over 3 entries becomes 3.
			if(OpenType == OPEN_TYPE.NOT_REPEAT && nOpenNum_Max > BoxList.Count)
			{
				nOpenNum_Max = BoxList.Count;
			}
		}

		/// <summary>
		/// Draws how many entries to give, then draws weighted indices and returns the matching
		/// entries in draw order.
		/// </summary>
		public List<BoxData> GetOpenBox()
		{
			var aTarList = new List<BoxData>();
			var nProbs = new List<int>();
			BoxList.ForEach(r =>
				            {
				nProbs.Add(r.m_nProb);
			});

			var temp = new List<int>();
			var random = new Random();
			// Random.Next excludes its upper bound, hence the +1. A min of 1 and a max of 3 gives
			// 1, 2 or 3.
			var openNum = random.Next(nOpenNum_Min,nOpenNum_Max + 1);
			
			// REPEAT may return the same entry more than once and NOT_REPEAT may not. For a NONE
			// box no case matches, so the result is empty.
			switch(OpenType)
			{
				case OPEN_TYPE.REPEAT :
					temp = Utility.GetRandomIndex(nProbs,true,openNum);
					break;
				case OPEN_TYPE.NOT_REPEAT :
					temp = Utility.GetRandomIndex(nProbs,false,openNum);
					break;
			}
			
			temp.ForEach(r =>
				             {
				aTarList.Add(BoxList[r]);
			});
			
			return aTarList;
		}
	}

	
	public class _EQUIPLV_ : XmlData<_EQUIPLV_>
	{
		private readonly Dictionary<Int32, Int32> m_LvTable = new Dictionary<int, int>();
		
		public _EQUIPLV_()
		{
			// Level bonus mapped to weight, from up to 30 lvN/probN pairs, stopping at the first
			// zero weight.
			for(int i = 1; i <= 30; ++i)
			{				
				var prob = GetInt("prob" + i);
				
				if(prob == 0)
					break;
				
				m_LvTable[GetInt("lv" + i)] = prob;
			}
		}
		
		/// <summary>
		/// Each read draws again, so two reads can return different levels.
		/// </summary>
		public int GetLv
		{ 
			get
			{
				return m_LvTable.ElementAt(Utility.GetRandomIndex(m_LvTable.Values.ToList(),false,1)[0]).Key;
			}
		}
	}
	
	public class _EQUIPSET_ : XmlData<_EQUIPSET_>
	{
		/// <summary>
		/// Pieces-worn count mapped to the bonus row for that count. Each object registers itself
		/// here.
		/// </summary>
		public readonly Dictionary<Int32, _EQUIPSET_> m_EquipSet = new Dictionary<int, _EQUIPSET_>();

		public readonly Int32 nNum = GetInt("num");
		public readonly string pName = GetString("name");
		public readonly Int32 nHp = GetInt("hp");
		public readonly Int32 nMoveSpeed = GetInt("move_speed");
		public readonly Int32 nCriticalProb = GetInt("critical_prob");
		public readonly Int32 nCriticalDamage = GetInt("critical_damage");
		public readonly Int32 nAtk = GetInt("atk");
		public readonly Int32 nDef = GetInt("def");
		
		public _EQUIPSET_()
		{
			m_EquipSet[nNum] = this;
		}

		new public static void Reader(string pFileName)
		{
			System.Console.WriteLine("Read : {0}", pFileName);
			XmlData<UInt32, _EQUIPSET_>.Reader(pFileName, KeyFunc, Read);
		}
		
		/// <summary>
		/// The first row for a key is stored. Later rows are added to its table by nNum, and a
		/// repeated count replaces the earlier row.
		/// </summary>
		new protected static void Read()
		{
			if (m_Key == 0)
			{
				return;
			}

			if(!m_Datas.ContainsKey(m_Key))
			{
				m_Datas.Add(m_Key,new _EQUIPSET_());
			}
			else
			{
				m_Datas[m_Key].Combine(new _EQUIPSET_());
			}
		}
		
		void Combine(_EQUIPSET_ target)
		{
			m_EquipSet[target.nNum] = target;
		}		
		
		/// <summary>
		/// Returns the bonus row for that key and piece count, or null when either is missing.
		/// TryGetValue reuses pData and sets it to null when the count is absent.
		/// </summary>
		public static _EQUIPSET_ GetData(UInt32 uKey,Int32 nNum)
		{
			_EQUIPSET_ pData = null;
				
			m_Datas.TryGetValue(uKey, out pData);
			
			if(pData != null)
			{
				pData.m_EquipSet.TryGetValue(nNum, out pData);
			}
			
			return pData;
		}
	}
	
	public class _SPINE_ : XmlData<_SPINE_>
	{
		public readonly string pSpine = GetString("spine");
		public readonly string pMoveEff = GetString("move_eff");
		public readonly string pMoveSound = GetString("move_sound");
		public readonly UInt32 pDeadEff = GetUInt("dead_eff");
		public readonly Single fAttackTime = GetFloat("normal_skill_time");
		public readonly Single fSkillTime = GetFloat("attack_skill_time");
		public readonly Single fAssemblyTime = GetFloat("assembly_time");
		public readonly UInt32 uEff = GetUInt("eff");
		public readonly Single fScale = GetFloat("scale");
		public readonly Single fBuffHeight = GetFloat("buff_height");
	}
	
	public class _EQUIP_ : XmlData<_EQUIP_>
	{
		public readonly string pPicID = GetString("pic");
		public readonly UInt32 uSpineID = GetUInt("spine");
		public readonly string pName = GetString("name");
		public readonly UInt32 m_uSetID = GetUInt("set_id");
		public readonly DEFINE.SEAT_TYPE seat = (DEFINE.SEAT_TYPE)GetInt("seat");
		public readonly DEFINE.ARMS arms = (DEFINE.ARMS)GetInt("arms_type");
		public readonly UInt32 uValue = GetUInt("value");
		public readonly UInt32 uValue2 = GetUInt("value2");
		public readonly UInt32 uValue3 = GetUInt("value3");
		public readonly Int32 nBaseLv = GetInt("base_lv");
		/// <summary>
		/// Key into the _EQUIPLV_ table that adds a random bonus to the base level.
		/// </summary>
		readonly UInt32 nAddLvXID = GetUInt("add_lv");
		public readonly DEFINE.RANK eRank = (DEFINE.RANK)GetInt("rank");
		public readonly Int32 nPowerLimit = GetInt("power_limit");
		public readonly Int32 nSpeedLimit = GetInt("speed_limit");
		public readonly Int32 nJudgementLimit = GetInt("judgement_limit");
		public readonly Single fHp = GetFloat("hp");
		public readonly Single fMoveSpeed = GetFloat("move_speed");
		public readonly Single fCriticalProb = GetFloat("critical_prob");
		public readonly Single fCriticalDamage = GetFloat("critical_damage");
		public readonly Single fAtk = GetFloat("atk");
		public readonly Single fDef = GetFloat("def");
		public string pComment = GetString("comment");
		// 開箱子用
		public UInt32 uBoxID = GetUInt("box_id");

		/// <summary>
		/// Base level plus a weighted draw from the linked level table, or only the base level when
		/// no table is found. Each read rolls again.
		/// </summary>
		public int GetLv
		{
			get
			{
				if (_EQUIPLV_.GetData(nAddLvXID) != null)
					return nBaseLv + _EQUIPLV_.GetData(nAddLvXID).GetLv;
				else
					return nBaseLv;
			}
		}

		/// <summary>
		/// NONE and any arms value not listed share the same string id.
		/// </summary>
		public string GetJobName()
		{
			switch(arms)
			{
				case DEFINE.ARMS.NONE : 
					return _STRINGDATA_.GetString(282);
				case DEFINE.ARMS.DETECT : 
					return _STRINGDATA_.GetString(264);
				case DEFINE.ARMS.ASSAULT : 
					return _STRINGDATA_.GetString(265);
				case DEFINE.ARMS.SNIPE : 
					return _STRINGDATA_.GetString(263);
				default:
					return _STRINGDATA_.GetString(282);
			}
		}
	}

	public class _STRINGDATA_ : XmlData<_STRINGDATA_>
	{
		public readonly string pString = GetString("text");

		/// <summary>
		/// Returns an empty string when the id is missing.
		/// </summary>
		public static string GetString(UInt32 uID)
		{
			var pRet = string.Empty;

			var p = GetData(uID);

			if(p != null)
			{
				pRet = p.pString;
			}

			return pRet;
		}

		/// <summary>
		/// Formats the looked-up text with args. A missing id gives an empty format string, so the
		/// result is empty.
		/// </summary>
		public static string GetString(UInt32 uID,params object[] args)
		{
			return string.Format(GetString(uID),args);
		}
	}

	public class _FILTERDATA_ : XmlData<_FILTERDATA_>
	{
		public readonly string pString = GetString("text");

		/// <summary>
		/// Returns an empty string when the key is missing.
		/// </summary>
		public static string GetString(UInt32 k)
		{
			var p = GetData(k);

			if(p != null)
			{
				return p.pString;
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// One server setup row. The flag columns are bytes that count as true when non-zero.
	/// </summary>
	public class _SETDATA_ : XmlData<_SETDATA_>
	{
		public readonly byte cServerType = GetByte("type");
		public readonly string pIP = GetString("ip");
		public readonly string pDbHost = GetString("DbHost");
		public readonly string pDbUser = GetString("DbUser");
		public readonly string pDbPasswd = GetString("DbPasswd");
		public readonly string pDbName = GetString("DbName");
		public readonly string pLogDbHost = GetString("logDbHost");
		public readonly string pLogDbUser = GetString("logDbUser");
		public readonly string pLogDbPasswd = GetString("logDbPasswd");
		public readonly string pLogDbName = GetString("logDbName");
		public readonly string pBackstageDbHost = GetString("backstageDbHost");
		public readonly string pBackstageDbUser = GetString("backstageDbUser");
		public readonly string pBackstageDbPasswd = GetString("backstageDbPasswd");
		public readonly string pBackstageDbName = GetString("backstageDbName");
		/// <summary>
		/// Both database ports fall back to 3306 when given as the second argument.
		/// </summary>
		public readonly UInt32 uBackstageDbPort = GetUInt("backstageDbPort", 3306);
		public readonly UInt32 uDbPort = GetUInt("DbPort", 3306);
		public readonly Int32 nC2BPort = GetInt("c2bPort");
		public readonly Int32 nC2MPort = GetInt("c2mPort");
		public readonly Int32 nM2BPort = GetInt("m2bPort");
		public readonly byte cMainServerID = GetByte("main_server_id");
		public readonly byte cSet = GetByte("set");
		public readonly byte cSubset = GetByte("subset");
		public readonly UInt32 uConnectionXid = GetUInt("connectionXid");
		public readonly bool bMyCardSandBox = GetByte("MyCardSandBox") != 0;
		public bool bDefense = GetByte("defense") != 0;
		public bool bSandbox = GetByte("sandbox") != 0;
		public bool bExchange = GetByte("exchange") != 0;
	}

	public class _WRITEDBDATA_ : XmlData<_WRITEDBDATA_>
	{
		public readonly string pXmlDbHost = GetString("xmlDbHost");
		public readonly string pXmlDbUser = GetString("xmlDbUser");
		public readonly string pXmlDbPasswd = GetString("xmlDbPasswd");
		public readonly string pXmlDbName = GetString("xmlDbName");
		public readonly UInt32 uDbPort = GetUInt("DbPort", 3306);
	}

	public class _RESERVEDDATA_ : XmlData<_RESERVEDDATA_>
	{
		public readonly string pString = GetString("text");

		/// <summary>
		/// Returns an empty string when the key is missing.
		/// </summary>
		public static string GetString(UInt32 k)
		{
			var p = GetData(k);
			
			if(p != null)
			{
				return p.pString;
			}
			
			return string.Empty;
		}
	}

	/// <summary>
	/// A time value and a gift id, read as plain integers.
	/// </summary>
	public class _ONLINE_GIFT_ : XmlData<_ONLINE_GIFT_>
	{
		public readonly int nTime = GetInt("time");
		public readonly int nGift = GetInt("gift");
	}
}
