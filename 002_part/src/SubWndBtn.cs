/*
 * Map button for one sub-area. SetData registers it in a static table by id, sets its text and
 * ties the alpha tween to the skeleton's alpha. It then picks the cleared or uncleared look from
 * the player's stage records. If the clear stage is done but the next area's show stage is not, a
 * transition plays. With bFirstStageAnim set, the flag is cleared and ShowEff runs after 2 s.
 * Otherwise MapWnd receives an action doing a similar fade. A click shows the arrow and fires
 * m_Event.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using SYRIVO.Network.Protocols;

public class SubWndBtn : GeneralObj
{
    public event Action m_Event;

    public UISprite m_Bg;
    public UISprite m_Arrow;
    public SkeletonAnimation m_Skl;
    public UILabel m_Text;
    public GameObject m_EventBtn;
    public TweenAlpha m_Tween;
    /// <summary>
    /// Shared by all buttons and keyed by area id, so one button can find the next. Dictionary.Add
    /// throws on a repeated id.
    /// </summary>
    public static Dictionary<uint, SubWndBtn> m_AllSubWndBtnCol = new Dictionary<uint, SubWndBtn>();

    protected override void Ini()
    {
        base.Ini();
        m_Arrow.gameObject.SetActive(false);
        UIEventListener.Get(m_EventBtn).onClick = delegate(GameObject go)
        {
            m_Arrow.gameObject.SetActive(true);

            if (m_Event != null)
            {
                m_Event();
            }
        };
    }

    public void SetData(GameDataReader.MapObjSubWndBtn aData)
    {
        m_AllSubWndBtnCol.Add(aData.m_ID, this);

        m_Text.text = aData.m_pString;
        // Each tween step copies alpha into the loaded skeleton, so the model fades with the
        // button. A handler is added on every SetData call.
        m_Tween.m_OnUpdateEvent += delegate(float v) 
        {
            if (m_Skl.Skeleton != null)
            {
                m_Skl.Skeleton.A = v;
            }
        };

        // 是否有下一層
        if (GData.g_PlayerData.m_StageDatas.ContainsKey(aData.m_uClearStage))
        {
            var nextStage = GameDataReader.XmlData<uint, GameDataReader._MAPSET_>.GetData(aData.m_NextSubWndID);
            if (nextStage != null)
            {
                var subWndSet = nextStage.m_Self as GameDataReader.MapObjSubWndBtn;
                if (subWndSet != null)
                {
                    if (!GData.g_PlayerData.m_StageDatas.ContainsKey(subWndSet.m_ShowNewStageID))
                    {
                        NotEnd(aData);

                        if (!GData.g_PlayerData.GetAccountData.bFirstStageAnim)
                        {
                            Action action = delegate {

                                SubWndBtn target = null;
                                m_AllSubWndBtnCol.TryGetValue(subWndSet.m_ID, out target);

                                if (m_Tween == null)
                                {
                                    Debug.LogWarning("NoBigMapStageAnim m_Tween == null");
                                    return;
                                }

                                // Duration 0 drops alpha to 0 at once. After 1 s the next button
                                // fades in, while this one switches to the cleared look and fades
                                // back in over 0.5 s.
                                m_Tween.SetByTime(1f, 0f, 0f, delegate 
                                    {
                                        Countdown.Set(gameObject, 1f, delegate 
                                        {
                                            if (target != null)
                                            {
                                                target.m_Tween.SetByTime(0f, 1f, 0.5f);
                                            }

                                            End(aData);
                                            m_Tween.SetByTime(0f, 1f, 0.5f);
                                        });
                                    }
                                );
                            };

                            // With no open MapWnd the action is dropped, and the button keeps its
                            // uncleared look.
                            if ( GeneralWnd<MapWnd>.g_Self != null)
                            {
                                GeneralWnd<MapWnd>.g_Self.setBigMapStageAction(action);
                            }
                        }
                        else
                        {
                            GData.g_PlayerData.GetAccountData.bFirstStageAnim = false;
                            Countdown.Set(gameObject, 2f, delegate {
                                ShowEff(subWndSet.m_ID, aData);
                            });
                        }
                    }
                    else
                    {
                        End(aData);
                    }
                }
                else
                {
                    End(aData);
                }
            }
            else
            {
                End(aData);
            }
        }
        else
        {
            NotEnd(aData);

            // When the area is not cleared and its own show stage is not done either, the tween is
            // reset and started after 2.5 s. The return skips the default 1.1 s start.
            if (aData.m_ShowNewStageID != 0 && !GData.g_PlayerData.m_StageDatas.ContainsKey(aData.m_ShowNewStageID))
            {
                m_Tween.ResetToBeginning();

                Countdown.Set(gameObject, 2.5f, delegate {

                    m_Tween.Play(true);
                    return;
                });

                return;
            }
        }

        // Default path: the alpha tween plays forward after 1.1 s.
        Countdown.Set(gameObject, 1.1f, delegate {

            m_Tween.Play(true);
        });
    }

    private void End(GameDataReader.MapObjSubWndBtn aData)
    {
        m_Arrow.spriteName = "331";
        m_Bg.spriteName = "328";
        m_Arrow.transform.localPosition = new Vector3(0, aData.m_ClearArrowY, 0);

        m_Skl.SetEmpty();
    }

    private void NotEnd(GameDataReader.MapObjSubWndBtn aData)
    {
        m_Arrow.spriteName = "330";
        m_Bg.spriteName = "329";
        m_Arrow.transform.localPosition = new Vector3(0, aData.m_UnClearArrowY, 0);

        // After loading, alpha is set to 0, so the model stays hidden until the tween raises it.
        m_Skl.LoadAsset("ResDATA/MECH/", GameDataReader.XmlData<uint, GameDataReader._SPINE_>.GetData(aData.m_uSpineID).pSpine, delegate 
        {
            m_Skl.transform.localScale = new Vector3(aData.m_fSpineSize, aData.m_fSpineSize, 1);
            m_Skl.transform.localPosition = new Vector3(0, aData.m_fSpineY, -10);
            m_Skl.Skeleton.A = 0f;
        }
        );
    }

    private void ShowEff(uint uXid, GameDataReader.MapObjSubWndBtn aData)
    {
        // The effect's coroutine runs on GameMainObj rather than on this button.
        GameMainObj.g_Self.StartCoroutine(ParticlePlayer.PlayEff("10005", transform, transform.position + new Vector3(0, 0, -100), false, null, true));

        SubWndBtn target = null;
        m_AllSubWndBtnCol.TryGetValue(uXid, out target);

        // This button fades out over 0.5 s. The next one then fades in over 0.3 s, while this one
        // turns cleared and fades back in over 0.5 s.
        m_Tween.SetByTime(1f, 0f, 0.5f, delegate 
            {
                if (target != null)
                {
                    target.m_Tween.SetByTime(0f, 1f, 0.3f);
                }

                End(aData);
                m_Tween.SetByTime(0f, 1f, 0.5f);
            }
        );
    }

    public void Select()
    {
        m_Arrow.gameObject.SetActive(true);
    }

    public void UnSelect()
    {
        m_Arrow.gameObject.SetActive(false);
    }
}
