/*
 * Pages through tutorial pictures on taps and runs a callback after the last one. Create builds
 * the window, shows PicName[0] and installs a click handler on the picture that advances
 * TechIndex. Once the index passes the end, the callback runs once, guarded by bEnd. The window is
 * not closed here.
 */
using UnityEngine;
using System.IO;
using SYRIVO.Network.Protocols;

public class TeachWnd : GeneralWnd<TeachWnd>
{
    public UISprite m_TeachPic;

    private int TechIndex;
    private bool bEnd;

    public TeachWnd()
    {}

    public static void Create(string[] PicName, System.Action CallBack = null)
    {
        var aWnd = GeneralWnd<TeachWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/TeachWnd/TeachWnd");
        // TechIndex is still 0 here, so PicName must hold at least one entry.
        aWnd.m_TeachPic.LoadIcon("ResDATA/BG/", PicName[aWnd.TechIndex], "bg");
        aWnd.ObjShow(true);

        UIEventListener.Get(aWnd.m_TeachPic.gameObject).onClick = delegate (GameObject go)
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");

            aWnd.TechIndex++;
            if (aWnd.TechIndex < PicName.Length)
            {
                aWnd.m_TeachPic.LoadIcon("ResDATA/BG/", PicName[aWnd.TechIndex], "bg");
            }
            else
            {
                // Later taps still play the sound and increment the index but stop here, so
                // CallBack runs at most once.
                if (aWnd.bEnd)
                    return;

                if (CallBack != null)
                    CallBack();

                aWnd.bEnd = true;
            }
        };
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void Ini()
    {
        base.Ini();
    }

    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0f, 0f, -2600f);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}
