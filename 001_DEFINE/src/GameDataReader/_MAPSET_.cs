/*
 * Turns map layout records into typed map objects grouped by an integer group. Each _MAPSET_
 * instance reads obj_type, asks MapObj.GetMapObj to build the matching subclass from the raw
 * record table, and appends the result to the static m_MapObjs list for its group, which ClearData
 * empties. The MapObj base reads position, picture and value1 for every type, while subclasses
 * give the generic value columns their own meanings. Stage and sub-window buttons also parse a
 * comma list of prerequisite stages and a dash list of weekdays.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace GameDataReader
{
    public class MapObjChangeMap : MapObj
    {
        public readonly string m_pNormalSprite;
        public readonly string m_pPressSprite;
        public readonly int m_nGroup;
        public readonly string m_pString;
        public readonly bool m_bCurrentPosition;

        public MapObjChangeMap(DEFINE.MAP_OBJ_TYPE type, Hashtable aData)
            : base(type, aData)
        {
            m_nGroup = FuncClass.GetInt(aData, "value1");
            m_pNormalSprite = FuncClass.GetString(aData, "value2");
            m_pPressSprite = FuncClass.GetString(aData, "value3");
            m_pString = FuncClass.GetString(aData, "value4");
            // Only a value of exactly 1 gives true, so 0 or 2 both give false.
            m_bCurrentPosition = FuncClass.GetInt(aData, "value5") == 1;
        }
    }

    /// <summary>
    /// Adds nothing to MapObj, and the subclass only marks the object's kind.
    /// </summary>
    public class MapObjBgEff : MapObj
    {
        public MapObjBgEff(DEFINE.MAP_OBJ_TYPE type, Hashtable aData)
            : base(type, aData)
        {
        }
    }

    public class MapObjBg : MapObj
    {
        public MapObjBg(DEFINE.MAP_OBJ_TYPE type, Hashtable aData)
            : base(type, aData)
        {
        }
    }

    public class MapObjStageObj : MapObj
    {
        /// <summary>
        /// Empty unless value2 lists prerequisite stages, so callers can iterate it without a null
        /// check.
        /// </summary>
        public readonly uint[] m_PreStageID = new uint[] { };
        public readonly List<DayOfWeek> m_ShowDay = new List<DayOfWeek>();

        public readonly uint m_uStageID;
        public readonly uint m_NextStageBtnID;
        public readonly string m_pBtnName;
        public readonly uint m_uSpineID;
        public readonly float m_fSpineSize;
        public readonly float m_fSpineY;

        public readonly uint m_ID;
        public readonly uint m_NextSubWndIDAll;

        public readonly uint m_SubWndBtnID;

        public MapObjStageObj(DEFINE.MAP_OBJ_TYPE type, Hashtable aData) : base(type, aData)
        {
            m_ID = FuncClass.GetUInt(aData, "id");

            m_uStageID = FuncClass.GetUInt(aData, "value1");
            string pre_stage = FuncClass.GetString(aData, "value2");
            // An empty string or "0" means the stage has no prerequisites.
            if (!string.IsNullOrEmpty(pre_stage) && pre_stage != "0")
            {
                // Each comma-separated piece goes through StringToUint, so "3,5,x" becomes {3, 5,
                // 0}.
                m_PreStageID = Array.ConvertAll(pre_stage.Split(','), StringToUint);
            }
            m_NextStageBtnID = FuncClass.GetUInt(aData, "value3");
            m_pBtnName = FuncClass.GetString(aData, "value4");
            m_uSpineID = FuncClass.GetUInt(aData, "value5");
            m_fSpineSize = FuncClass.GetFloat(aData, "value6");
            m_fSpineY = FuncClass.GetFloat(aData, "value7");

            // value8 is a dash-separated list of DayOfWeek numbers, where 0 is Sunday.
            string[] temp_ShowDay = FuncClass.GetString(aData, "value8").Split('-');
            // An empty string splits into one empty piece, which is taken to mean the object shows
            // on all seven days.
            if (string.IsNullOrEmpty(temp_ShowDay[0]))
            {
                m_ShowDay.Add((DayOfWeek)0);
                m_ShowDay.Add((DayOfWeek)1);
                m_ShowDay.Add((DayOfWeek)2);
                m_ShowDay.Add((DayOfWeek)3);
                m_ShowDay.Add((DayOfWeek)4);
                m_ShowDay.Add((DayOfWeek)5);
                m_ShowDay.Add((DayOfWeek)6);
            }
            else
            {
                for (int i = 0; i < temp_ShowDay.Length; i++)
                {
                    int day = -1;
                    // TryParse writes 0 on failure, so "1-x" adds Monday and Sunday. A number
                    // outside 0..6, such as 9, is dropped.
                    int.TryParse(temp_ShowDay[i], out day);
                    if (day >= 0 && day < 7)
                    {
                        m_ShowDay.Add((DayOfWeek)day);
                    }
                }
            }

            m_SubWndBtnID = FuncClass.GetUInt(aData, "value9");
            m_NextSubWndIDAll = FuncClass.GetUInt(aData, "value14");
        }
    }

    public class MapObjSubWndBtn : MapObj
    {
        public readonly uint[] m_uPreStage = new uint[] { };
        public readonly List<DayOfWeek> m_ShowDay = new List<DayOfWeek>();

        public readonly uint m_ID;

        public readonly int m_nGroup;
        public readonly string m_pString;
        public readonly uint m_uClearStage;
        public readonly uint m_uSpineID;
        public readonly float m_ClearArrowY;
        public readonly float m_UnClearArrowY;
        public readonly float m_fSpineSize;
        public readonly float m_fSpineY;
        public readonly float m_fSubWndDefaultSize;
        public readonly uint m_ShowNewStageID;
        public readonly uint m_NextSubWndID;

        public MapObjSubWndBtn(DEFINE.MAP_OBJ_TYPE type, Hashtable aData)
            : base(type, aData)
        {
            m_ID = FuncClass.GetUInt(aData, "id");

            m_nGroup = FuncClass.GetInt(aData, "value1");
            // Same prerequisite format as the stage button: a comma list, with empty or "0"
            // meaning none.
            string pre_stage = FuncClass.GetString(aData, "value2");
            if (!string.IsNullOrEmpty(pre_stage) && pre_stage != "0")
            {
                m_uPreStage = Array.ConvertAll(pre_stage.Split(','), StringToUint);
            }
            m_uClearStage = FuncClass.GetUInt(aData, "value3");
            m_pString = FuncClass.GetString(aData, "value4");
            m_uSpineID = FuncClass.GetUInt(aData, "value5");
            m_ClearArrowY = FuncClass.GetFloat(aData, "value6");
            m_UnClearArrowY = FuncClass.GetFloat(aData, "value7");
            m_fSpineSize = FuncClass.GetFloat(aData, "value8");
            m_fSpineY = FuncClass.GetFloat(aData, "value9");
            m_fSubWndDefaultSize = FuncClass.GetFloat(aData, "value10");
            m_ShowNewStageID = FuncClass.GetUInt(aData, "value11");
            m_NextSubWndID = FuncClass.GetUInt(aData, "value12");
            // Same weekday rules as MapObjStageObj, but read from value13.
            string[] temp_ShowDay = FuncClass.GetString(aData, "value13").Split('-');
            if (string.IsNullOrEmpty(temp_ShowDay[0]))
            {
                m_ShowDay.Add((DayOfWeek)0);
                m_ShowDay.Add((DayOfWeek)1);
                m_ShowDay.Add((DayOfWeek)2);
                m_ShowDay.Add((DayOfWeek)3);
                m_ShowDay.Add((DayOfWeek)4);
                m_ShowDay.Add((DayOfWeek)5);
                m_ShowDay.Add((DayOfWeek)6);
            }
            else
            {
                for (int i = 0; i < temp_ShowDay.Length; i++)
                {
                    int day = -1;
                    int.TryParse(temp_ShowDay[i], out day);
                    if (day >= 0 && day < 7)
                    {
                        m_ShowDay.Add((DayOfWeek)day);
                    }
                }
            }
        }
    }

    public class Return : MapObj
    {
        public readonly int m_nReturnID;
        public Return(DEFINE.MAP_OBJ_TYPE type, Hashtable aData)
            : base(type, aData)
        {
            // The base constructor has already stored the same value1 column as m_pLinePicID.
            m_nReturnID = FuncClass.GetInt(aData, "value1");
        }
    }

    public  class MapObj
    {
        public readonly float m_x;
        public readonly float m_y;
        public readonly string m_pPicID;
        public readonly DEFINE.MAP_OBJ_TYPE m_Type;
        public readonly string m_pLinePicID;

        public MapObj(DEFINE.MAP_OBJ_TYPE type, Hashtable aData)
        {
            m_x = FuncClass.GetFloat(aData, "posx");
            m_y = FuncClass.GetFloat(aData, "posy");
            m_pPicID = FuncClass.GetString(aData, "pic");
            // value1 is read for every type, even though several subclasses reread that column as
            // a number.
            m_pLinePicID = FuncClass.GetString(aData, "value1");
            m_Type = type;
        }

        /// <summary>
        /// Any type without a case here returns null.
        /// </summary>
        public static MapObj GetMapObj(DEFINE.MAP_OBJ_TYPE type, Hashtable aData)
        {
            switch (type)
            {
                case DEFINE.MAP_OBJ_TYPE.BG: return new MapObjBg(type, aData);
                case DEFINE.MAP_OBJ_TYPE.BG_EFF: return new MapObjBgEff(type, aData);
                case DEFINE.MAP_OBJ_TYPE.SUBWND_BTN: return new MapObjSubWndBtn(type, aData);
                case DEFINE.MAP_OBJ_TYPE.CHANGE_MAP: return new MapObjChangeMap(type, aData);
                case DEFINE.MAP_OBJ_TYPE.STAGE_BTN: return new MapObjStageObj(type, aData);
                case DEFINE.MAP_OBJ_TYPE.RETUEN: return new Return(type, aData);
                default: return null;
            }
        }

        /// <summary>
        /// Text that can't be parsed, or a negative number, yields 0 because TryParse sets the out
        /// value to 0 on failure.
        /// </summary>
        protected uint StringToUint(string s)
        {
            uint parse = 0;
            uint.TryParse(s, out parse);
            return parse;
        }
    }

    public class _MAPSET_ : XmlData<_MAPSET_>
    {
        /// <summary>
        /// Maps each group number to its objects in record order. The table is static, so it lasts
        /// until ClearData.
        /// </summary>
        static public Dictionary<int, List<MapObj>> m_MapObjs = new Dictionary<int, List<MapObj>>();

        public readonly int nGroup = GetInt("group");
        public MapObj m_Self;

        public _MAPSET_()
        {
            int key = GetInt("group");
            if (m_MapObjs.ContainsKey(key) == false)
                m_MapObjs[key] = new List<MapObj>();

            // m_Data, inherited from XmlData, is passed as the record table. When GetMapObj
            // returns null for an unknown type, that null is still added to the group list.
            m_Self = MapObj.GetMapObj((DEFINE.MAP_OBJ_TYPE)GetInt("obj_type"), m_Data);
            m_MapObjs[key].Add(m_Self);
        }

        static public void ClearData()
        {
            m_MapObjs.Clear();
        }
    }
}
