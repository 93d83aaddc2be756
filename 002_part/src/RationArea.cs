/*
 * Runs one page of a draw board for the draw type cType. Refresh builds one item per slot of a
 * draw record at fixed positions, grays the slots already drawn and gives the rest a Shiner.
 * Ordering those shiners by their cycle key gives the loop the highlight follows. Show starts the
 * highlight: it steps around the loop, doubling its delay each lap, and stops on the won slot
 * after a random number of laps. It then removes the other items, moves the prize to the middle
 * with sounds and effects, and raises m_DrawEndEvent. Meanwhile Update counts down to the record's
 * refresh time; when that passes, it sends a C2B_RefreshDrawRecord for this type if
 * CheckActionTask allows it, and hides the board.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SYRIVO.Network.Protocols;
using System.Linq;

public class RationArea : GeneralObj
{
    public Transform m_ObjsTransform;
    public Transform m_ParticleTransform;
    public UILabel m_RemainingNum;
    public UILabel m_RemainingTime;
    public UILabel m_Title;
    public TweenPosition m_Tween;

    List<Obj> m_Objs = new List<Obj>();
    /// <summary>
    /// Shiners in loop order; a null marks an already drawn slot, which the highlight skips.
    /// </summary>
    List<Shiner> m_ShineCol = new List<Shiner>();
    long lUpdateTime;
    Shiner m_NowShine;
    bool m_bRun;
    int m_nShineIndex;
    float m_fShineInterval = 0.05f;
    float m_fNextShineTime;
    public event Action m_DrawEndEvent;
    int m_EndIndex;
    int m_ObjIndex;
    /// <summary>
    /// Laps still to run before the highlight may stop on m_EndIndex.
    /// </summary>
    int m_nRunTimes;

    /// <summary>
    /// Indexed by record slot: Value is where slot i is placed, and Key is its turn in the
    /// highlight loop. Keys 0 to 6 run along the top row from x -350 to 250, and keys 7 to 13 come
    /// back along the bottom row from 250 to -350, so the highlight circles the board clockwise.
    /// </summary>
    KeyValuePair<int, Vector3>[] m_ObjPos =
     {
        new KeyValuePair<int, Vector3>(0,  new Vector3(-350f, 100f, 0)),
        new KeyValuePair<int, Vector3>(4,  new Vector3(50f,   100f, 0)),
        new KeyValuePair<int, Vector3>(7,  new Vector3(250f,  0,    0)),
        new KeyValuePair<int, Vector3>(11, new Vector3(-150f, 0,    0)),
        new KeyValuePair<int, Vector3>(1,  new Vector3(-250f, 100f, 0)),
        new KeyValuePair<int, Vector3>(13, new Vector3(-350f, 0,    0)),
        new KeyValuePair<int, Vector3>(2,  new Vector3(-150f, 100f, 0)),
        new KeyValuePair<int, Vector3>(10, new Vector3(-50f,  0,    0)),
        new KeyValuePair<int, Vector3>(8,  new Vector3(150f,  0,    0)),
        new KeyValuePair<int, Vector3>(12, new Vector3(-250f, 0,    0)),
        new KeyValuePair<int, Vector3>(5,  new Vector3(150f,  100f, 0)),
        new KeyValuePair<int, Vector3>(9,  new Vector3(50f,   0,    0)),
        new KeyValuePair<int, Vector3>(3,  new Vector3(-50f,  100f, 0)),
        new KeyValuePair<int, Vector3>(6,  new Vector3(250f,  100f, 0))
    };

    Vector3 m_Center = new Vector3(0, 0, -20);
    Vector3 m_RightPos = new Vector3(930, 0, -20);
    Vector3 m_LeftPos = new Vector3(-930, 0, -20);

    public byte cType
    {
        get;
        private set;
    }

    protected override void Update()
    {
        base.Update();

        long lLeftTicks = lUpdateTime - GData.g_PlayerData.GetTime().Ticks;
        if (lLeftTicks > 0)
        {
            // The remaining ticks are shown as a time of day, so only the hours, minutes and
            // seconds below one day are visible.
            m_RemainingTime.text = new System.DateTime(lLeftTicks).ToString("HH:mm:ss");
        }
        else
        {
            C2B_RefreshDrawRecord C2BPacket = new C2B_RefreshDrawRecord();
            C2BPacket.cTypes = new byte[] { cType };
            // The refresh packet is sent only when the check passes, but the board is hidden
            // either way.
            DEFINE.RESULT nResult = CheckActionTask.Check(GData.g_PlayerData, C2BPacket);
            if (nResult == DEFINE.RESULT.SUCCESS)
            {
                TalvoviaTool.Send(C2BPacket);
            }
            ObjShow(false);
        }

        RunShine();
    }

    protected override void Ini()
    {
        base.Ini();

        // Starts centered; MoveIn and MoveOut tween between this position and the side positions.
        this.transform.localPosition = m_Center;

        // Reads cType, which Refresh(DB_DRAWRECORD_DATA) sets from the record.
        GameDataReader._DRAW_.DrawGroupData Group = GameDataReader._DRAW_.GetGroupData(cType);
        m_Title.text = GameDataReader._STRINGDATA_.GetString(Group.m_uStringID);
    }

    /// <summary>
    /// Steps the highlight once m_fNextShineTime passes. Each step waits m_fShineInterval seconds.
    /// </summary>
    void RunShine()
    {
        if (m_bRun)
        {
            float fNowTime = Time.time;
            if (fNowTime > m_fNextShineTime)
            {
                if (m_NowShine != null)
                {
                    m_NowShine.UnShine();
                }

                m_NowShine = m_ShineCol[m_nShineIndex];
                m_NowShine.Shine("beep");

                // Stopping needs both conditions: the last lap has been reached (m_nRunTimes is 0)
                // and the highlight sits on the won slot.
                if ((m_nRunTimes == 0) && m_nShineIndex == m_EndIndex)
                {
                    m_bRun = false;
                    Obj target = m_Objs[m_ObjIndex];
                    Countdown.Set(gameObject, 2f, delegate
                    {
                        // m_ObjIndex is the won slot's place in m_Objs, which follows record
                        // order. Removing it first keeps the prize out of the clear that follows.
                        m_Objs.RemoveAt(m_ObjIndex);
                        TalvoviaTool.ClearObj(m_Objs);
                        m_ShineCol.Clear();
                        
                        TweenPosition TW = target.gameObject.AddComponent<TweenPosition>();
                        // The prize slides to the board's middle over half a second. The effects
                        // then play for 3.8 seconds before the prize and the effects are destroyed
                        // and the end event fires.
                        TW.SetByTime(target.transform.localPosition, new Vector3(-50f, 50f, 0), 0.5f, delegate
                        {
                            GeneralWnd<AudioManager>.g_Self.PlaySound("getting");
                            GeneralWnd<AudioManager>.g_Self.PlaySound("firework");
                            ParticleSystem particle1 = ParticlePlayer.PlayEffect("20015", m_ParticleTransform, new Vector3(0f, 58f, 0f));
                            ParticleSystem particle2 = ParticlePlayer.PlayEffect("20016", m_ParticleTransform, new Vector3(0, 10f, -200f));

                            Countdown.Set(gameObject, 3.8f, delegate
                            {
                                GameObject.Destroy(particle1.gameObject);
                                GameObject.Destroy(particle2.gameObject);
                                target.DestroySelf();

                                m_DrawEndEvent();
                            });
                        });

                    });
                }
                else
                {
                    CalculateNextIndex();
                    m_fNextShineTime = fNowTime + m_fShineInterval;
                }
            }
        }
    }

    public override void Refresh()
    {
        Refresh(GData.g_PlayerData.GetDrawRecord(cType));
    }

    public void Refresh(DB_DRAWRECORD_DATA aRecord)
    {
        cType = aRecord.cType;
        CreateObjs(aRecord);
        SetUpdateTime(aRecord);
        RefreshRemainingNum(aRecord);
    }

    /// <summary>
    /// Advances to the next non-null shiner. Each wrap past the end uses up one lap and doubles the
    /// delay, so 0.05 seconds becomes 0.1 and then 0.2.
    /// </summary>
    void CalculateNextIndex()
    {
        do
        {
            m_nShineIndex++;
            if (m_nShineIndex >= m_ShineCol.Count)
            {
                m_nRunTimes--;
                m_fShineInterval = m_fShineInterval + m_fShineInterval;
                m_nShineIndex = 0;
            }
        } while (m_ShineCol[m_nShineIndex] == null);
    }

    void CreateObjs(DB_DRAWRECORD_DATA aRecord)
    {
        // Previous items and shiners are discarded, so Refresh rebuilds the board from scratch for
        // each record.
        TalvoviaTool.ClearObj(m_Objs);
        m_ShineCol.Clear();

        Dictionary<int, Shiner> ShineDT = new Dictionary<int, Shiner>();

        for (int i = 0; i < aRecord.uRecords.Length; i++)
        {
            GameDataReader.BoxData BoxData = GameDataReader._DRAW_.GetBoxData(aRecord.cType, i, aRecord.uRecords[i]);
            Obj obj = CreateObj<Obj>(m_ObjsTransform, ObjectReferences.g_Obj);
            switch (BoxData.m_ItemType)
            {
                case DEFINE.BOX_TYPE.STEEL:
                    obj.SetSteel(BoxData.m_nNum);
                    break;
                case DEFINE.BOX_TYPE.ITEM:
                    obj.SetData(GameDataReader._ITEM_.GetData(BoxData.m_uXID));
                    break;
                case DEFINE.BOX_TYPE.EQUIP:
                    obj.SetData(GameDataReader._EQUIP_.GetData(BoxData.m_uXID), false, 1);
                    break;
            }

            // Slot i takes its place from the i-th entry of m_ObjPos, and the dictionary key below
            // ties it to its turn in the loop.
            obj.transform.localPosition = m_ObjPos[i].Value;

            obj.ObjShow(true);

            // Slots listed in nDrawIndexs are already drawn: they are grayed and get a null entry
            // so the loop skips them.
            if (aRecord.nDrawIndexs.Contains(i))
            {
                ShineDT[m_ObjPos[i].Key] = null;
                obj.m_Icon.Gray(true);                
            }
            else
            {
                Shiner shiner = obj.gameObject.AddComponent<Shiner>();
                ShineDT[m_ObjPos[i].Key] = shiner;
                shiner.ObjShow(true);
                shiner.Shine();
            }

            UIEventListener.Get(obj.m_EventBtn).onDrag = delegate(GameObject go, Vector2 v2)
            {
                // A horizontal drag of more than 10 units on any item turns the page; a leftward
                // drag (negative x) passes true.
                if (Math.Abs(v2.x) > 10)
                {
                    GeneralWnd<RationWnd>.g_Self.ChangePage(v2.x < 0);
                }
            };

            m_Objs.Add(obj);
        }

        // Sorting by key turns record order into loop order. A shiner's index here equals the
        // count of smaller keys among the slots present, which is what Show computes for
        // m_EndIndex.
        m_ShineCol = ShineDT.OrderBy(tar => tar.Key).Select(tar => tar.Value).ToList();
    }

    void SetUpdateTime(DB_DRAWRECORD_DATA aRecord)
    {
        lUpdateTime = aRecord.lUpdateTime;
    }

    void RefreshRemainingNum(DB_DRAWRECORD_DATA aRecord)
    {
        // Counts down from 3: with one drawn slot, the label shows 2.
        m_RemainingNum.text = (3 - aRecord.nDrawIndexs.Length).ToString();
    }

    /// <summary>
    /// nIndex is the won record slot. m_EndIndex is its index in m_ShineCol, and m_ObjIndex is its
    /// position in m_Objs.
    /// </summary>
    public void Show(int nIndex)
    {
        // Counts the keys smaller than the won slot's key among the slots present, giving its
        // index in m_ShineCol. With all 14 slots, slot 3 has key 11, so m_EndIndex is 11.
        m_EndIndex = m_ObjPos.Take(m_Objs.Count).Count(p => p.Key < m_ObjPos[nIndex].Key);
        m_ShineCol.ForEach(r => { if (r != null) r.UnShine(); });
        m_ObjIndex = nIndex;
        // Starting at -1 lets CalculateNextIndex land on the first non-null shiner. Setting
        // m_fNextShineTime to 0 makes the first step happen on the next Update.
        m_nShineIndex = -1;
        m_fNextShineTime = 0;
        CalculateNextIndex();
        // The lap count also sets the speed. With 2 laps the first delay is 0.05 seconds, which
        // doubles to 0.1 and then 0.2 as the laps pass.
        m_nRunTimes = BT.Utility.GetRandomInt(1, 3);
        m_fShineInterval = 0.1f / m_nRunTimes;
        m_bRun = true;
    }

    public void SetData(DB_DRAWRECORD_DATA aRecord)
    {

    }

    public void MoveOut(bool bLeft)
    {
        if (bLeft)
        {
            // Sliding out ends by destroying this board, while sliding in runs action when the
            // board arrives.
            m_Tween.SetByTime(m_Center, m_LeftPos, 0.5f, DestroySelf);
        }
        else
        {
            m_Tween.SetByTime(m_Center, m_RightPos, 0.5f, DestroySelf);
        }
    }

    public void MoveIn(bool bLeft, Action action)
    {
        if (bLeft)
        {
            m_Tween.SetByTime(m_LeftPos, m_Center, 0.5f, action);
        }
        else
        {
            m_Tween.SetByTime(m_RightPos, m_Center, 0.5f, action);
        }       
    }
}
