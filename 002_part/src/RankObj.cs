/*
 * Fills one row of a ranking list from either an equipment or a stage rank record. The rank
 * decides which name label and rank badge are shown. A head portrait is built under
 * m_HeadTransform, a gift item for that rank is built under m_GiftObjTransform, and the score is
 * written through a format string. Ranks 1 and 2 also start a particle effect on the badge, and
 * LateUpdate then clips that effect each frame to the clip region of the badge's panel.
 */
using UnityEngine;
using SYRIVO.Network.Protocols;

public class RankObj : GeneralObj {

    public UISprite RankImag;
    public UILabel RankLabel;

    public Transform m_HeadTransform;
    public Transform m_GiftObjTransform;
    public UILabel m_Name1st;
    public UILabel m_Name2snd;
    public UILabel m_Name3trd;
    public UILabel m_NameNormal;
    public UILabel m_Score;

    /// <summary>
    /// Set only for ranks 1 and 2; it stays null otherwise, which turns off the clipping work in
    /// LateUpdate.
    /// </summary>
    protected ParticleSystem m_Particle;

    protected override void Ini()
    {
        base.Ini();
    }

    public void SetData(DB_EQUIP_RANK_DATA Data, int nRank)
    {
        SetRankAndName(nRank, Data.pPlayerName);
        SetHeadPic(Data.pHeadPic, Data.cHeadRank);
        SetEquipGiftObj(nRank);

        m_Score.text = GameDataReader._STRINGDATA_.GetString((ushort)TextForMatID.RankWnd_Equip_ScoreFormat, Data.nScore);
    }

    public void SetData(DB_STAGE_RANK_DATA Data, int nRank)
    {
        SetRankAndName(nRank, Data.pPlayerName);
        SetHeadPic(Data.pHeadPic, Data.cHeadRank);
        SetStageGiftObj(nRank);
        m_Score.text = GameDataReader._STRINGDATA_.GetString((ushort)TextForMatID.RankWnd_StageScoreFormat, Data.nScore);
    }

    protected void LateUpdate()
    {
        if (m_Particle != null)
        {
            // The clip region is relative to the panel, so the panel's world x and y are added
            // before the vector is handed to the particle materials.
            Vector4 v4 = RankImag.panel.finalClipRegion;
            v4.x += RankImag.panel.transform.position.x;
            v4.y += RankImag.panel.transform.position.y;
            foreach (ParticleRenderer r in m_Particle.GetComponentsInChildren<ParticleRenderer>())
            {
                // A material whose shader has no _ClipRange0 property gets its shader replaced by
                // one found by name, so the clip vector set below has a property to land on.
                if (!r.material.HasProperty("_ClipRange0"))
                {
                    r.material.shader = Shader.Find("Unlit/Transparent Additive 1");
                }
                r.material.SetVector("_ClipRange0", v4);
            }
        }
    }

    void SetRankAndName(int nRank, string pName)
    {
        // Ranks 1 to 3 each show the badge sprite and their own name label. Any other rank,
        // including 0 or a negative one, writes the number into RankLabel and hides the badge.
        if (nRank == 1)
        {
            RankImag.spriteName = "201";
            RankImag.gameObject.SetActive(true);

            m_Name1st.text = pName;
            m_Name1st.gameObject.SetActive(true);

            m_Particle = ParticlePlayer.PlayEffect("20047", RankImag.transform, new Vector3(0, 0, -1), true, null, false);
        }
        else if (nRank == 2)
        {
            RankImag.spriteName = "202";
            RankImag.gameObject.SetActive(true);

            m_Name2snd.text = pName;
            m_Name2snd.gameObject.SetActive(true);

            m_Particle = ParticlePlayer.PlayEffect("20048", RankImag.transform, new Vector3(0, 0, -1), true, null, false);
        }
        else if (nRank == 3)
        {
            // Rank 3 shows a badge but starts no effect, unlike ranks 1 and 2.
            RankImag.spriteName = "203";
            RankImag.gameObject.SetActive(true);

            m_Name3trd.text = pName;
            m_Name3trd.gameObject.SetActive(true);

        }
        else
        {
            RankLabel.text = nRank.ToString();
            RankImag.gameObject.SetActive(false);

            m_NameNormal.text = pName;
            m_NameNormal.gameObject.SetActive(true);
        }
    }

    void SetHeadPic(string pHeadPic, byte cHeadRank)
    {
        // A new portrait object is created on each call, and nothing here removes an earlier one.
        SoldierObj obj = CreateObj<SoldierObj>(m_HeadTransform, ObjectReferences.g_SoldierObj);
        obj.SetData(pHeadPic, cHeadRank);
        obj.ObjShow(true);
    }

    void SetEquipGiftObj(int nRank)
    {
        Obj obj = CreateObj<Obj>(m_GiftObjTransform, ObjectReferences.g_Obj);

        GameDataReader._ITEM_ item = null;
        // Ranks 1 to 20 each have their own gift entry at index nRank - 1. Ranks 21 to 100 share
        // index 20, and every later rank uses index 21. For example, rank 57 reads
        // EQUIP_RANK_GIFT[20].
        if (nRank <= 20)
        {
            item = GameDataReader._ITEM_.GetData(DEFINE.ALL_DEFINE.EQUIP_RANK_GIFT[nRank - 1]);
        }
        else if (nRank <= 100)
        {
            item = GameDataReader._ITEM_.GetData(DEFINE.ALL_DEFINE.EQUIP_RANK_GIFT[20]);
        }
        else
        {
            item = GameDataReader._ITEM_.GetData(DEFINE.ALL_DEFINE.EQUIP_RANK_GIFT[21]);
        }

        // When the item table has no entry, the gift object stays created but is never filled or
        // shown.
        if (item == null)
        {
            return;
        }

        obj.SetData(item, string.Empty);
        obj.ObjShow(true);
    }

    void SetStageGiftObj(int nRank)
    {
        Obj obj = CreateObj<Obj>(m_GiftObjTransform, ObjectReferences.g_Obj);

        GameDataReader._ITEM_ item = null;
        // Uses the same banding as the equipment gift, read from STAGE_RANK_GIFT: rank 5 uses
        // index 4, and rank 150 uses index 21.
        if (nRank <= 20)
        {
            item = GameDataReader._ITEM_.GetData(DEFINE.ALL_DEFINE.STAGE_RANK_GIFT[nRank - 1]);
        }
        else if (nRank <= 100)
        {
            item = GameDataReader._ITEM_.GetData(DEFINE.ALL_DEFINE.STAGE_RANK_GIFT[20]);
        }
        else
        {
            item = GameDataReader._ITEM_.GetData(DEFINE.ALL_DEFINE.STAGE_RANK_GIFT[21]);
        }

        if (item == null)
        {
            return;
        }

        obj.SetData(item, string.Empty);
        obj.ObjShow(true);
    }
}
