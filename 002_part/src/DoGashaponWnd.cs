/*
 * Reveals the rewards of one gashapon draw one at a time, in shuffled order. SetData counts every
 * reward in the reply and shuffles their positions. It then creates a zero-scale object for each
 * reward and queues one reveal action per object in GashaponGet. ShowGashapon grows an object with
 * a bounce tween; when the tween finishes it advances the shared ShowIndex and runs the next
 * queued action, so each reveal starts only after the previous one ends. After the last reveal the
 * OK button appears, and pressing it reopens the gashapon window and closes this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DoGashaponWnd : GeneralWnd<DoGashaponWnd>
{
    public Transform m_Grid;
    public GameObject OKBtnObj;
    public GameObject OKBtn;
    /// <summary>
    /// Set when the last queued reveal has finished, at the same moment the OK button is shown.
    /// </summary>
    public bool m_Done;

    /// <summary>
    /// Reveal actions in shuffled display order; ShowIndex points at the one currently playing.
    /// </summary>
    List<Action> GashaponGet = new List<Action>();

    int ShowIndex;

    protected override void Ini()
    {
        base.Ini();

        // Reopens the gashapon window for the currently selected gashapon before destroying this
        // one.
        UIEventListener.Get(OKBtn).onClick = delegate(GameObject go)
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            GeneralWnd<GashaponWnd>.g_Self.CreateGashaponWnd(GeneralWnd<GashaponWnd>.g_Self.CurrentGashaponXid);
            GeneralWnd<DoGashaponWnd>.g_Self.DestroySelf();
        };
    }

    public void SetData(SYRIVO.Network.Protocols.B2C_Gashapon data)
    {
        // Every reward category counts toward one combined index range; with zero rewards nothing
        // is queued and no reveal starts.
        int allcount = data.items_No_Stack.Length + data.equips.Length + data.PointArray.Length + data.SteelArray.Length + data.MedalArray.Length + data.TechPointArray.Length;
        List<int> lists = new List<int>();
        for (int i = 0; i < allcount; i++)
        {
            lists.Add(i);
        }

        // Shuffles the positions by swapping each slot with a randomly chosen one; the loop does
        // not run when allcount is zero, so the modulo never divides by zero.
        var rnd = new System.Random();
        var r = lists.ToList();
        for (int i = 0; i < allcount; i++)
        {
            var j = rnd.Next() % allcount;
            var tmp = r[j];
            r[j] = r[i];
            r[i] = tmp;
        }

        // Cumulative boundaries split the combined range into categories in a fixed order.
        // Example: 2 items, 1 equip and 3 points give itemCnt 2, equipCnt 3 and pointCnt 6, so
        // shuffled value 4 falls in the point branch with index 4 - 3 = 1.
        int itemCnt = data.items_No_Stack.Length;
        int equipCnt = itemCnt + data.equips.Length;
        int pointCnt = equipCnt + data.PointArray.Length;
        int steelCnt = pointCnt + data.SteelArray.Length;
        int metalCnt = steelCnt + data.MedalArray.Length;
        int techCnt = metalCnt + data.TechPointArray.Length;

        for (int i = 0; i < r.Count; i++)
        {
            // These locals are declared inside the loop, so each iteration's closures capture
            // their own object, name and type rather than the last ones.
            int index = 0;

            Obj aObj = CreateObj<Obj>(m_Grid, ObjectReferences.g_Obj);

            SYRIVO.Network.Protocols.DB_EQUIP_DATA equipData = null;
            String ObjName = String.Empty;
            DEFINE.BOX_TYPE ObjType = DEFINE.BOX_TYPE.NORMAL;

            if (r[i] < itemCnt)
            {
                ObjType = DEFINE.BOX_TYPE.ITEM;
                index = r[i];
                GameDataReader._ITEM_ aItemData = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(data.items_No_Stack[index].uXID);
                ObjName = aItemData.pName;

                aObj.SetData(data.items_No_Stack[index], false);
            }
            else if (r[i] < equipCnt)
            {
                ObjType = DEFINE.BOX_TYPE.EQUIP;
                index = r[i] - itemCnt;
                GameDataReader._EQUIP_ aItemData = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(data.equips[index].uXID);
                ObjName = aItemData.pName;
                equipData = data.equips[index];
                aObj.SetData(data.equips[index], false);
            }
            else if (r[i] < pointCnt)
            {
                ObjType = DEFINE.BOX_TYPE.POINT;
                index = r[i] - equipCnt;
                ObjName = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000225);
                aObj.SetPoint(data.PointArray[index]);
            }
            else if (r[i] < steelCnt)
            {
                ObjType = DEFINE.BOX_TYPE.STEEL;
                index = r[i] - pointCnt;
                ObjName = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000222);
                aObj.SetSteel(data.SteelArray[index]);
            }
            else if (r[i] < metalCnt)
            {
                ObjType = DEFINE.BOX_TYPE.MEDEL;
                index = r[i] - steelCnt;
                ObjName = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000224);
                aObj.SetMedal(data.MedalArray[index]);
            }
            else if (r[i] < techCnt)
            {
                ObjType = DEFINE.BOX_TYPE.TECH_POINT;
                index = r[i] - metalCnt;
                ObjName = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000223);
                aObj.SetTechPoint(data.TechPointArray[index]);
            }

            // Starts at zero scale so the object stays invisible until ShowGashapon's tween grows
            // it.
            aObj.transform.localScale = Vector3.zero;
            aObj.ObjShow(true);

            // When there is only one reward, it also gets the extra effect "20016" through
            // ShowGashapon's second particle name.
            Action doAction = () =>
            {
                if (allcount == 1)
                {
                    ShowGashapon(aObj, ObjName, "20036", "20016");
                }
                else
                {
                    ShowGashapon(aObj, ObjName, "20036");
                }
            };

            // Same as doAction but with particle "20037", used for weapons ranked GOLD or higher.
            Action doAction_Special = () =>
            {
                if (allcount == 1)
                {
                    ShowGashapon(aObj, ObjName, "20037", "20016");
                }
                else
                {
                    ShowGashapon(aObj, ObjName, "20037");
                }
            };
            // Waits 0.2 seconds. For a weapon equip it first opens MechTipWnd with the matching
            // reveal as its callback; other equips and all other categories reveal directly.
            Action aAction = delegate
            {
                Countdown.Set(aObj.gameObject, 0.2f, () =>
                {
                    if (ObjType == DEFINE.BOX_TYPE.EQUIP)
                    {
                        if (equipData != null)
                        {
                            GameDataReader._EQUIP_ aEquipData = GameDataReader.XmlData<UInt32, GameDataReader._EQUIP_>.GetData(equipData.uXID);
                            if (aEquipData.seat == DEFINE.SEAT_TYPE.WEAPON)
                            {
                                if (aEquipData.eRank >= DEFINE.RANK.GOLD)
                                {
                                    MechTipWnd.CreateEquip(equipData.uXID, doAction_Special);
                                }
                                else
                                {
                                    MechTipWnd.CreateEquip(equipData.uXID, doAction);
                                }
                            }
                            else
                            {
                                doAction();
                            }
                        }
                    }
                    else
                    {
                        doAction();
                    }

                });
            };
            GashaponGet.Add(aAction);
        }

        // Starts only the first queued reveal; each later one is started from ShowGashapon's tween
        // callback.
        if (ShowIndex < GashaponGet.Count)
        {
            GashaponGet[ShowIndex]();            
        }
    }

    /// <summary>
    /// Grows the object from zero to full scale over 0.5 seconds with a bounce, then labels it and
    /// moves the queue forward.
    /// </summary>
    public void ShowGashapon(Obj aObj, string pName, string ParticleName, string ParticleName2 = "")
    {
        TweenScale aTweenScale = aObj.gameObject.AddComponent<TweenScale>();
        aTweenScale.easeType = uTools.EaseType.easeOutBounce;

        GeneralWnd<AudioManager>.g_Self.PlaySound("getting");
        ParticlePlayer.PlayEffect(ParticleName, aObj.transform, new Vector3(0f, 0f, 20.0f), true);
        aTweenScale.SetByTime(
            new Vector3(0, 0, 0),
            new Vector3(1, 1, 1),
            0.5f,
            () =>
            {
                ObjText aObjText = aObj.gameObject.AddComponent<ObjText>();
                aObjText.ObjShow(true);
                aObjText.SetText(pName);
                // Advancing here, after the tween ends, is what keeps the reveals sequential.
                ShowIndex++;
                if (ShowIndex < GashaponGet.Count)
                {
                    GashaponGet[ShowIndex]();
                }
                else
                {
                    OKBtnObj.SetActive(true);
                    m_Done = true;
                }

                // The optional second effect plays after the object has reached full size.
                if (ParticleName2.Length > 0)
                {
                    GeneralWnd<AudioManager>.g_Self.PlaySound("firework");
                    ParticlePlayer.PlayEffect(ParticleName2, aObj.transform, new Vector3(0f, 0f, 20.0f), true);
                }
            }
        );
    }

    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0, 0f, -2500.0f);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}
