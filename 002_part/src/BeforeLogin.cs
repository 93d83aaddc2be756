/*
 * Runs the pre-login screen. It creates and shows the loading window, plays music and an effect,
 * and forwards load progress. When loading completes, it hands the loading window a callback that
 * replaces it with the login window.
 */
using UnityEngine;
using ENUM;
using GameDataWithPlay;

public class BeforeLogin : GeneralWnd<BeforeLogin>
{
    public Transform m_ParticleTransform;

    protected override void Ini()
    {
        base.Ini();
        // Loading is created here, so SetLoadingProgress and LoadingComplete need Ini to have run
        // first.
        GeneralWnd<Loading>.Create(transform, "ResGUI/LoadingWnd/loading");
        GeneralWnd<Loading>.g_Self.ObjShow(true);

        GeneralWnd<AudioManager>.g_Self.PlayBGM("beforeloading");
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(ParticlePlayer.PlayEff("20022", m_ParticleTransform, new Vector3(0, 0, 0), true, null, true, 0.85f));
    }

    public void SetLoadingProgress(float fValue)
    {
        GeneralWnd<Loading>.g_Self.SetProgress(fValue);
    }

    public void LoadingComplete()
    {
        GeneralWnd<Loading>.g_Self.SetProgress(1f);
        GeneralWnd<Loading>.g_Self.SetCallAction(LoadingToLogin);
        
    }
    public void LoadingToLogin() {
        GeneralWnd<LoginWnd>.Create(transform, "ResGUI/LoginWnd/LoginWnd");
        GeneralWnd<LoginWnd>.g_Self.ObjShow(true);
        // The loading window is destroyed only after the login window has been created and shown.
        GeneralWnd<Loading>.g_Self.DestroySelf();
    }

}
