/*
 * A stage node on the map, created by MapWnd for each stage entry it shows. SetData registers the
 * node in the static m_AllStageObjCol by its map object ID. It picks the background sprite and
 * idle Spine animation from whether the prerequisite stages and the node's own stage are passed,
 * and for a passed stage draws a road sprite toward the next node. When the next stage has no
 * record yet, SetData does one of two things. It either hands MapWnd a callback that restyles the
 * next node after the build, or it plays a reveal: ShowEff fades this node, DrawLine grows the
 * road step by step, and ShowEffEnd fades the target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DEFINE;
using GameDataReader;
using SYRIVO.Network.Protocols;

public class StageObj : GeneralObj
{
    #region DEFINE

    public UISprite m_PrefabsRoad;
    public UISprite m_Bg;
    public TweenAlpha m_Tween;
    public UILabel m_Label;
    public SkeletonAnimation m_Skl;
    public GameObject m_EventBtn;

    /// <summary>
    /// Shared by all nodes and keyed by map object ID. Add throws on a repeated ID, so MapWnd
    /// clears it before each rebuild. Looking up another node only succeeds once that node's
    /// SetData has run.
    /// </summary>
    public static Dictionary<uint, StageObj> m_AllStageObjCol = new Dictionary<uint, StageObj>();

    public event System.Action m_Event;

    #endregion

    #region INITIAL

    protected override void Ini()
    {
        base.Ini();

        // Clicks are forwarded to m_Event, which MapWnd subscribes to in order to open the stage
        // info.
        UIEventListener.Get(m_EventBtn).onClick = delegate(GameObject go)
        {
            if (m_Event != null) m_Event();
        };
    }

    public void SetData(MapObjStageObj aData)
    {
        m_AllStageObjCol.Add(aData.m_ID, this);

        _SPINE_ spineData = _SPINE_.GetData(aData.m_uSpineID);

        m_Label.text = aData.m_pBtnName;

        DB_ACCOUNT_DATA data = GData.g_PlayerData.GetAccountData;

        // Three cases. Locked: prerequisites are listed and not passed. Open: the node's own stage
        // is not passed. Otherwise the stage is passed and the next node is examined.
        if ((aData.m_PreStageID.Length > 0) && !GData.g_PlayerData.IsStagePass(aData.m_PreStageID))
        {
            if (spineData != null)
            {
                // Spine data is optional. When present, the skeleton loads and then loops the I_01
                // animation at the entry's size and height.
                m_Skl.LoadAsset("ResDATA/MECH/", spineData.pSpine, delegate()
                {
                    m_Skl.transform.localScale = new Vector3(aData.m_fSpineSize, aData.m_fSpineSize, 1.0F);
                    m_Skl.transform.localPosition = new Vector3(0, aData.m_fSpineY, -10);
                    m_Skl.loop = true;
                    m_Skl.AnimationName = "I_01";
                });

                m_Bg.spriteName = "339";
            }
            else
            {
                m_Bg.spriteName = "338";
            }
        }
        else if (!GData.g_PlayerData.IsStagePass(new uint[] { aData.m_uStageID }))
        {
            if (spineData != null)
            {
                m_Skl.LoadAsset("ResDATA/MECH/", spineData.pSpine, delegate()
                {
                    m_Skl.transform.localScale = new Vector3(aData.m_fSpineSize, aData.m_fSpineSize, 1.0F);
                    m_Skl.transform.localPosition = new Vector3(0, aData.m_fSpineY, -10);
                    m_Skl.loop = true;
                    m_Skl.AnimationName = "I_01";
                });
            }

            // Which sprite an unpassed stage gets depends only on whether it lists prerequisites.
            if (aData.m_PreStageID.Length == 0)
            {
                m_Bg.spriteName = "337";
            }
            else
            {
                m_Bg.spriteName = "338";
            }
        }
        else
        {
            //对应资源
            _MAPSET_ mapTager = _MAPSET_.GetData(aData.m_NextStageBtnID);
            if (mapTager != null)
            {
                //当前可攻打关卡
                MapObjStageObj mapTager_Stage = mapTager.m_Self as MapObjStageObj;
                if (mapTager_Stage != null)
                {
                    // The next stage has no record in the player's stage data yet, so it is the
                    // one now open for attack.
                    if (GData.g_PlayerData.m_StageDatas.ContainsKey(mapTager_Stage.m_uStageID) == false)
                    {
                        // While the account flag is false, the road is drawn at once and the next
                        // node is restyled through the MapWnd callback. When the flag is true, it
                        // is cleared and the animated reveal starts after the Countdown of 1, so
                        // the next build takes the other path.
                        if (data.bFirstStageAnim == false)
                        {
                            m_Bg.spriteName = "336";

                            System.Action newAct = delegate()
                            {
                                //当前攻打关卡过渡
                                setNewStage(aData);
                            };
                            MapWnd.g_Self.setCurrentStageAction(newAct);

                            Vector3 formPos = new Vector3(aData.m_x, aData.m_y, transform.position.z);
                            Vector3 toPos = new Vector3(mapTager.m_Self.m_x, mapTager.m_Self.m_y, formPos.z);
                            UISprite addRoad = Instantiate(m_PrefabsRoad) as UISprite;
                            // The road is a sprite on this node, rotated toward the target and
                            // widened by 25 per step while step > 0, starting from dis / 25 - 1.
                            // For example, dis 100 runs steps 3, 2, 1 and adds 75, and dis 60 runs
                            // steps 1.4 and 0.4 and adds 50.
                            float dis = Vector3.Distance(formPos, toPos);
                            {
                                addRoad.transform.parent = transform;
                                addRoad.transform.localPosition = new Vector3(0, 0, 30);
                                addRoad.transform.localScale = Vector3.one;
                            }
                            Vector3 v = toPos - formPos;
                            // Vector2.Angle is unsigned, 0 to 180, so it is negated when the
                            // target is lower, to rotate the road downward. For example, v (10,
                            // -10) gives -45.
                            float fAngel = Vector2.Angle(v, new Vector2(1, 0));
                            if (toPos.y < formPos.y) fAngel = -1 * fAngel;
                            addRoad.transform.eulerAngles = new Vector3(0, 0, fAngel);
                            for (float step = dis / 25.0f - 1; step > 0; step--)
                            {
                                addRoad.width += 25;
                            }
                        }
                        else
                        {
                            //动画需求
                            data.bFirstStageAnim = false;

                            m_Bg.spriteName = "337";
                            Countdown.Set(gameObject, 1, delegate()
                            {
                                ShowEff(mapTager_Stage.m_ID);
                            }, null);
                        }
                        // Returns before the final sprite assignment below, which would otherwise
                        // overwrite the sprite set here.
                        return;
                    }
                    else
                    {
                        // The next stage already has a record, so the full road is drawn at once
                        // with no animation.
                        Vector3 formPos = new Vector3(aData.m_x, aData.m_y, transform.position.z);
                        Vector3 toPos = new Vector3(mapTager.m_Self.m_x, mapTager.m_Self.m_y, formPos.z);
                        UISprite addRoad = Instantiate(m_PrefabsRoad) as UISprite;
                        float dis = Vector3.Distance(formPos, toPos);
                        {
                            addRoad.transform.parent = transform;
                            addRoad.transform.localPosition = new Vector3(0, 0, 30);
                            addRoad.transform.localScale = Vector3.one;
                        }
                        Vector3 v = toPos - formPos;
                        float fAngel = Vector2.Angle(v, new Vector2(1, 0));
                        if (toPos.y < formPos.y) fAngel = -1 * fAngel;
                        addRoad.transform.eulerAngles = new Vector3(0, 0, fAngel);
                        for (float step = dis / 25.0f - 1; step > 0; step--)
                        {
                            addRoad.width += 25;
                        }
                    }
                }
            }
            else
            {
                // No next node exists, so only the Spine animation is loaded.
                if (spineData != null)
                {
                    m_Skl.LoadAsset("ResDATA/MECH/", spineData.pSpine, delegate()
                    {
                        m_Skl.transform.localScale = new Vector3(aData.m_fSpineSize, aData.m_fSpineSize, 1.0F);
                        m_Skl.transform.localPosition = new Vector3(0, aData.m_fSpineY, -10);
                        m_Skl.loop = true;
                        m_Skl.AnimationName = "I_01";
                    });
                }
            }

            m_Bg.spriteName = "336";
        }
    }

    private void setNewStage(MapObjStageObj aData)
    {
        StageObj cur = null;
        // Runs from MapWnd after the whole map is built, so the next node is registered even if it
        // comes later in the list.
        m_AllStageObjCol.TryGetValue(aData.m_NextStageBtnID, out cur);

        if (cur != null)
        {
            cur.m_Bg.spriteName = "337";
        }
    }

    /// <summary>
    /// Grows the road toward the target node by one 25-unit step every fSecond seconds, using world
    /// positions, then starts the target's fade. It ends at once if the target is not registered.
    /// </summary>
    private System.Collections.IEnumerator DrawLine(float fSecond, uint target)
    {
        StageObj t = null;

        m_AllStageObjCol.TryGetValue(target, out t);

        if (t == null)
        {
            yield break;
        }

        Vector3 vFrom = transform.position;
        Vector3 vTo = t.transform.position;

        UISprite addRoad = Instantiate(m_PrefabsRoad) as UISprite;
        float dis = Vector3.Distance(vFrom, vTo);
        {
            addRoad.transform.parent = transform;
            addRoad.transform.localPosition = new Vector3(0, 0, 30);
            addRoad.transform.localScale = Vector3.one;
        }
        Vector3 v = vTo - vFrom;
        float fAngel = Vector2.Angle(v, new Vector2(1, 0));
        if (vTo.y < vFrom.y) fAngel = -1 * fAngel;
        addRoad.transform.eulerAngles = new Vector3(0, 0, fAngel);
        for (float step = dis / 25.0f - 1; step > 0; step--)
        {
            addRoad.width += 25;
            yield return new WaitForSeconds(fSecond);
        }

        t.ShowEffEnd();
    }

    private void ShowEffEnd()
    {
        // Fades in over 0.3 seconds, swaps the background sprite at full alpha, then fades out
        // over 0.3 seconds.
        if (m_Tween != null) m_Tween.SetByTime(0, 1.0F, 0.3F, delegate()
        {
            m_Bg.spriteName = "337";
            m_Tween.SetByTime(1.0F, 0, 0.3F, null);
        });
    }

    private void ShowEff(uint uXid)
    {
        m_Tween.SetByTime(0, 1.0F, 0.3F, delegate()
        {
            m_Bg.spriteName = "336";
            m_Tween.SetByTime(1.0F, 0, 0.3F, delegate()
            {
                // The coroutine runs on GameMainObj.g_Self rather than on this node, and Unity
                // stops it if that host is destroyed or deactivated.
                GameMainObj.g_Self.StartCoroutine(DrawLine(0.1F, uXid));
            });
        });
    }
    #endregion
}
