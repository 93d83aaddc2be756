/*
 * Routes each server message the client handles into the local player cache and the open UI.
 * Creating the single instance runs the private constructor, which subscribes one lambda to each
 * receive event inherited from ProtocolReceived. The class keeps no fields beyond that instance.
 * Most handlers follow the same path: a uResult of 0 means success, the returned records are
 * merged into GData.g_PlayerData, and each affected window (GeneralWnd<T>.g_Self, skipped when
 * null) is refreshed or its red-dot badge recomputed. Any other result is cast to DEFINE.RESULT
 * and shown through TalvoviaTool.SendNote. Where a tip shows a gained or spent amount, it is
 * computed against the cache before the cache is overwritten, so the order of those steps matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SYRIVO.Network;
using SYRIVO.Network.Protocols;

/// <summary>
/// The class holds no state of its own. Each handler works only from the message it receives and
/// from global singletons such as GData and the GeneralWnd&lt;T&gt; instances, so handlers never
/// depend on one another's local data.
/// </summary>
public class ByPassProtocolEvent : ProtocolReceived
{
    /// <summary>
    /// The only instance. Initializing it runs the constructor and wires every handler once.
    /// Because the constructor is private, outside code cannot build a second instance, and a
    /// second instance would add a second subscription to every event.
    /// </summary>
    public static readonly ByPassProtocolEvent m_Event = new ByPassProtocolEvent();
    /// <summary>
    /// Every subscription is made here, during the static initialization of m_Event, and no handler
    /// is ever unsubscribed afterward.
    /// </summary>
    private ByPassProtocolEvent()
    {
        #region Others
        // Scheduled resets. The message names which time boundary passed, the cache applies the
        // matching reset, and then only the windows whose content depends on that boundary are
        // refreshed. Reset types missing from the switch fall through with no effect.
        base.OnResetReceived += (e, protocolData) =>
        {
            switch (protocolData.GetOrSetResetType)
            {
                case DEFINE.SERVER_VALUE_TYPE.DAY_GAP:
                    Debug.Log("Client : 現在進行00:00每日重置");
                    // The reset receives the tick count carried in the message, not a value read
                    // from a local clock.
                    GData.g_PlayerData.DayReset0000(protocolData.lTicks);

                    // The windows are refreshed only after DayReset0000 has run, so they read the
                    // values that were just reset.
                    if (GeneralWnd<MainWnd>.g_Self != null)
                    {
                        GeneralWnd<MainWnd>.g_Self.OnlineGiftRefresh();
                    }

                    if (GeneralWnd<FriendWnd>.g_Self != null)
                    {
                        GeneralWnd<FriendWnd>.g_Self.Refresh();
                    }

                    if (GeneralWnd<DailyGiftWnd>.g_Self != null)
                    {
                        GeneralWnd<DailyGiftWnd>.g_Self.Refresh();
                    }
                    break;
                case DEFINE.SERVER_VALUE_TYPE.DAY_START_00_03:
                    Debug.Log("Client : 現在進行03:00每日重置");
                    // The 03:00 reset also takes lTicks from the message. After it, only the gift
                    // box and announcement windows are refreshed.
                    GData.g_PlayerData.DayReset0300(protocolData.lTicks);

                    if (GeneralWnd<GiftBoxWnd>.g_Self != null)
                    {
                        GeneralWnd<GiftBoxWnd>.g_Self.Refresh();
                    }

                    if (GeneralWnd<AnnounceWnd>.g_Self != null)
                    {
                        GeneralWnd<AnnounceWnd>.g_Self.RefreshAnnounce();
                    }
                    break;
                case DEFINE.SERVER_VALUE_TYPE.WEEK_GAP:
                    Debug.Log("Client : 現在進行每周重置");
                    // WeekReset takes no tick value, and no window is refreshed after it.
                    GData.g_PlayerData.WeekReset();
                    break;
                case DEFINE.SERVER_VALUE_TYPE.MONTH_GAP:
                    Debug.Log("Client : 現在進行每月重置");
                    break;
                case DEFINE.SERVER_VALUE_TYPE.MONTH_00_GAP:
                    Debug.Log("Client : 現在進行每月00:00重置");
                    // The monthly reset is followed by a refresh of DailyGiftWnd only.
                    GData.g_PlayerData.Month0000Reset();
                    if (GeneralWnd<DailyGiftWnd>.g_Self != null)
                    {
                        GeneralWnd<DailyGiftWnd>.g_Self.Refresh();
                    }
                    break;
            }
        };
        #endregion

        #region Item
        // Reply to selling an item. The message carries the item's record after the sale, so
        // item.nNum is the count that remains.
        base.OnB2C_SellItemReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                uint xItemID = protocolData.item.uXID;
                // num is the number of units sold: the cached count before the sale minus the
                // count that remains. For example, holding 10 when the server reports 7 left gives
                // num = 3.
                int num = GData.g_PlayerData.GetItemNum(xItemID) - protocolData.item.nNum;
                GetTipWnd obj = GetTipWnd.Create();
                // The steel shown is the table's nSellPrice times num. With a price of 50 and num
                // = 3, the tip shows 150. This line must run before UpdateData below, because
                // afterwards the cache already holds 7 and num would come out as 0.
                obj.CreateObj_Steel(GameDataReader._ITEM_.GetData(xItemID).nSellPrice * num);
                obj.ReadyShowObj();

                // The single returned record is wrapped in an array to match the array form of
                // UpdateData.
                GData.g_PlayerData.UpdateData(new DB_ITEM_DATA[] { protocolData.item });
                if (GeneralWnd<ItemWnd>.g_Self != null)
                {
                    GeneralWnd<ItemWnd>.g_Self.Refresh();
                }

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    // The badge is recomputed from the cache, so this line has to come after the
                    // merge above.
                    GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                }
            }
            else
            {
                // Any nonzero uResult is treated as a DEFINE.RESULT code and shown as a note. No
                // cache change is made in that case.
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Items
        // Reward claimed from an activity. There is no uResult check, so every collection in the
        // message is merged as given, together with the activity's own record.
        base.OnB2C_ReceiveActivityReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.items);
            GData.g_PlayerData.UpdateData(protocolData.equips);
            GData.g_PlayerData.UpdateData(protocolData.mechs);
            GData.g_PlayerData.UpdateData(new DB_ACTIVITY_DATA[] { protocolData.activity });

            if (GeneralWnd<ActivityWnd>.g_Self != null)
            {
                // ActivityWnd receives the whole message, not just the merged records.
                GeneralWnd<ActivityWnd>.g_Self.ReceiveRefresh(protocolData);
            }

            // The equipment badge is recomputed only when equipment came back. The item and mech
            // badges below are always recomputed.
            if (protocolData.equips.Length > 0)
            {
                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_EquipBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.EquipWndRedPointCheck());
                }
            }

            if (GeneralWnd<MainWnd>.g_Self != null)
            {
                GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                GeneralWnd<MainWnd>.g_Self.m_MechBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.MechWndRedPointCheck());
            }

            // The reward popup is built from the message's equipment and mechs with no follow-up
            // callback. It runs even when neither window above is open.
            MechTipWnd.Create(protocolData.equips, protocolData.mechs, null);
        };

        // Reply to clearing the item window's new-item markers. Items and equipment are merged,
        // and then only the item badge is recomputed.
        base.OnB2C_UpdateItemWndNewFlagReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.items);
                GData.g_PlayerData.UpdateData(protocolData.equips);

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Same as the item-window variant, but for mechs. The collection field here is named
        // Mechs, with a capital M.
        base.OnB2C_UpdateMechWndNewFlagReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.Mechs);

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_MechBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.MechWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Equip
        // Reply to selling equipment. The tip lists every returned category, including the point,
        // steel, tech point and medal amounts read straight from the message. Those amounts are
        // not differences computed against the cache, so creating the tip before the merge does
        // not change what it shows.
        base.OnB2C_SellEquipReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GetTipWnd obj = GetTipWnd.Create();
                obj.CreateObj_Point(protocolData.Point);
                obj.CreateObj(protocolData.mechs);
                obj.CreateObj(protocolData.equips);
                obj.CreateObj(protocolData.items);
                obj.CreateObj_Steel(protocolData.Steel);
                obj.CreateObj_TechPoint(protocolData.TechPoint);
                obj.CreateObj_Medal(protocolData.Medal);
                obj.ReadyShowObj();

                GData.g_PlayerData.UpdateData(protocolData.items);
                GData.g_PlayerData.UpdateData(protocolData.equips);
                GData.g_PlayerData.UpdateData(protocolData.mechs);

                if (GeneralWnd<ItemWnd>.g_Self != null)
                {
                    // ItemWnd gets isKeepCurrentPage(true) rather than Refresh.
                    GeneralWnd<ItemWnd>.g_Self.isKeepCurrentPage(true);
                }

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                    GeneralWnd<MainWnd>.g_Self.m_MechBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.MechWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to locking equipment. Only the one equipment record changes, so no badge is
        // recomputed.
        base.OnB2C_LockEquipReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_EQUIP_DATA[] { protocolData.equip });

                if (GeneralWnd<ItemWnd>.g_Self != null)
                {
                    GeneralWnd<ItemWnd>.g_Self.isKeepCurrentPage(true);
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Use Item
        // Reply to using an item. When the message carries an AP amount, the outcome is shown as a
        // text tip. Otherwise the mech/equipment popup is followed by the reward list.
        base.OnB2C_UseItemReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                DB_ITEM_DATA[] items = protocolData.items;
                DB_EQUIP_DATA[] equips = protocolData.equips;
                DB_MECH_DATA[] mechs = protocolData.mechs;

                // residue and Name are filled from the last entry of items only. If items is
                // empty, they stay at 0 and the empty string.
                int residue = 0;
                string Name = string.Empty;

                List<string> NameList = new List<string>();

                if (protocolData.Ap != 0)
                {
                    // The AP amount comes first in the joined list, written as the number followed
                    // by "AP".
                    NameList.Add(protocolData.Ap.ToString() + "AP");
                    for (int i = 0; i < items.Length; i++)
                    {
                        // The last entry is treated as the consumed item. residue is the old
                        // cached count minus the new count; holding 5 and left with 4 gives
                        // residue = 1.
                        if (i == items.Length - 1)
                        {
                            residue = GData.g_PlayerData.GetItemNum(items[i].uXID) - items[i].nNum;
                            Name = GameDataReader._ITEM_.GetData(items[i].uXID).pName;
                        }
                        else
                        {
                            // Every other entry is treated as a gain. The sign is reversed here:
                            // new count minus cached count, so going from 2 to 5 adds "3", then
                            // string 308, then the item's name. These lines read the cache before
                            // the merge at the end of the handler.
                            NameList.Add((items[i].nNum - GData.g_PlayerData.GetItemNum(items[i].uXID)) + GameDataReader._STRINGDATA_.GetString(308) + GameDataReader._ITEM_.GetData(items[i].uXID).pName);
                        }
                    }

                    // String-table entry 307 is used as a format with three arguments: the
                    // consumed count, the consumed item's name, and the gains joined by "、".
                    TipWnd.Create(
                    string.Format(GameDataReader._STRINGDATA_.GetString(307),
                    residue.ToString(), Name, string.Join("、", NameList.ToArray())), null);
                }
                else
                {
                    // Without AP, the mech/equipment popup opens first, and its callback then
                    // builds the reward list. The callback reads protocolData directly, so it does
                    // not depend on when the cache merge below runs.
                    MechTipWnd.Create(equips, mechs, delegate
                    {
                        GetTipWnd obj = GetTipWnd.Create();
                        obj.CreateObj_Point(protocolData.Point);
                        obj.CreateObj(protocolData.mechs);
                        obj.CreateObj(protocolData.equips);
                        obj.CreateObj(protocolData.items);
                        obj.CreateObj_Steel(protocolData.Steel);
                        obj.CreateObj_TechPoint(protocolData.TechPoint);
                        obj.CreateObj_Medal(protocolData.Medal);
                        obj.ReadyShowObj();
                    });
                }

                // The merge comes after both branches, because both branches read counts from the
                // cache as they were before this reply.
                GData.g_PlayerData.UpdateData(items);
                GData.g_PlayerData.UpdateData(equips);
                GData.g_PlayerData.UpdateData(mechs);

                if (GeneralWnd<ItemWnd>.g_Self != null)
                {
                    GeneralWnd<ItemWnd>.g_Self.isKeepCurrentPage(true);
                }

                if (GeneralWnd<ApWnd>.g_Self != null)
                {
                    GeneralWnd<ApWnd>.g_Self.Refresh();
                }

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                    GeneralWnd<MainWnd>.g_Self.m_MechBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.MechWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Battle
        //////////////////////////////////////////////////////////////////////////
        //FF 創建戰鬥
        //////////////////////////////////////////////////////////////////////////
        base.OnB2C_CreateBattleReceived += (object e, B2C_CreateBattle protocolData) =>
        {
            // On success, the battle is entered behind a door transition. DoorEffect calls
            // m_CallBackMid partway through, to swap the screen, and m_CallBackEnd when it
            // finishes, to start the battle.
            if (protocolData.uResult == 0)
            {
                // DoorEffect is created and both callbacks are assigned before ObjShow(true) at
                // the end, so both are in place when the effect starts.
                GeneralWnd<DoorEffect>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/DoorEffect");
                GeneralWnd<DoorEffect>.g_Self.m_CallBackMid = delegate
                {
                    // The battle window is built inside ChangeFocusWnd's callback, with true
                    // passed as the second argument.
                    MainScreen.ChangeFocusWnd(delegate
                    {
                        // The stage ID, both seeds and both keys are copied from the reply onto
                        // the new BattleWnd before ObjShow(true). m_uKey is read again later by
                        // the finish-battle handler when it builds the report.
                        GeneralWnd<BattleWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/BattleWnd/BattleWnd");
                        GeneralWnd<BattleWnd>.g_Self.m_uStageID = protocolData.uStageID;
                        GeneralWnd<BattleWnd>.g_Self.m_nSeedA = protocolData.nSeedA;
                        GeneralWnd<BattleWnd>.g_Self.m_nSeedB = protocolData.nSeedB;
                        GeneralWnd<BattleWnd>.g_Self.m_uKey = protocolData.uKey;
                        GeneralWnd<BattleWnd>.g_Self.m_lKey = protocolData.lKey;
                        GeneralWnd<BattleWnd>.g_Self.ObjShow(true);

                        // Once the battle window is shown, the resource bar is destroyed, the door
                        // is told to open, and any loading window is removed.
                        GeneralWnd<ResourcesWnd>.DestroyWnd();

                        if (GeneralWnd<DoorEffect>.g_Self != null)
                        {
                            GeneralWnd<DoorEffect>.g_Self.Open();
                        }

                        if (GeneralWnd<LoadingWnd>.g_Self != null)
                        {
                            GeneralWnd<LoadingWnd>.g_Self.DestroySelf();
                        }
                    }, true);
                };
                // When the transition ends, the pre-battle talk runs first. m_bStartBattle becomes
                // true only from that talk's callback, so the battle cannot start while the talk
                // is still on screen.
                GeneralWnd<DoorEffect>.g_Self.m_CallBackEnd = delegate
                {
                    if (GeneralWnd<BattleWnd>.g_Self != null)
                    {
                        System.Action callback = delegate
                        {
                            GeneralWnd<BattleWnd>.g_Self.m_bStartBattle = true;
                        };
                        GeneralWnd<BattleWnd>.g_Self.CheckTalk(DEFINE.BATTLE_TALK.PRE, callback);
                    }
                };
                GeneralWnd<DoorEffect>.g_Self.ObjShow(true);
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Mech
        // Reply to assigning a mech. MechWnd receives the updated record through SetMechCallBack,
        // and the mech badge is recomputed.
        base.OnB2C_SetMechReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_MECH_DATA[] { protocolData.mech });

                if (GeneralWnd<MechWnd>.g_Self != null)
                {
                    GeneralWnd<MechWnd>.g_Self.SetMechCallBack(protocolData.mech);
                }

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_MechBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.MechWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        //////////////////////////////////////////////////////////////////////////
        //FF 機體升級
        //////////////////////////////////////////////////////////////////////////
        base.OnB2C_LvUpMechReceived += (e, protocolData) =>
        {
            // Reply to a mech level-up. The updated mech record replaces the cached one.
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_MECH_DATA[] { protocolData.mech });

                if (GeneralWnd<MechStatusWnd>.g_Self != null)
                {
                    // The status window is refreshed first. The level-up effect is then started as
                    // a coroutine on the GameMainObj instance, positioned relative to
                    // MechStatusWnd's transform.
                    GeneralWnd<MechStatusWnd>.g_Self.Refresh();

                    //升級特效
                    GeneralWnd<GameMainObj>.g_Self.StartCoroutine(ParticlePlayer.PlayEff("20041", GeneralWnd<MechStatusWnd>.g_Self.transform, 
                                                                                         new Vector3(-150, -227 + 100, -50)));
                }

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    // The mech badge is recomputed from the merged cache.
                    GeneralWnd<MainWnd>.g_Self.m_MechBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.MechWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Team
        // Reply to changing a team. Both the team record and the account record are merged, and
        // only the equipment badge is recomputed.
        base.OnB2C_SetTeamReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_TEAM_DATA[] { protocolData.team });
                GData.g_PlayerData.UpdateData(protocolData.account);

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_EquipBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.EquipWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Disconnect
        // The server forced a disconnect. uResult is used directly as a string-table ID for the
        // message, and nothing is torn down until the player dismisses that tip.
        base.OnB2C_DisconnectClientReceived += (e, protocolData) =>
        {
            string nomalMsg = GameDataReader._STRINGDATA_.GetString(protocolData.uResult);

            TipWnd.Create(nomalMsg, delegate
            {
                // Teardown order: the player cache is reset, the main screens and resource bar are
                // destroyed, the network connection is dropped, the tutorial window is destroyed,
                // and finally the "Reload" scene is loaded.
                GData.ReIniPlayerDataCache();
                GeneralWnd<MainScreen>.DestroyWnd();
                MainScreen.CloseWnd();
                GeneralWnd<ResourcesWnd>.DestroyWnd();
                GeneralWnd<NetWorkTask>.g_Self.DisConnect();
                GeneralWnd<BeginerWnd>.DestroyWnd();
                Application.LoadLevel("Reload");   //詢問斷線後回登入畫面
            });
        };
        #endregion

        #region Login
        // Game-server login reply. There is no uResult check: the server time and account data are
        // stored as received.
        base.OnB2C_ClientLoginReceived += (e, protocolData) =>
        {
            // Server time is set before any other data, so later cache logic that depends on it
            // has the server's clock available.
            GData.g_PlayerData.SetServerTimeTicks(protocolData.lServerTicks);
            GData.g_PlayerData.UpdateData(protocolData.aAccountData);

            if (GeneralWnd<NetWorkTask>.g_Self != null)
            {
                // The try-login flag is cleared and the reconnect token is kept only when
                // NetWorkTask exists.
                GeneralWnd<NetWorkTask>.g_Self.m_IsTryLogin = false;
                GeneralWnd<NetWorkTask>.g_Self.ReconnectToken = protocolData.reconnectToken;
            }

            // The request for the full game data is sent before m_bLoginSuccess is raised. That
            // data comes back through the Update_AllGame_DATA handler.
            TalvoviaTool.Send(new LoadGameData());
            GData.m_bLoginSuccess = true;
        };

        // The login server's answer: on success, move to the game server it names and log in
        // there with its key.
        base.OnM2C_LoginReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                // A quick account is stored only when the reply contains one and the login window
                // is still open to receive it.
                if (!string.IsNullOrEmpty(protocolData.pQuickAccount) && GeneralWnd<LoginWnd>.g_Self != null)
                {
                    GeneralWnd<LoginWnd>.g_Self.CreateQuickAccount(protocolData.pQuickAccount, protocolData.pQuickPassword);
                }

                // The connection to the named address is made first, and then C2B_Login is sent
                // carrying lKey from this reply.
                GeneralWnd<NetWorkTask>.g_Self.ConnectToServer(protocolData.pIP, protocolData.nPort);
                TalvoviaTool.Send(new C2B_Login() { lKey = protocolData.lKey });
            }
            else
            {
                // On failure the try-login flag is cleared so another attempt can start, the
                // loading window is closed, and the result is shown.
                GeneralWnd<NetWorkTask>.g_Self.m_IsTryLogin = false;
                GeneralWnd<LoadingWnd>.DestroyWnd();
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to account creation. The try-login flag is cleared whatever the result.
        base.OnM2C_CreateAccountReceived += (e, protocolData) =>
        {
            GeneralWnd<NetWorkTask>.g_Self.m_IsTryLogin = false;
            if (protocolData.uResult == 0)
            {
                if (GeneralWnd<LoginWnd>.g_Self != null)
                {
                    // LoginWnd receives the whole reply on success.
                    GeneralWnd<LoginWnd>.g_Self.CreateAccountSuccess(protocolData);
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to binding the current account to a login method. The chosen credentials are saved
        // to PlayerPrefs for the next start.
        base.OnBindAccountReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.aAccountData);

                // Credential keys are suffixed with the stored server ID, which defaults to 0. For
                // example, server 3 stores its account under Prefs_Account followed by 3.
                int serverID = PlayerPrefs.GetInt(LoginWnd.Prefs_ServerID, 0);
                // Account logins save the account and password for this server. Facebook logins
                // save a token that is not tied to a server. Any other login type saves nothing
                // here.
                switch (protocolData.nLoginType)
                {
                    case (int)DEFINE.LOGIN_TYPE.ACCOUNT:
                        PlayerPrefs.SetInt(LoginWnd.Prefs_LoginType, (int)DEFINE.LOGIN_TYPE.ACCOUNT);
                        PlayerPrefs.SetString(LoginWnd.Prefs_Account + serverID, protocolData.pAccount);
                        PlayerPrefs.SetString(LoginWnd.Prefs_Password + serverID, protocolData.pPassWord);
                        break;
                    case (int)DEFINE.LOGIN_TYPE.FB:
                        PlayerPrefs.SetInt(LoginWnd.Prefs_LoginType, (int)DEFINE.LOGIN_TYPE.FB);
                        PlayerPrefs.SetString(LoginWnd.Prefs_FBToken, protocolData.pFBToken);
                        break;
                }
                // The quick credentials for this server are blanked in every successful case, so
                // the quick login is no longer offered afterward.
                PlayerPrefs.SetString(LoginWnd.Prefs_QuickAccount + serverID, string.Empty);
                PlayerPrefs.SetString(LoginWnd.Prefs_QuickPassword + serverID, string.Empty);

                // After the confirmation tip (string 398), the bind and settings windows are
                // closed if they are open.
                TipWnd.Create(GameDataReader._STRINGDATA_.GetString(398), null);

                if (GeneralWnd<BindWnd>.g_Self != null)
                {
                    GeneralWnd<BindWnd>.DestroyWnd();
                }

                if (GeneralWnd<SettingWnd>.g_Self != null)
                {
                    GeneralWnd<SettingWnd>.DestroyWnd();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Full game data after login. Each part is loaded into the cache with LoadData rather than
        // merged with UpdateData.
        base.OnUpdate_AllGame_DATAReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.LoadData(protocolData.updateData1);
            GData.g_PlayerData.LoadData(protocolData.updateData2);
            GData.g_PlayerData.LoadData(protocolData.updateData3);
            GData.g_PlayerData.LoadData(protocolData.updateData5);
            GData.g_PlayerData.LoadData(protocolData.updateData6);
            GData.g_PlayerData.LoadData(protocolData.updateData7);
            GData.g_PlayerData.LoadData(protocolData.updateData8);
            GData.g_PlayerData.LoadData(protocolData.updateData9);
            GData.g_PlayerData.LoadData(protocolData.updateData10);
            GData.g_PlayerData.LoadData(protocolData.updateData11);
            GData.g_PlayerData.LoadData(protocolData.updateData12);
            GData.g_PlayerData.LoadData(protocolData.updateData13);
            GData.g_PlayerData.LoadData(protocolData.updateData14);
            GData.g_PlayerData.LoadData(protocolData.updateData15);
            GData.g_PlayerData.LoadData(protocolData.updateData16);
            GData.g_PlayerData.LoadData(protocolData.updateData17);
            GData.g_PlayerData.LoadData(protocolData.updateData18);
            GData.g_PlayerData.LoadData(protocolData.updateData19);
            GData.g_PlayerData.LoadData(protocolData.updateData20);
            GData.g_PlayerData.LoadData(protocolData.updateData21);
            // Parts 22 and 23 arrive as single records and are wrapped in arrays for the array
            // form of LoadData.
            GData.g_PlayerData.LoadData(new DB_EQUIP_RANK_DATA[] { protocolData.updateData22 });
            GData.g_PlayerData.LoadData(new DB_STAGE_RANK_DATA[] { protocolData.updateData23 });
            // The new login time comes from this message.
            GData.g_PlayerData.UpdateLoginTime(protocolData.lNewLoginTime);

            // The main screen is closed and recreated only once the cache reports that every part
            // is loaded. Until then, this handler just stores the data.
            if (GData.g_PlayerData.IsLoadAllState())
            {
                MainScreen.CloseWnd();
                MainScreen.Create();
            }
        };

        // Reply to creating a role. The account, team, soldiers, equipment, mechs and items are
        // all merged before the main screen is rebuilt.
        base.OnB2C_CreateRoleReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.aAccountData);
                GData.g_PlayerData.UpdateData(new DB_TEAM_DATA[] { protocolData.team });
                GData.g_PlayerData.UpdateData(protocolData.soldiers);
                GData.g_PlayerData.UpdateData(protocolData.equips);
                GData.g_PlayerData.UpdateData(protocolData.mechs);
                GData.g_PlayerData.UpdateData(protocolData.items);

                // The main screen is closed, recreated and then given its default window.
                MainScreen.CloseWnd();
                MainScreen.Create();
                MainScreen.OpenDefaultWnd();

                // The badge check follows the rebuild, so it applies to whichever MainWnd the
                // rebuild left in place.
                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                    GeneralWnd<MainWnd>.g_Self.m_MechBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.MechWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Compose
        // Reply to composing equipment. The updated items and equipment are merged and the compose
        // window is refreshed before the result is shown.
        base.OnB2C_ComposeReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.updateItems);
                GData.g_PlayerData.UpdateData(protocolData.updateEquips);

                if (GeneralWnd<ComposeWnd>.g_Self != null)
                {
                    GeneralWnd<ComposeWnd>.g_Self.Refresh();
                }

                // The result is looked up in the equipment table by uItemID. Results whose seat is
                // MECH get the mech-style popup with BOX_TYPE.EQUIP; all other results get the
                // plain reward list.
                GameDataReader._EQUIP_ XmlData = GameDataReader._EQUIP_.GetData(protocolData.uItemID);
                if (XmlData.seat == DEFINE.SEAT_TYPE.MECH)
                {
                    MechTipWnd.Create(DEFINE.BOX_TYPE.EQUIP, protocolData.uItemID);
                }
                else
                {
                    GetTipWnd obj = GetTipWnd.Create();
                    obj.CreateObj(protocolData.updateEquips);
                    obj.ReadyShowObj();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Exchange
        // Reply to an exchange. The refreshed items, equipment, mechs and the exchange record
        // itself are merged first.
        base.OnB2C_ExchangeItemReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.refreshItems);
                GData.g_PlayerData.UpdateData(protocolData.refreshEquips);
                GData.g_PlayerData.UpdateData(protocolData.refreshMechs);
                GData.g_PlayerData.UpdateData(new DB_EXCHANGE_DATA[] { protocolData.exchange });

                // The exchange definition is looked up by the uXid of the returned exchange
                // record.
                GameDataReader._EXCHANGE_ Xml = GameDataReader._EXCHANGE_.GetData(protocolData.exchange.uXid);

                // The mech-style popup is used when the exchange gives a mech, or gives equipment
                // whose seat is MECH. Everything else goes to the plain reward list.
                if ((Xml.m_eGetType == DEFINE.BOX_TYPE.MECH) ||
                   ((Xml.m_eGetType == DEFINE.BOX_TYPE.EQUIP) && 
                    (GameDataReader._EQUIP_.GetData(Xml.m_uGetValue).seat == DEFINE.SEAT_TYPE.MECH)))
                {
                    MechTipWnd.Create(Xml);
                }
                else
                {
                    GetTipWnd tip = GetTipWnd.Create();
                    tip.CreateObj(protocolData.refreshMechs);
                    tip.CreateObj(protocolData.refreshEquips);
                    tip.CreateObj(protocolData.refreshItems);
                    // If none of the refreshed lists produced an entry in the tip's grid, the
                    // empty tip is destroyed and string 233, formatted with the exchange's
                    // comment, is shown instead.
                    if (tip.m_Grid.GetChildList().Count <= 0)
                    {
                        tip.DestroySelf();
                        TipWnd.Create(GameDataReader._STRINGDATA_.GetString(233, Xml.GetComment()), null);
                    }
                    else
                    {
                        tip.ReadyShowObj();
                    }
                }

                if (GeneralWnd<ExchangeWnd>.g_Self != null)
                {
                    // ExchangeWnd keeps its current page instead of being refreshed.
                    GeneralWnd<ExchangeWnd>.g_Self.isKeepCurrentPage(true);
                }

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                    GeneralWnd<MainWnd>.g_Self.m_MechBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.MechWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion
        
        #region Point
        // A point record pushed on its own. It is merged and the resource bar is refreshed, with
        // no result check.
        base.OnDB_POINT_DATAReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData);

            if (GeneralWnd<ResourcesWnd>.g_Self != null)
            {
                GeneralWnd<ResourcesWnd>.g_Self.Refresh();
            }
        };

        // Reply to adding free points. aRefreshData is merged and the resource bar is refreshed.
        base.OnB2C_AddFreePointReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.aRefreshData);

                if (GeneralWnd<ResourcesWnd>.g_Self != null)
                {
                    GeneralWnd<ResourcesWnd>.g_Self.Refresh();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        base.OnUpdateMedalReceived += (e, protocolData) =>
        {
            // The medal value is overwritten, not incremented, so nUpdateNum is treated as the new
            // total.
            GData.g_PlayerData.m_AccountData.nMedal = protocolData.nUpdateNum;

            if (GeneralWnd<ResourcesWnd>.g_Self != null)
            {
                GeneralWnd<ResourcesWnd>.g_Self.Refresh();
            }
        };

        base.OnUpdateTechPointReceived += (e, protocolData) =>
        {
            // The tech point total is overwritten with nUpdateNum in the same way.
            GData.g_PlayerData.m_AccountData.nTechPoint = protocolData.nUpdateNum;

            if (GeneralWnd<ResourcesWnd>.g_Self != null)
            {
                GeneralWnd<ResourcesWnd>.g_Self.Refresh();
            }
        };

        base.OnUpdateSteelReceived += (e, protocolData) =>
        {
            // The steel total is overwritten with nUpdateNum in the same way.
            GData.g_PlayerData.m_AccountData.nSteel = protocolData.nUpdateNum;

            if (GeneralWnd<ResourcesWnd>.g_Self != null)
            {
                GeneralWnd<ResourcesWnd>.g_Self.Refresh();
            }
        };
        #endregion

        #region Facebook
        // Reply to inviting friends. The invite count is set directly on the account, and the
        // invitation records are merged.
        base.OnB2C_InviteFBFriendReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.m_AccountData.nInviteNum = protocolData.nInviteNum;
                GData.g_PlayerData.UpdateData(protocolData.records);
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Quest
        // Reply to giving up a quest. The returned quest record replaces the cached one and the
        // quest window is refreshed.
        base.OnB2C_GiveUpQuestReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_QUEST_DATA[] { protocolData.aQuest });
                if (GeneralWnd<QuestWnd>.g_Self != null)
                {
                    GeneralWnd<QuestWnd>.g_Self.Refresh();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to finishing a quest. A talk may be queued to run after the reward popup, and then
        // every refreshed collection is merged.
        base.OnB2C_FinishQuestReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                DB_ITEM_DATA[] mAryItem = protocolData.aRefreshItem;
                DB_EQUIP_DATA[] mAryEquip = protocolData.aRefreshEquip;
                DB_MECH_DATA[] mAryMech = protocolData.aRefreshMech;

                // Talkcallback stays null when no finished quest has a talk, and the popup then
                // opens without a follow-up.
                System.Action Talkcallback = null;

                if (protocolData.aLogQuests.Length > 0)
                {
                    // Only the first logged quest that has a table entry and a talk list gets a
                    // talk, because of the break once it is found. Entries with no quest data are
                    // skipped.
                    foreach (DB_LOG_QUEST logdata in protocolData.aLogQuests)
                    {
                        var Xml_quest = GameDataReader._QUEST_.GetData(logdata.uXID);

                        if (Xml_quest == null)
                        {
                            continue;
                        }

                        List<GameDataReader._TALK_> TalkList = GameDataReader._TALK_.GetTalk(Xml_quest.uTalkID);
                        if (TalkList != null)
                        {
                            Talkcallback = delegate
                            {
                                // The talk opens only if the quest window still exists when the
                                // popup finishes, since it is parented to that window's transform.
                                if (GeneralWnd<QuestWnd>.g_Self == null)
                                {
                                    return;
                                }
                                GeneralWnd<TalkWnd>.Create(GeneralWnd<QuestWnd>.g_Self.transform, "ResGUI/TalkWnd/TalkWnd");
                                GeneralWnd<TalkWnd>.g_Self.ObjShow(true);

                                // Closing the talk destroys the talk window.
                                GeneralWnd<TalkWnd>.g_Self.m_CallBack = delegate
                                {
                                    GeneralWnd<TalkWnd>.DestroyWnd();
                                };

                                GeneralWnd<TalkWnd>.g_Self.StartQuestCallBack(Xml_quest.uTalkID, Xml_quest.id);
                            };
                            break;
                        }
                    }
                }
                // The popup shows the message's equipment and mechs. Talkcallback, if set, runs
                // after the popup.
                MechTipWnd.Create(mAryEquip, mAryMech, Talkcallback);

                // The log quests, items and equipment are merged first. aRefreshQuests then
                // replaces finished quests with their follow-ups, and the mechs and soldiers are
                // merged last.
                GData.g_PlayerData.UpdateData(protocolData.aLogQuests);
                GData.g_PlayerData.UpdateData(protocolData.aRefreshItem);
                GData.g_PlayerData.UpdateData(protocolData.aRefreshEquip);
                //舊任務變新任務
                GData.g_PlayerData.UpdateData(protocolData.aRefreshQuests);

                GData.g_PlayerData.UpdateData(protocolData.aRefreshMech);
                GData.g_PlayerData.UpdateData(protocolData.aRefreshSoldier);

                if (GeneralWnd<QuestWnd>.g_Self != null)
                {
                    GeneralWnd<QuestWnd>.g_Self.Refresh();
                }

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                    GeneralWnd<MainWnd>.g_Self.m_MechBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.MechWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to taking an organization quest. The new quest is merged and the quest window is
        // refreshed.
        base.OnB2C_CatchOrganizationQuestReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_QUEST_DATA[] { protocolData.aNewQuest });

                if (GeneralWnd<QuestWnd>.g_Self != null)
                {
                    GeneralWnd<QuestWnd>.g_Self.Refresh();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Make Item
        // Purchase from the shop. Only the success case is handled in this handler.
        base.OnB2C_BuyShopReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.shops);
                TipWnd.Create(GameDataReader._STRINGDATA_.GetString(84), null);
                // The IAP handler is told which shop records succeeded, after the cache already
                // holds them.
                GData.g_Iap.PurchaseSucceed(protocolData.shops);

                if (GeneralWnd<MakeItemWnd>.g_Self != null)
                {
                    GeneralWnd<MakeItemWnd>.g_Self.Refresh();
                }
            }
        };

        // Reply to cancelling manufacture. The single machine record is replaced and the make
        // window is refreshed.
        base.OnB2C_CancelManufactureReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_MACHINE_DATA[] { protocolData.aMachine });

                if (GeneralWnd<MakeItemWnd>.g_Self != null)
                {
                    GeneralWnd<MakeItemWnd>.g_Self.Refresh();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Collecting finished manufactured items. The tip lists aItems as returned, and then the
        // items and machines are merged.
        base.OnB2C_GetManufactureItemReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GetTipWnd tip = GetTipWnd.Create();
                tip.CreateObj(protocolData.aItems);
                tip.ReadyShowObj();

                GData.g_PlayerData.UpdateData(protocolData.aItems);
                GData.g_PlayerData.UpdateData(protocolData.aMachines);

                if (GeneralWnd<MakeItemWnd>.g_Self != null)
                {
                    // The make window plays its particle effect toward lTargets, and its plain
                    // Refresh runs only when that effect's callback fires.
                    GeneralWnd<MakeItemWnd>.g_Self.RefreshByParticle(delegate
                    {
                        GeneralWnd<MakeItemWnd>.g_Self.Refresh();
                    }, protocolData.lTargets);
                }

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to starting manufacture. It updates the single machine record, like the cancel
        // reply.
        base.OnB2C_ManufactureItemReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_MACHINE_DATA[] { protocolData.aMachine });

                if (GeneralWnd<MakeItemWnd>.g_Self != null)
                {
                    GeneralWnd<MakeItemWnd>.g_Self.Refresh();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to speeding up manufacture. It also replaces the machine record and refreshes the
        // make window.
        base.OnB2C_MakeItemSpeedUpReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_MACHINE_DATA[] { protocolData.aMachine });

                if (GeneralWnd<MakeItemWnd>.g_Self != null)
                {
                    GeneralWnd<MakeItemWnd>.g_Self.Refresh();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Tech
        // Reply to a tech upgrade. Both the tech record and the machine record change, and both
        // tech windows are refreshed if open.
        base.OnB2C_UpgradeTechReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_TECH_DATA[] { protocolData.aData });
                GData.g_PlayerData.UpdateData(new DB_MACHINE_DATA[] { protocolData.aMachine });

                if (GeneralWnd<TechWnd>.g_Self != null)
                {
                    GeneralWnd<TechWnd>.g_Self.Refresh();
                }

                if (GeneralWnd<TechSubWnd>.g_Self != null)
                {
                    GeneralWnd<TechSubWnd>.g_Self.Refresh();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Ration
        // Reply to refreshing draw records. The records are merged and the ration window is
        // re-shown with ObjShow(true).
        base.OnB2C_RefreshDrawRecordReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.aDatas);
                if (GeneralWnd<RationWnd>.g_Self != null)
                {
                    GeneralWnd<RationWnd>.g_Self.ObjShow(true);
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to a draw. The record is merged and the ration window shows the result at nIndex.
        base.OnB2C_DrawReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_DRAWRECORD_DATA[] { protocolData.aData });
                if (GeneralWnd<RationWnd>.g_Self != null)
                {
                    GeneralWnd<RationWnd>.g_Self.ResultShow(protocolData.nIndex);
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

       // Paid refresh of the draw record. It is handled like the plain refresh, but with a single
       // record.
       base.OnB2C_PointRefreshDrawRecordReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_DRAWRECORD_DATA[] { protocolData.aData });
                if (GeneralWnd<RationWnd>.g_Self != null)
                {
                    GeneralWnd<RationWnd>.g_Self.ObjShow(true);
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Gashapon
        // Gashapon result. Items and equipment are merged first, then the whole message goes to
        // GashaponWnd. Only the success case is handled here.
        base.OnB2C_GashaponReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.items);
                GData.g_PlayerData.UpdateData(protocolData.equips);
                GeneralWnd<GashaponWnd>.g_Self.doGashaponWnd(protocolData);
            }
        };

        // Next free gashapon time. CostType is cast to GASHAPON_TYPE to pick which timer to
        // update.
        base.OnB2C_FreeGashaponTimeReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateFreeGashaponTime((DEFINE.GASHAPON_TYPE)protocolData.CostType, protocolData.lNextFreeTime);
        };
        #endregion

        #region Activity
        // Pushed activity records, merged into the cache with no UI change.
        base.OnB2C_UpdateActivityReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.aActivity);
        };

        // Activity data pushed on a timer. The board and the prompt react only when MainWnd
        // exists.
        base.OnUpdateActivityData_ByTimeReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.updateData);

            if (GeneralWnd<MainWnd>.g_Self != null)
            {
                // The board component on m_BoardBtn is refreshed right away.
                GeneralWnd<MainWnd>.g_Self.m_BoardBtn.GetComponent<Board>().Refresh();

                System.Action callback = delegate
                {
                    GeneralWnd<MainWnd>.g_Self.OpenActivityWnd(true);
                };
                // String 366 is shown, and dismissing it opens the activity window through
                // MainWnd.
                TipWnd.Create(GameDataReader._STRINGDATA_.GetString(366), callback);
            }
        };
        #endregion

        #region Save
        // Server-pushed save of soldier records, merged with no UI change.
        base.OnSaveSoldierReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.SaveDatas);
        };

        // Server-pushed save of machine records, merged with no UI change.
        base.OnSaveMachineReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.SaveDatas);
        };

        // Server-pushed save of item records. The item badge is recomputed after the merge.
        base.OnSaveItemReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.SaveDatas);

            if (GeneralWnd<MainWnd>.g_Self != null)
            {
                GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
            }
        };

        // Equipment saves also recompute the item badge, not a separate equipment badge.
        base.OnSaveEquipReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.SaveDatas);

            if (GeneralWnd<MainWnd>.g_Self != null)
            {
                GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
            }
        };

        // Server-pushed save of quest records, merged with no UI change.
        base.OnSaveQuestReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.SaveDatas);
        };

        // Server-pushed save of mech records. The mech badge is recomputed after the merge.
        base.OnSaveMechReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.SaveDatas);

            if (GeneralWnd<MainWnd>.g_Self != null)
            {
                GeneralWnd<MainWnd>.g_Self.m_MechBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.MechWndRedPointCheck());
            }
        };

        // Server-pushed save of logged quests, merged with no UI change.
        base.OnSaveLogQuestReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.SaveDatas);
        };

        base.OnSaveAPReceived += (e, protocolData) =>
        {
            // Only the time at which AP becomes full is stored. The resource bar is refreshed
            // afterward.
            GData.g_PlayerData.m_AccountData.lFullAPTime = protocolData.lFullApTime;

            if (GeneralWnd<ResourcesWnd>.g_Self != null)
            {
                GeneralWnd<ResourcesWnd>.g_Self.Refresh();
            }
        };

        // Server-pushed save of shop records, merged with no UI change.
        base.OnSaveShopReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.SaveDatas);
        };
        #endregion

        #region Battle Report
        // Battle result. Rewards are merged at once on a win, while the stage record and the
        // switch to the report are deferred into callback.
        base.OnB2C_FinishBattleReceived += delegate(object e, B2C_FinishBattle protocolData)
        {
            if (protocolData.bIsWin)
            {
                GData.g_PlayerData.UpdateData(protocolData.items);
                GData.g_PlayerData.UpdateData(protocolData.equips);
                GData.g_PlayerData.UpdateData(protocolData.mechs);
            }
            // callback merges the stage record, then plays the door transition. The report is
            // created at the midpoint and starts showing when the transition ends.
            System.Action callback = delegate
            {
                GData.g_PlayerData.UpdateData(new DB_STAGE_DATA[] { protocolData.stage });
                GeneralWnd<DoorEffect>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/DoorEffect");
                GeneralWnd<DoorEffect>.g_Self.m_CallBackMid = delegate
                {
                    // The report is created before BattleWnd is destroyed, because it reads
                    // BattleWnd's m_uKey.
                    Report.Create(protocolData, GeneralWnd<MainScreen>.g_Self.transform, GeneralWnd<BattleWnd>.g_Self.m_uKey);
                    GeneralWnd<BattleWnd>.DestroyWnd();

                    if (GeneralWnd<DoorEffect>.g_Self != null)
                    {
                        GeneralWnd<DoorEffect>.g_Self.Open();
                    }
                };
                GeneralWnd<DoorEffect>.g_Self.m_CallBackEnd = delegate
                {
                    if (GeneralWnd<Report>.g_Self != null)
                    {
                        GeneralWnd<Report>.g_Self.StartShowReport();
                    }
                };
                GeneralWnd<DoorEffect>.g_Self.ObjShow(true);
            };
            // A win runs the post-battle talk before callback; a loss runs callback immediately.
            // If BattleWnd is already gone, callback never runs, so the stage record is not merged
            // and no report appears.
            if (GeneralWnd<BattleWnd>.g_Self != null)
            {
                if (protocolData.bIsWin)
                {
                    GeneralWnd<BattleWnd>.g_Self.CheckTalk(DEFINE.BATTLE_TALK.POST, callback);
                }
                else
                {
                    callback();
                }
            }
        };
        #endregion

        #region Mall
        // Reply to buying points. The tip shows the gain, measured against the cached total.
        base.OnB2C_BuyPointReceived += (e, protocolData) =>
        {
            if(protocolData.uResult == 0)
            {
                // The gain is the new paid plus free points minus the cached total before the
                // merge. For example, 80 + 70 with 100 cached gives 50. This must stay ahead of
                // UpdateData.
                int get = protocolData.aPointData.nPoint + protocolData.aPointData.nFreePoint - GData.g_PlayerData.GetPoint();
                GData.g_PlayerData.UpdateData(protocolData.aPointData);
                GData.g_PlayerData.UpdateData(protocolData.activityData);

                if (GeneralWnd<ResourcesWnd>.g_Self != null)
                {
                    GeneralWnd<ResourcesWnd>.g_Self.Refresh();
                }

                GetTipWnd tip = GetTipWnd.Create();
                {
                    tip.CreateObj_Point(get);
                    tip.ReadyShowObj();
                }

                // The loading window is removed only on success. On failure only the note is
                // shown.
                GeneralWnd<LoadingWnd>.DestroyWnd();
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Store purchase reply. It computes and shows the point gain in the same way as the
        // buy-points reply.
        base.OnB2C_InAppPurchaseReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                // The gain is computed against the cached total before aPointData is merged.
                int get = protocolData.aPointData.nPoint + protocolData.aPointData.nFreePoint - GData.g_PlayerData.GetPoint();
                GData.g_PlayerData.UpdateData(protocolData.aPointData);
                GData.g_PlayerData.UpdateData(protocolData.activityData);

                if (GeneralWnd<ResourcesWnd>.g_Self != null)
                {
                    GeneralWnd<ResourcesWnd>.g_Self.Refresh();
                }

                GetTipWnd tip = GetTipWnd.Create();
                {
                    tip.CreateObj_Point(get);
                    tip.ReadyShowObj();
                }

                GeneralWnd<LoadingWnd>.DestroyWnd();
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }

            //只要收到Server回傳就必須先消耗掉
            if ((GeneralWnd<IabManager>.g_Self != null) && (protocolData.pToken != string.Empty))
            {
                // This check sits outside the result branch, so it runs for both success and
                // failure. It needs IabManager to exist and pToken to differ from the empty
                // string.
                GeneralWnd<IabManager>.g_Self.ConfirmPendingPurchase(protocolData.pToken);
            }
        };
        #endregion

        #region Online Gift
        // Reply to claiming the online gift. The tip lists the single returned item before the
        // gift record and the item are merged.
        base.OnB2C_OnlineGiftReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GetTipWnd tip = GetTipWnd.Create();
                tip.CreateObj(new DB_ITEM_DATA[] { protocolData.item });
                tip.ReadyShowObj();

                GData.g_PlayerData.UpdateData(protocolData.onlineGiftData);
                GData.g_PlayerData.UpdateData(new DB_ITEM_DATA[] { protocolData.item });

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    // MainWnd refreshes its online gift display and recomputes the item badge.
                    GeneralWnd<MainWnd>.g_Self.OnlineGiftRefresh();
                    GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region DailyGift
        // Reply to claiming the daily gift. The gift record and the item are merged, then the
        // window and badges are updated when MainWnd exists.
        base.OnB2C_DailyGiftReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.dailyGiftData);
                GData.g_PlayerData.UpdateData(new DB_ITEM_DATA[] { protocolData.item });

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<DailyGiftWnd>.g_Self.Refresh();
                    // DailyGiftWnd shows a tip for the received item's uXID.
                    GeneralWnd<DailyGiftWnd>.g_Self.CreateTips(protocolData.item.uXID);
                    GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                    // Both the item badge and the daily gift badge are recomputed from the merged
                    // cache.
                    GeneralWnd<MainWnd>.g_Self.m_DailyGiftRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.DailyGiftRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Friend
        // A friend record pushed by the server. It is merged, and then the friend window and
        // friend badge are updated.
        base.OnFriend_UpdateReceived += (e, protocolData) =>
        {
            Debug.LogError("df");
            GData.g_PlayerData.UpdateData(new DB_FRIEND_DATA[] { protocolData.updateFriend });

            if (GeneralWnd<FriendWnd>.g_Self != null)
            {
                GeneralWnd<FriendWnd>.g_Self.Refresh();
            }

            if (GeneralWnd<MainWnd>.g_Self != null)
            {
                GeneralWnd<MainWnd>.g_Self.m_FriendRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.FriendWndRedPointCheck());
            }
        };

        // Generic friend result. The string for uResult is formatted with pName when
        // TalvoviaTool.NeedStringFormat says it takes an argument; otherwise it is shown as a
        // plain note.
        base.OnFriend_ResultReceived += (e, protocolData) =>
        {
            string nomalMsg = GameDataReader._STRINGDATA_.GetString(protocolData.uResult);

            if (TalvoviaTool.NeedStringFormat(nomalMsg))
            {
                TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(protocolData.uResult), protocolData.pName), null);
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to a friend search by name. Success shows string 202 with the name; failure
        // follows the same format-or-note rule as the generic friend result.
        base.OnFriendNameSearchReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(202), protocolData.pName), null);
            }
            else
            {
                string nomalMsg = GameDataReader._STRINGDATA_.GetString(protocolData.uResult);

                if (TalvoviaTool.NeedStringFormat(nomalMsg))
                {
                    TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(protocolData.uResult), protocolData.pName), null);
                }
                else
                {
                    TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
                }
            }
        };

        // Reply to deleting a friend invite. cType 1 updates the friend record, cType 2 removes
        // it, and any other value changes nothing, but the window and badge are refreshed in every
        // case.
        base.OnB2C_FriendInviteDeleteReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                DB_FRIEND_DATA db_friendData = protocolData.updateFriend;
                switch (protocolData.cType)
                {
                    case 1:

                        GData.g_PlayerData.UpdateData(new DB_FRIEND_DATA[] { db_friendData });
                        break;
                    case 2:
                        GData.g_PlayerData.RemoveFriend(db_friendData);
                        break;
                }
                if (GeneralWnd<FriendWnd>.g_Self != null)
                {
                    GeneralWnd<FriendWnd>.g_Self.Refresh();
                }
                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_FriendRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.FriendWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to accepting a friend invite. Success shows string 203 with the friend's name.
        base.OnFriendInviteAllowReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_FRIEND_DATA[] { protocolData.updateFriend });
                if (GeneralWnd<FriendWnd>.g_Self != null)
                {
                    GeneralWnd<FriendWnd>.g_Self.Refresh();
                }

                TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(203), protocolData.updateFriend.pName), null);

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_FriendRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.FriendWndRedPointCheck());
                }
            }
            else
            {
                // Failure here always formats the result string with the friend's name instead of
                // calling SendNote.
                TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(protocolData.uResult), protocolData.updateFriend.pName), null);
            }
        };

        // Friend list refresh. The refresh time is stored before the friend records are merged.
        base.OnFriend_RefreshReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateRefreshLoginTime(protocolData.lRefreshLoginTime);
            GData.g_PlayerData.UpdateData(protocolData.updateFriend);

            if (GeneralWnd<FriendWnd>.g_Self != null)
            {
                GeneralWnd<FriendWnd>.g_Self.Refresh();
            }

            if (GeneralWnd<MainWnd>.g_Self != null)
            {
                GeneralWnd<MainWnd>.g_Self.m_FriendRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.FriendWndRedPointCheck());
            }
        };

        // A suggested friend removed by the server, identified by removeAid.
        base.OnFriendRandomData_RemoveReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.RemoveFriendRandom(protocolData.removeAid);
            if (GeneralWnd<FriendWnd>.g_Self != null)
            {
                GeneralWnd<FriendWnd>.g_Self.Refresh();
            }
        };

        // Friend deletion pushed by the server, with no result check. cType selects update (1) or
        // removal (2).
        base.OnFriendDeleteReceived += (e, protocolData) =>
        {
            DB_FRIEND_DATA db_friendData = protocolData.updateFriend;
            switch (protocolData.cType)
            {
                case 1:
               
                    GData.g_PlayerData.UpdateData(new DB_FRIEND_DATA[] { db_friendData });
                    break;
                case 2:
                    GData.g_PlayerData.RemoveFriend(db_friendData);
                    break;
            }
            if (GeneralWnd<FriendWnd>.g_Self != null)
            {
                GeneralWnd<FriendWnd>.g_Self.Refresh();
            }
            if (GeneralWnd<MainWnd>.g_Self != null)
            {
                GeneralWnd<MainWnd>.g_Self.m_FriendRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.FriendWndRedPointCheck());
            }
        };

        // Friend deletion reply. It has the same cType handling and no result check.
        base.OnB2C_FriendDeleteReceived += (e, protocolData) =>
        {
            DB_FRIEND_DATA db_friendData = protocolData.updateFriend;
            switch (protocolData.cType)
            {
                case 1:

                    GData.g_PlayerData.UpdateData(new DB_FRIEND_DATA[] { db_friendData });
                    break;
                case 2:
                    GData.g_PlayerData.RemoveFriend(db_friendData);
                    break;
            }
            if (GeneralWnd<FriendWnd>.g_Self != null)
            {
                GeneralWnd<FriendWnd>.g_Self.Refresh();
            }
            if (GeneralWnd<MainWnd>.g_Self != null)
            {
                GeneralWnd<MainWnd>.g_Self.m_FriendRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.FriendWndRedPointCheck());
            }
        };

        // Reply to sending a gift to a friend. Success shows string 204 with the friend's name.
        base.OnB2C_FriendGiftSendReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_FRIEND_DATA[] { protocolData.updateFriend });
                if (GeneralWnd<FriendWnd>.g_Self != null)
                {
                    GeneralWnd<FriendWnd>.g_Self.Refresh();
                }

                TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(204), protocolData.updateFriend.pName), null);

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_FriendRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.FriendWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to taking a friend's gift. String 205 is formatted with the friend's name and a
        // fixed 1.
        base.OnB2C_FriendGiftGetReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_FRIEND_DATA[] { protocolData.updateFriend });
                if (GeneralWnd<FriendWnd>.g_Self != null)
                {
                    GeneralWnd<FriendWnd>.g_Self.Refresh();
                }

                TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(205), protocolData.updateFriend.pName, 1), null);

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_FriendRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.FriendWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Automatic gift collection. The friend records are merged from the field named
        // updataFriend, and string 206 shows nAddAP.
        base.OnB2C_FriendGiftAutoReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.updataFriend);
                if (GeneralWnd<FriendWnd>.g_Self != null)
                {
                    GeneralWnd<FriendWnd>.g_Self.Refresh();
                }

                TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(206), protocolData.nAddAP), null);

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_FriendRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.FriendWndRedPointCheck());
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Refresh of suggested friends. The refresh time is stored, then the suggestions are
        // merged.
        base.OnFriendRandomData_RefreshReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateRefreshFriendRandomTime(protocolData.lRefreshFriendRandomTime);
            GData.g_PlayerData.UpdateData(protocolData.updateData);
            if (GeneralWnd<FriendWnd>.g_Self != null)
            {
                GeneralWnd<FriendWnd>.g_Self.Refresh();
            }
        };

        // Reply to inviting a suggested friend. On success the suggestion is removed by lFriendAid
        // and string 202 shows the name.
        base.OnFriendRandomInviteReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.RemoveFriendRandom(protocolData.lFriendAid);
                
                if (GeneralWnd<FriendWnd>.g_Self != null)
                {
                    GeneralWnd<FriendWnd>.g_Self.Refresh();
                }

                TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(202), protocolData.pName), null);

            }
            else
            {
                // Failure follows the same format-or-note rule as the search reply.
                string nomalMsg = GameDataReader._STRINGDATA_.GetString(protocolData.uResult);

                if (TalvoviaTool.NeedStringFormat(nomalMsg))
                {
                    TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(protocolData.uResult), protocolData.pName), null);
                }
                else
                {
                    TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
                }
            }
        };
        #endregion

        #region Soldier
        // Reply to a soldier rank-up. The soldier and its items are merged, and string 117 shows
        // the soldier's name.
        base.OnB2C_SoldierRankLvUpReceived += delegate(object e, B2C_SoldierRankLvUp protocolData)
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_SOLDIER_DATA[] { protocolData.soldierData });
                GData.g_PlayerData.UpdateData(protocolData.itemData);

                TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(117), GameDataReader._SOLDIERDATA_.GetData(protocolData.soldierData.uXID).pName), delegate
                {
                    // The rank and choice windows are updated only after the player dismisses the
                    // tip.
                    if (GeneralWnd<SoldierRankWnd>.g_Self != null)
                    {
                        GeneralWnd<SoldierRankWnd>.g_Self.Refresh();
                    }

                    if (GeneralWnd<SoldierChoiceWnd>.g_Self != null)
                    {
                        GeneralWnd<SoldierChoiceWnd>.g_Self.SetPageData();
                    }
                });
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to a body transform. The soldier and the consumed item are merged, then the
        // transform window plays its effect with the new soldier record.
        base.OnB2C_BodyTransformReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_SOLDIER_DATA[] { protocolData.soldier });
                GData.g_PlayerData.UpdateData(new DB_ITEM_DATA[] { protocolData.item });

                if (GeneralWnd<SoldierBodyTransformWnd>.g_Self != null)
                {
                    GeneralWnd<SoldierBodyTransformWnd>.g_Self.RefreshByParticle(protocolData.soldier);
                }

                if (GeneralWnd<SoldierChoiceWnd>.g_Self != null)
                {
                    GeneralWnd<SoldierChoiceWnd>.g_Self.SetPageData();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to buying a soldier. String 194 shows the bought soldier's name, and the choice
        // window is refreshed.
        base.OnB2C_BuySoldierReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(new DB_SOLDIER_DATA[] { protocolData.soldierData });

                TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(194), GameDataReader._SOLDIERDATA_.GetData(protocolData.soldierData.uXID).pName), null);

                if (GeneralWnd<SoldierChoiceWnd>.g_Self != null)
                {
                    GeneralWnd<SoldierChoiceWnd>.g_Self.Refresh();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to training. Here item is merged directly, as a collection, unlike the single
        // items wrapped in arrays elsewhere.
        base.OnB2C_TrainReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateData(protocolData.item);
                GData.g_PlayerData.UpdateData(new DB_SOLDIER_DATA[] { protocolData.soldier });

                if (GeneralWnd<SoldierPointWnd>.g_Self != null)
                {
                    GeneralWnd<SoldierPointWnd>.g_Self.TrainSuccess();
                }

                if (GeneralWnd<SoldierChoiceWnd>.g_Self != null)
                {
                    GeneralWnd<SoldierChoiceWnd>.g_Self.SetPageData();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Tutorial
        // Tutorial account flags saved by the server. The flags are replaced, and BeginerWnd is
        // signaled through SetProtocolBack(true).
        base.OnB2C_SaveAccountFlagReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateAccountFlag(protocolData.lFlag);

            if (GeneralWnd<BeginerWnd>.g_Self != null)
            {
                GeneralWnd<BeginerWnd>.g_Self.SetProtocolBack(true);
            }
        };

        // Reply to skipping the tutorial. The flags and stage change only on success.
        base.OnB2C_BeginerSkipReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateAccountFlag(protocolData.lFlag);
                GData.g_PlayerData.UpdateData(protocolData.stage);
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }

            // The tutorial window is signaled and refreshed whatever the result, and any open
            // TipWnd is destroyed, including one just opened by SendNote above.
            if (GeneralWnd<BeginerWnd>.g_Self != null)
            {
                GeneralWnd<BeginerWnd>.g_Self.SetProtocolBack(true);
                GeneralWnd<BeginerWnd>.g_Self.Refresh();

                if (GeneralWnd<TipWnd>.g_Self != null)
                {
                    GeneralWnd<TipWnd>.g_Self.DestroySelf();
                }
            }
        };
        #endregion

        #region HeadPic
        // Reply to changing the head picture. The resource bar is refreshed whatever the result.
        base.OnB2C_ChangeHeadPicReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                GData.g_PlayerData.UpdateHeadPic(protocolData.pHeadPic);
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }

            if (GeneralWnd<ResourcesWnd>.g_Self != null)
            {
                GeneralWnd<ResourcesWnd>.g_Self.Refresh();
            }
        };
        #endregion

        #region Reconnect
        // Reconnect reply. It is passed whole to ReconnectWnd if that window is open; otherwise it
        // is dropped.
        base.OnB2C_ReConnectReceived += (e, protocolData) =>
        {
            if (GeneralWnd<ReconnectWnd>.g_Self != null)
            {
                GeneralWnd<ReconnectWnd>.g_Self.Finish(protocolData);
            }
        };
        #endregion

        #region Announce
        // Server announcements. They are merged, then the announcement window re-reads them.
        base.OnB2C_AnnounceServerReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.updateData);

            if (GeneralWnd<AnnounceWnd>.g_Self != null)
            {
                GeneralWnd<AnnounceWnd>.g_Self.RefreshAnnounce();
            }
        };
        #endregion

        #region GiftBox
        // Reply to redeeming a serial number. One gift box record is merged, the gift box badge is
        // recomputed, and string 379 shows its count and item name.
        base.OnSerialNumber_UpdateReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                DB_GIFTBOX_DATA GiftBoxData = protocolData.GiftBoxData;
                GData.g_PlayerData.UpdateData(new DB_GIFTBOX_DATA[] { GiftBoxData });

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_GifttBoxRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.GifBoxtRedPointCheck());
                }

                TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(379), GiftBoxData.nNum, GameDataReader._ITEM_.GetData(GiftBoxData.uXID).pName), null);
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // A gift pushed into the gift box, with no result check.
        base.OnB2C_SendGiftReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.updateData);

            if (GeneralWnd<MainWnd>.g_Self != null)
            {
                GeneralWnd<MainWnd>.g_Self.m_GifttBoxRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.GifBoxtRedPointCheck());
            }

            if (GeneralWnd<GiftBoxWnd>.g_Self != null)
            {
                GeneralWnd<GiftBoxWnd>.g_Self.Refresh();
            }
        };

        // Reply to opening gift box entries. The names are collected before the merge.
        base.OnB2C_GetGiftReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                List<string> NameList = new List<string>();

                foreach (DB_EQUIP_DATA equip in protocolData.Equips)
                {
                    // Each equipment entry counts as exactly one.
                    NameList.Add("1" + GameDataReader._STRINGDATA_.GetString(308) + GameDataReader._EQUIP_.GetData(equip.uXID).pName);
                }

                foreach (DB_ITEM_DATA item in protocolData.Items)
                {
                    // Item gains are the new count minus the cached count, which is why this runs
                    // before the merge below. For example, going from 3 to 8 lists "5".
                    NameList.Add((item.nNum - GData.g_PlayerData.GetItemNum(item.uXID)).ToString() + GameDataReader._STRINGDATA_.GetString(308) + GameDataReader._ITEM_.GetData(item.uXID).pName);
                }

                // The equipment popup receives only the equipment IDs. The plain reward list for
                // equipment and items opens from its callback.
                MechTipWnd.CreateEquips(protocolData.Equips.ToList().ConvertAll(x => x.uXID), delegate
                {
                    GetTipWnd tip = GetTipWnd.Create();
                    tip.CreateObj(protocolData.Equips);
                    tip.CreateObj(protocolData.Items);
                    tip.ReadyShowObj();
                });

                // The gift box records, items and equipment are merged after the names and popups
                // have been built.
                GData.g_PlayerData.UpdateData(protocolData.AllData);
                GData.g_PlayerData.UpdateData(protocolData.Items);
                GData.g_PlayerData.UpdateData(protocolData.Equips);

                if (GeneralWnd<MainWnd>.g_Self != null)
                {
                    GeneralWnd<MainWnd>.g_Self.m_ItemBtn.m_RedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.ItemWndRedPointCheck());
                    GeneralWnd<MainWnd>.g_Self.m_GifttBoxRedPoint.SetActive(GeneralWnd<MainWnd>.g_Self.GifBoxtRedPointCheck());
                }

                if (GeneralWnd<GiftBoxWnd>.g_Self != null)
                {
                    GeneralWnd<GiftBoxWnd>.g_Self.Refresh();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region Unlock
        // Reply to unlocking compose. Success only closes the teaching window.
        base.OnB2C_ComposeUnlockReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                if (GeneralWnd<TeachWnd>.g_Self != null)
                {
                    GeneralWnd<TeachWnd>.DestroyWnd();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to unlocking tech. Success only closes the teaching window.
        base.OnB2C_TechUnlockReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                if (GeneralWnd<TeachWnd>.g_Self != null)
                {
                    GeneralWnd<TeachWnd>.DestroyWnd();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };

        // Reply to unlocking making. Success only closes the teaching window.
        base.OnB2C_MakeUnlockReceived += (e, protocolData) =>
        {
            if (protocolData.uResult == 0)
            {
                if (GeneralWnd<TeachWnd>.g_Self != null)
                {
                    GeneralWnd<TeachWnd>.DestroyWnd();
                }
            }
            else
            {
                TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.uResult);
            }
        };
        #endregion

        #region 戰力榜
        // A single ranking record, wrapped for the array merge.
        base.OnUPDATE_EQUIP_RANKReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(new DB_EQUIP_RANK_DATA[] { protocolData.equipRank });
        };
        #endregion

        #region 通關榜
        // A single stage ranking record, wrapped for the array merge.
        base.OnUPDATE_STAGE_RANKReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(new DB_STAGE_RANK_DATA[] { protocolData.stageRank });
        };
        #endregion

        #region 玩家名次
        // The player rank is passed whole to MainWnd, which opens the ranking window. Nothing is
        // cached.
        base.OnPlayerRankReceived += (e, protocolData) =>
        {
            if (GeneralWnd<MainWnd>.g_Self != null)
            {
                GeneralWnd<MainWnd>.g_Self.OpenRankingWnd(protocolData);
            }
        };
        #endregion

        #region MyCard
        // Card payment authorization reply. Success hands the returned AuthCode to the payment
        // window's SDK start.
        base.OnReturn_MyCardAskAuthReceived += (e, protocolData) =>
        {
            if (protocolData.result == 0)
            {
                GeneralWnd<MyCardCoinWnd>.g_Self.StartMyCardSDK(protocolData.MyCardData.AuthCode);
            }
            else
            {
                SYRIVO.Network.Protocols.MYCARD_AskAuth_DATA ret = protocolData.MyCardData;
                // Concatenating the two strings means the detailed text (string 420 plus code and
                // message) is shown whenever either one is non-empty. Only when both are null or
                // empty does the result code go to SendNote.
                if (!string.IsNullOrEmpty(ret.ReturnCode + ret.ReturnMsg))
                    TipWnd.Create(GameDataReader._STRINGDATA_.GetString(420) + " " + ret.ReturnCode + " " + ret.ReturnMsg, null);
                else
                    TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.result);
            }
            // The loading window is removed after both success and failure.
            GeneralWnd<LoadingWnd>.DestroyWnd();
        };//MyCard申請授權

        // Card payment completion reply. The point gain is computed before either merge, so
        // merging the activity data first does not change it.
        base.OnReturn_MyCardTradeQueryReceived += (e, protocolData) =>
        {
            if (protocolData.result == 0)
            {
                // The gain follows the same rule as the buy-points reply: the new paid plus free
                // points minus the cached total.
                int get = protocolData.aPointData.nPoint + protocolData.aPointData.nFreePoint - GData.g_PlayerData.GetPoint();
                GData.g_PlayerData.UpdateData(protocolData.activityData);
                GData.g_PlayerData.UpdateData(protocolData.aPointData);
                
                if(GeneralWnd<ResourcesWnd>.g_Self != null)
                {
                    GeneralWnd<ResourcesWnd>.g_Self.Refresh();
                }

                GetTipWnd tip = GetTipWnd.Create();
                {
                    tip.CreateObj_Point(get);
                    tip.ReadyShowObj();
                }
            }
            else
            {
                // Failure uses the same detailed-text-or-note rule as the authorization reply.
                if (!string.IsNullOrEmpty(protocolData.ReturnCode + protocolData.ReturnMsg))
                    TipWnd.Create(GameDataReader._STRINGDATA_.GetString(420) + " " + protocolData.ReturnCode + " " + protocolData.ReturnMsg, null);
                else
                    TalvoviaTool.SendNote((DEFINE.RESULT)protocolData.result);
            }
            GeneralWnd<LoadingWnd>.DestroyWnd();
        };//MyCard儲值成功

        // Web payment result. There is no result check and no tip: the activity and point data are
        // merged and the resource bar is refreshed.
        base.OnReturn_MyCardWebPaymentReceived += (e, protocolData) =>
        {
            GData.g_PlayerData.UpdateData(protocolData.activityData);
            GData.g_PlayerData.UpdateData(protocolData.aPointData);
            if (GeneralWnd<ResourcesWnd>.g_Self != null)
            {
                GeneralWnd<ResourcesWnd>.g_Self.Refresh();
            }

        };
        #endregion
    }
}
