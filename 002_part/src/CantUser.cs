/*
 * Adds a child overlay, cloned from a shared prefab during Ini and hidden at start, which CantUse
 * shows and UnCantUse hides over this object.
 */
using UnityEngine;

public class CantUser : GeneralObj
{
    GameObject m_CantUseObj;
    protected override void Ini()
    {
        base.Ini();
        // Ini must have run before CantUse or UnCantUse, which both use this overlay.
        m_CantUseObj = Instantiate(ObjectReferences.g_CantUseObj) as GameObject;
        m_CantUseObj.transform.parent = transform;
        m_CantUseObj.transform.localPosition = new Vector3(0, 0, -15);
        m_CantUseObj.transform.localScale = Vector3.one;
        m_CantUseObj.SetActive(false);
    }

    public void CantUse()
    {
        m_CantUseObj.SetActive(true);
    }
    public void UnCantUse()
    {
        m_CantUseObj.SetActive(false);
    }

}
