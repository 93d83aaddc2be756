/*
 * Shows a three-mech cut-in. Create instantiates the prefab under a parent, records it in
 * g_Current and loads an icon for each of three enemy entries. PlayEff1 plays a short burst that
 * removes itself after half a second. PlayEff2 plays a second effect and removes the left and
 * right mech sprites, so only the middle one remains. End destroys the whole object.
 */
using UnityEngine;

public class AssemblyCutInEff : GeneralObj
{
    public UISprite m_LeftMech;
    public UISprite m_RightMech;
    public UISprite m_MidMech;
    public Transform m_ParticleTransform;
    /// <summary>
    /// Each Create call replaces this value, so it points at the most recently created cut-in.
    /// </summary>
    public static AssemblyCutInEff g_Current = null;

    protected override void Ini()
    {
        base.Ini();
    }

    public void End()
    {
        Destroy(gameObject);
    }

    public void PlayEff1()
    {
        ParticleSystem eff = (UnityEngine.GameObject.Instantiate(Resources.Load<ParticleSystem>("Partical/20024/20024").gameObject) as GameObject).GetComponent<ParticleSystem>();
        ParticleRenderer.AddParticleRenderMain(eff.gameObject);
        eff.transform.parent = m_ParticleTransform;
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = new Vector3(0, 0, 0);
        eff.Play();

        Destroy(eff.gameObject, 0.5f);
    }

    public void PlayEff2()
    {
        ParticleSystem eff = (UnityEngine.GameObject.Instantiate(Resources.Load<ParticleSystem>("Partical/20025/20025").gameObject) as GameObject).GetComponent<ParticleSystem>();
        ParticleRenderer.AddParticleRenderMain(eff.gameObject);
        eff.transform.parent = m_ParticleTransform;
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = new Vector3(0, 0, -100);
        eff.Play();

        Destroy(m_RightMech.gameObject);
        Destroy(m_LeftMech.gameObject);
    }

    public static AssemblyCutInEff Create(Transform parent, uint xid1, uint xid2, uint xid3)
    {
        g_Current = (GameObject.Instantiate(Resources.Load ("ResGUI/BattleWnd/AssemblyCutInEff")) as GameObject).GetComponent<AssemblyCutInEff>();
        g_Current.transform.parent = parent;
        g_Current.transform.localPosition = new Vector3(0, 0, -1500);
        // Each icon name is "Mech" followed by the enemy entry's spine ID; xid1 feeds the left
        // sprite, xid2 the right and xid3 the middle.
        g_Current.m_LeftMech.LoadIcon("ResDATA/ICON/", "icon", "Mech" + GameDataReader._ENEMY_.GetData(xid1).uSpineID);
        g_Current.m_RightMech.LoadIcon("ResDATA/ICON/", "icon", "Mech" + GameDataReader._ENEMY_.GetData(xid2).uSpineID);
        g_Current.m_MidMech.LoadIcon("ResDATA/ICON/", "icon", "Mech" + GameDataReader._ENEMY_.GetData(xid3).uSpineID);
        return g_Current;
    }
}
