/*
 * Lets the player pick a profile picture from their own soldiers. Ini creates one draggable
 * soldier entry per owned soldier. Tapping an entry sends a C2B_ChangeHeadPic request carrying
 * that soldier's picture id, and the window closes once the check succeeds.
 */
using SYRIVO.Network.Protocols;
using DEFINE;
using GameDataReader;
using UnityEngine;

/***********************************************************************/
/// <summary>
/// 功能：選擇大頭照視窗
/// </summary>
/***********************************************************************/
public class HeadChoiceWnd : GeneralWnd<HeadChoiceWnd>
{
    public GameObject m_CloseBtn;
    public UIGrid m_Grid;

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_CloseBtn).onClick = (go) => { DestroyWnd(); };
        DB_SOLDIER_DATA[] datas = GData.g_PlayerData.GetSoldierDatas();
        foreach (DB_SOLDIER_DATA data in datas)
        {
            SoldierObj obj = CreateObj<SoldierObj>(m_Grid.transform, ObjectReferences.g_SoldierObj);
            obj.SetData(data);
            // UIDragScrollView lets a drag that starts on an entry scroll the list.
            obj.gameObject.AddComponent<UIDragScrollView>();
            obj.ObjShow(true);
            // The picture id is read once per soldier and captured by that entry's tap handler, so
            // each entry sends its own soldier's picture.
            string headPic = XmlData<uint, _SOLDIERDATA_>.GetData(data.uXID).pPicID;
            UIEventListener.Get(obj.gameObject).onClick = (go) =>
            {
                C2B_ChangeHeadPic action = new C2B_ChangeHeadPic();
                action.pHeadPic = headPic;
                RESULT result = GData.g_PlayerData.Check(action);
                // If the check fails, the window stays open and the result is shown as a note.
                if (result == RESULT.SUCCESS)
                {
                    TalvoviaTool.Send(action);
                    DestroyWnd();
                }
                else
                {
                    TalvoviaTool.SendNote(result);
                }
            };
        }
    }

    protected override void IniTransform()
    {
        base.IniTransform(new Vector3(0, 0, -1800));
    }
}
