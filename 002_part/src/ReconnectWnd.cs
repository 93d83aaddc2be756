/*
 * Shown while the connection is being re-established. Start waits five seconds before offering a
 * retry prompt, and Finish handles the server's reconnect reply. On success it resends the last
 * message after one second and closes. On failure it shows the error, and once that is confirmed
 * it clears player data, tears down the main windows, disconnects and loads the reload scene.
 */
using System.Collections;
using SYRIVO.Network.Protocols;
using GameDataReader;
using UnityEngine;
using System.Collections.Generic;

public class ReconnectWnd : GeneralWnd<ReconnectWnd>
{
    private bool m_Finish;

    protected override void Start()
    {
        base.Start();
        StartCoroutine(Loading(5.0f));
    }

    public void Finish(B2C_ReConnect protocolData)
    {
        m_Finish = true;
        // Closes any retry prompt already on screen, since the reply has arrived.
        YesNoWnd.DestroyWnd();

        if (protocolData.uResult == (uint)DEFINE.RESULT._SUCCESS)
        {
            StartCoroutine(SendMessage(1.0f));
        }
        else
        {
            TipWnd.Create(
                _STRINGDATA_.GetString(protocolData.uResult),
                () =>
                {
                    //Reload
                    GData.ReIniPlayerDataCache();
                    GData.g_PlayerData.SetServerTimeTicks(protocolData.serverTicks);
                    MainScreen.DestroyWnd();
                    MainScreen.CloseWnd();
                    ResourcesWnd.DestroyWnd();
                    NetWorkTask.g_Self.DisConnect();
                    BeginerWnd.DestroyWnd();
                    Application.LoadLevel("Reload");
                });
            // Destroyed right away; the tip window and its callback outlive this window.
            DestroyWnd();
        }
    }

    private IEnumerator Loading(float t)
    {
        // m_Finish is read only here, before the wait starts.
        if (m_Finish)
        {
            yield break;
        }

        yield return new WaitForSeconds(t);

        string aStr = _STRINGDATA_.GetString(369);
        YesNoWnd.Create(aStr,
            () =>
            {
                // Yes asks the network task to reconnect again; both answers close this window.
                if (NetWorkTask.g_Self != null)
                {
                    NetWorkTask.g_Self.SetReconnect();
                }
                DestroyWnd();
            },
            DestroyWnd,
            "general_click");
    }

    private IEnumerator SendMessage(float t)
    {
        yield return new WaitForSeconds(t);

        if (NetWorkTask.g_Self != null)
        {
            NetWorkTask.g_Self.SendLastMessage();
        }

        DestroyWnd();
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        // z -2400: in front of ordinary windows (-1500 to -2100) but behind YesNoWnd (-2500) and
        // TipWnd (-2600), so its own retry prompt and error tip draw over it.
        transform.localPosition = new Vector3(0, 0, -2400);
    }
}
