/*
 * Adds a child marker, cloned from a shared prefab during Ini and hidden at start, which Done
 * shows and UnDone hides over this object.
 */
using UnityEngine;

public class Doner : GeneralObj
{
    GameObject m_DoneObj;
    protected override void Ini()
    {
        base.Ini();
        m_DoneObj = Instantiate(ObjectReferences.g_DoneObj) as GameObject;
        m_DoneObj.transform.parent = transform;
        m_DoneObj.transform.localPosition = new Vector3(0, 0, -20);
        m_DoneObj.transform.localScale = Vector3.one;
        m_DoneObj.SetActive(false);
    }

    public void Done()
    {
        m_DoneObj.SetActive(true);
    }
    public void UnDone()
    {
        m_DoneObj.SetActive(false);
    }

}
