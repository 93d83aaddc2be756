/*
 * Shows a popup with the animated model, name and background of one equipment item or enemy mech,
 * looked up by ID in the data tables. The static Create helpers open the window under the main
 * panel and fill it through CreateEQUIP or CreateMECH. A click on the event object destroys the
 * window and runs the stored callback. CreateEquips and CreateMeches show a list one window at a
 * time. Each callback removes the head of the list and recurses, so the final callback runs after
 * the last window closes.
 */
using UnityEngine;
using System;
using System.Linq;

public class MechTipWnd : GeneralWnd<MechTipWnd>
{
    public TweenScale m_TweenScale;
    public GameObject m_Event;
    public SkeletonAnimation m_Mech;
    public UILabel m_MechName;

    public UISprite m_Bg;
    public UISprite m_JobIcon;

    public ParticleSystem particleGun_R;
    public ParticleSystem particleGun_L;
    public Transform ParticleTranform;
    /// <summary>
    /// Runs after a click destroys the window; CreateEquip and CreateMech set it, the two Create
    /// overloads do not.
    /// </summary>
    public Action CallBack;

    protected override void Ini()
    {
        base.Ini();
        
        // g_Self is cleared before the callback runs, so a callback that opens the next window in
        // a chain starts with no current window.
        UIEventListener.Get(m_Event).onClick = (o) =>
        {
            DestroyWnd();
            g_Self = null;
            if (CallBack != null)
                CallBack();
        };
    }
    
    public static void Create(GameDataReader._EXCHANGE_ exchange)
    {
        MechTipWnd a = Create(GameMainObj.GetMainPanel.transform, "ResGUI/TipWnd/MechTipWnd");
        // MECH adds 1 to the value before the enemy lookup, so value 10 shows enemy 11. EQUIP uses
        // the value as it is, and other types leave the window unfilled.
        if (exchange.m_eGetType == DEFINE.BOX_TYPE.MECH)
        {
            g_Self.CreateMECH(exchange.m_uGetValue + 1, a);
        }
        else if (exchange.m_eGetType == DEFINE.BOX_TYPE.EQUIP)
        {
            g_Self.CreateEQUIP(exchange.m_uGetValue, a);
        }
    }

    public static void CreateEquip(uint equipXid, System.Action CallBackAction = null)
    {
        MechTipWnd a = Create(GameMainObj.GetMainPanel.transform, "ResGUI/TipWnd/MechTipWnd");
        g_Self.CreateEQUIP(equipXid, a);
        a.CallBack = CallBackAction;
    }


    public static void CreateMech(uint enemy_xUID, System.Action CallBackAction = null)
    {
        MechTipWnd a = Create(GameMainObj.GetMainPanel.transform, "ResGUI/TipWnd/MechTipWnd");
        g_Self.CreateMECH(enemy_xUID, a);
        a.CallBack = CallBackAction;
    }



    public static void Create(DEFINE.BOX_TYPE type,uint xID)
    {
        MechTipWnd a = Create(GameMainObj.GetMainPanel.transform, "ResGUI/TipWnd/MechTipWnd");
        if (type == DEFINE.BOX_TYPE.MECH)
        {
            g_Self.CreateMECH(xID, a);
        }
        else if (type == DEFINE.BOX_TYPE.EQUIP)
        {
            g_Self.CreateEQUIP(xID, a);
        }
    }

    /// <summary>
    /// Uses up the caller's list: each closed window removes the first ID, so the list is empty
    /// when CallBackAction runs. An empty list runs the callback at once and opens no window.
    /// </summary>
    public static void CreateEquips(System.Collections.Generic.List<uint> EquipIDs, System.Action CallBackAction = null)
    {
        if (EquipIDs.Count == 0)
        {
            if (CallBackAction != null)
                CallBackAction();
            return;
        }
        else
        {
            CreateEquip(EquipIDs.First(), () =>
            {
                EquipIDs.RemoveAt(0);
                CreateEquips(EquipIDs, CallBackAction);
            });
        }
    }

    /// <summary>
    /// Same chain as CreateEquips for enemy IDs, and it empties the passed list the same way.
    /// </summary>
    public static void CreateMeches(System.Collections.Generic.List<uint> enemy_xUIDs, System.Action CallBackAction = null)
    {
        if (enemy_xUIDs.Count == 0)
        {
            if (CallBackAction != null)
                CallBackAction();
            return;
        }
        else
        {
            CreateMech(enemy_xUIDs.First(), () =>
            {
                enemy_xUIDs.RemoveAt(0);
                CreateMeches(enemy_xUIDs, CallBackAction);
            });
        }
    }

    /// <summary>
    /// Shows only the equipment whose seat is SOUL, then each mech. A mech is looked up by XID plus
    /// level, so XID 1000 at level 3 looks up enemy 1003.
    /// </summary>
    public static void Create(SYRIVO.Network.Protocols.DB_EQUIP_DATA[] equips,SYRIVO.Network.Protocols.DB_MECH_DATA[] mechs, System.Action CallBackAction = null)
    {
        var SoulEquipIDs = equips.Select(tar => new { tar, x = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(tar.uXID) }).Where(a => a.x.seat == DEFINE.SEAT_TYPE.SOUL).Select(a => a.tar.uXID).ToList();


        CreateEquips(SoulEquipIDs, () =>
        {
            CreateMeches(mechs.ToList().ConvertAll(x => x.uXid + x.uLv), CallBackAction);
        });
    }

    /// <summary>
    /// Fills the given window: it moves the model down 15 units and scales it by the spine's scale.
    /// The arms type picks the job icon, which is hidden for other types. If the spine record is
    /// missing, a not-found note is sent and the window is destroyed before any model loads.
    /// </summary>
    public void CreateEQUIP(uint eq_xUID, MechTipWnd aWnd)
    {
        GameDataReader._SPINE_ aSpine = null;

        GameDataReader._EQUIP_ eq = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(eq_xUID);

        aSpine = GameDataReader.XmlData<uint, GameDataReader._SPINE_>.GetData(eq.uSpineID);

        aWnd.m_MechName.text = eq.pName;
        aWnd.m_Bg.spriteName = "633";
        aWnd.m_Mech.transform.Translate(new Vector3(0,-15,0));
        if (aSpine != null)
            aWnd.m_Mech.transform.localScale *= aSpine.fScale;

        aWnd.m_JobIcon.gameObject.SetActive(true);

        switch(eq.arms)
        {
            case DEFINE.ARMS.SHEILD:
                aWnd.m_JobIcon.spriteName = "167";
                break;
             case DEFINE.ARMS.ATK:
                aWnd.m_JobIcon.spriteName = "168";
                break;
            case DEFINE.ARMS.MAGIC:
                aWnd.m_JobIcon.spriteName = "169";
                break;
            default:
                aWnd.m_JobIcon.gameObject.SetActive(false);
                break;
        }

        if (aSpine == null)
        {
            TalvoviaTool.SendNote(DEFINE.RESULT.MESSAGE_NOTFOUND);
            DestroyWnd();
            return;
        }
        aWnd.m_Mech.LoadAsset("ResDATA/MECH/", aSpine.pSpine);
        aWnd.m_Mech.loop = true;
        aWnd.m_Mech.AnimationName = "I_01";
        aWnd.ObjShow(true);

        aWnd.m_TweenScale.enabled = true;
    }

    /// <summary>
    /// Enemy mechs get a fixed 1.5 scale and no offset, and the job icon is left as it is.
    /// </summary>
    public void CreateMECH(uint enemy_xUID,MechTipWnd aWnd)
    {
        GameDataReader._SPINE_ aSpine = null;

        GameDataReader._ENEMY_ m = GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(enemy_xUID);
        aSpine = GameDataReader.XmlData<uint, GameDataReader._SPINE_>.GetData(m.uSpineID);

        aWnd.m_MechName.text = m.pName;
        aWnd.m_Bg.spriteName = "632";
        aWnd.m_Mech.transform.localScale *= 1.5f;
        if (aSpine == null)
        {
            TalvoviaTool.SendNote(DEFINE.RESULT.MESSAGE_NOTFOUND);
            DestroyWnd();
            return;
        }
        aWnd.m_Mech.LoadAsset("ResDATA/MECH/",aSpine.pSpine);
        aWnd.m_Mech.loop = true;
        aWnd.m_Mech.AnimationName = "I_01";
        aWnd.ObjShow(true);

        aWnd.m_TweenScale.enabled = true;
    }
	
    public void PlayParticleGun()
    {
        // Effects 20030, 20028 and 20029 start at once with the "lightning01" sound; the "22003_A02"
        // sound then plays at 0.5, 0.75, 1 and 1.25 seconds.
        StartCoroutine(ParticlePlayer.PlayEff("20030", ParticleTranform, new Vector3(0,0,0), true,null,true));

        GeneralWnd<AudioManager>.g_Self.PlaySound("lightning01");
        Countdown.Set(gameObject, 0.5f, ()=>{GeneralWnd<AudioManager>.g_Self.PlaySound("22003_A02"); });
        Countdown.Set(gameObject, 0.75f, ()=>{GeneralWnd<AudioManager>.g_Self.PlaySound("22003_A02"); });
        Countdown.Set(gameObject, 1f, ()=>{GeneralWnd<AudioManager>.g_Self.PlaySound("22003_A02"); });
        Countdown.Set(gameObject, 1.25f, ()=>{GeneralWnd<AudioManager>.g_Self.PlaySound("22003_A02"); });

        ParticlePlayer.PlayEffect("20028", ParticleTranform, new Vector3(0,0,0), true);
        ParticlePlayer.PlayEffect("20029", ParticleTranform, new Vector3(0,0,0), true);
    }

    /// <summary>
    /// Places the window at z -2200; TipWnd uses -2600.
    /// </summary>
    protected override void IniTransform()
    {
        base.IniTransform(new Vector3(0, 0, -2200));
    }

}
