/*
 * Builds one reward row for a gain notice. Each SetData, SetSteel, SetTechPoint, SetMedal and
 * SetPoint overload creates an icon object under m_ObjPos that can be dragged with a scroll view,
 * then fills in the name and the gained count through string _000393.
 */
using UnityEngine;

public class GetTipObj : GeneralObj
{
    public Transform m_ObjPos;

    public UILabel m_ObjName;

    public UILabel m_GetCount;

    /// <summary>
    /// NGUI colour tags indexed by rank. Rank 0 maps to the empty string, so its name is
    /// uncoloured; a rank of 5 or more would fall outside the array.
    /// </summary>
    private string[] RankColor = new string[] { "", "[2f9637]", "[41cadd]", "[a84fff]", "[e67214]" };

    public void SetData(SYRIVO.Network.Protocols.DB_MECH_DATA data)
    {
        Obj mech = CreateObj<Obj>(m_ObjPos.transform, ObjectReferences.g_Obj);
        // The enemy key is the sum of uXid and uLv, for example 1000 + 3 gives 1003. The same key
        // is used for the name lookup below.
        mech.SetMech(data.uXid + data.uLv);
        mech.AddDragScrollView();
        mech.SetDrag();
        mech.ObjShow(true);

        GameDataReader._ENEMY_ enemy = GameDataReader.XmlData<uint, GameDataReader._ENEMY_>.GetData(data.uXid + data.uLv);

        m_ObjName.text = enemy.pName;
        // Mech and equipment rows always show a count of 1.
        m_GetCount.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000393, 1);
    }

    public void SetData(GameDataReader._EQUIP_ data)
    {
        Obj equip = CreateObj<Obj>(m_ObjPos.transform, ObjectReferences.g_Obj);
        equip.SetData(data, false, 1);
        equip.AddDragScrollView();
        equip.SetDrag();
        equip.ObjShow(true);

        m_ObjName.text = RankColor[(int)data.eRank] + data.pName;
        m_GetCount.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000393, 1);
    }

    public void SetData(SYRIVO.Network.Protocols.DB_ITEM_DATA data)
    {
        Obj item = CreateObj<Obj>(m_ObjPos.transform, ObjectReferences.g_Obj);
        GameDataReader._ITEM_ info = GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(data.uXID);
        item.SetData(info, string.Empty);
        item.AddDragScrollView();
        item.SetDrag();
        item.ObjShow(true);

        m_ObjName.text = RankColor[(int)info.eRank] + info.pName;
        // The shown gain is nNum minus what the player holds now, for example 12 and 10 give 2.
        int nCount = data.nNum - GData.g_PlayerData.GetItemNum(data.uXID);
        m_GetCount.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000393, nCount);
    }


    public void SetSteel(int num)
    {
        Obj Steel = CreateObj<Obj>(m_ObjPos.transform, ObjectReferences.g_Obj);
        Steel.SetSteel(-1);
        Steel.AddDragScrollView();
        Steel.SetDrag();
        Steel.ObjShow(true);

        m_ObjName.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000222);
        m_GetCount.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000393, num);

    }

    public void SetTechPoint(int num)
    {
        Obj TechPoint = CreateObj<Obj>(m_ObjPos.transform, ObjectReferences.g_Obj);
        TechPoint.SetTechPoint(-1);
        TechPoint.AddDragScrollView();
        TechPoint.SetDrag();
        TechPoint.ObjShow(true);
        m_ObjName.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000223);
        m_GetCount.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000393, num);
    }

    public void SetMedal(int num)
    {
        Obj Medal = CreateObj<Obj>(m_ObjPos.transform, ObjectReferences.g_Obj);
        Medal.SetMedal(-1);
        Medal.AddDragScrollView();
        Medal.SetDrag();
        Medal.ObjShow(true);
        m_ObjName.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000224);
        m_GetCount.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000393, num);
    }

    public void SetPoint(int num)
    {
        Obj MyPoint = CreateObj<Obj>(m_ObjPos.transform, ObjectReferences.g_Obj);
        MyPoint.SetPoint();
        MyPoint.AddDragScrollView();
        MyPoint.SetDrag();
        MyPoint.ObjShow(true);
        // This name has a fixed colour tag instead of a rank colour.
        m_ObjName.text = "[FFDD55]" + GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000225);
        m_GetCount.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000393, num);
    }
}
