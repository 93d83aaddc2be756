/*
 * One of the five deployment slots. SetIndex fixes its number, and SetUID binds a mech uid and
 * redraws the slot from player data. With bShow, a placed mech tweens in from above, then plays a
 * sound and an effect, and refreshes MechWnd. An emptied slot rises, waits, slides right with a
 * trail particle and then resets to the empty look. Ini builds the trail particle once and leaves
 * it stopped until a leave plays.
 */
using System;
using UnityEngine;

using SYRIVO.Network.Protocols;

public class SetMechobj : GeneralObj
{
    // ===================================================

    // ===================================================

    public GameObject m_EventBtn;
    public Transform m_BtnGroupTransform;
    public SkeletonAnimation m_SkeletonAnimation;
    public UISprite m_IsEmptySprite;
    public TweenPosition m_Tween;
    public Transform m_ParticleDown;
    public Transform m_ParticleMove;

    public UILabel m_CostValue;
    public GameObject m_Cost;

    private ParticleSystem m_ParticleMoveX;

    protected override void Ini()
    {
        base.Ini();
        // The trail particle is created at the anchor and parented to it, so it moves with the
        // slot.
        m_ParticleMoveX = (UnityEngine.Object.Instantiate(Resources.Load("Partical/20012/20012"), m_ParticleMove.transform.position, m_ParticleMove.transform.rotation) as GameObject).GetComponent<ParticleSystem>();
        m_ParticleMoveX.transform.parent = m_ParticleMove.transform;
        m_ParticleMoveX.Stop();

        ParticleRenderer.AddParticleRenderMain(m_ParticleMoveX.gameObject);
    }

    private Vector3 m_DefaultV3 = new Vector3(0f, 45f, 0f);
    private Vector3 m_InStartPos = new Vector3(0, 325, 0);
    private Vector3 m_OutStartPos = new Vector3(0, 90, 5);
    private Vector3 m_OutEndPos
    {
        get
        {
            // The exit x drops by 171 per slot number: slot 1 ends at x 1000, and slot 5 at 1000 -
            // 684 = 316.
            return new Vector3((1000 - (171 * ((float)m_cIndex - 1))), 90, 5);
        }
    }
    // ==================================================

    public byte m_cIndex { get; private set; }
    public long m_lUID { get; private set; }
    public void SetIndex(byte cIndex)
    {
        m_cIndex = cIndex;
    }
    // *WarninSetUIDwith Anim
    public void SetUID(long lUID,bool bShow = false)
    {
        m_lUID = lUID;

        var t_DB = GData.g_PlayerData.GetMech(lUID);

        // When GetMech returns null, including for uid 0, the empty branch is taken.
        if (t_DB != null)
        {
            var t_EnemyData = GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(t_DB.uXid + t_DB.uLv);
            var spine = GameDataReader.XmlData<uint, GameDataReader._SPINE_>.GetData(t_EnemyData.uSpineID);
            m_SkeletonAnimation.LoadAsset("ResDATA/MECH/", spine.pSpine);
            m_SkeletonAnimation.loop = true;
            m_SkeletonAnimation.AnimationName = "I_01";
            float tempScale = spine.fScale;
            m_SkeletonAnimation.transform.localScale = new Vector3(-tempScale, tempScale, tempScale);
            m_IsEmptySprite.spriteName = "159";

            m_Cost.SetActive(true);
            m_CostValue.text = t_EnemyData.nCostGo.ToString() ;

            if (bShow)
            {
                m_Tween.SetByTime(m_InStartPos, m_DefaultV3, 0.5f, delegate
                    {
                        GeneralWnd<AudioManager>.g_Self.PlaySound("approach");
                        StartCoroutine(ParticlePlayer.PlayEff("20011", m_ParticleDown, new Vector3(0, 0, 0), true, null, true));
                    }
                );

                // 穿脫機體 刷新MechWnd資料
                GeneralWnd<MechWnd>.g_Self.Refresh();
            }
        }
        else
        {
            if (bShow)
            {
                // Pending onFinished callbacks are dropped before the leave sequence starts.
                m_Tween.onFinished.Clear();
                m_Tween.SetByTime(m_DefaultV3, m_OutStartPos, 0.3f, delegate
                    {
                        Countdown.Set(gameObject, 0.1f, delegate()
                        {
                            GeneralWnd<AudioManager>.g_Self.PlaySound("leave");
                            // The trail starts 0.12 s after the leave sound and is stopped when
                            // the slide finishes.
                            Countdown.Set(gameObject, 0.12f, m_ParticleMoveX.Play);
                            m_Tween.SetBySpeed(m_OutStartPos, m_OutEndPos, 1500, delegate
                                {
                                    // The slot snaps back to its rest position with the empty
                                    // look, so it is ready for the next mech.
                                    m_Tween.transform.localPosition = m_DefaultV3;
                                    m_SkeletonAnimation.SetEmpty();
                                    m_IsEmptySprite.spriteName = "158";
                                    m_Cost.SetActive(false);
                                    m_ParticleMoveX.Stop();
                                }
                            );
                        }
                        );
                    }
                );
            }
            else
            {
                // Without animation the slot switches straight to the empty look, sprite and cost
                // badge.
                m_SkeletonAnimation.SetEmpty();
                m_IsEmptySprite.spriteName = "158";
                m_Cost.SetActive(false);
            }
        }
    }
}
