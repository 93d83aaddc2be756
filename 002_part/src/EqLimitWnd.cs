/*
 * Shows one piece of equipment with its icon, name, unit-type label and three stat limits, plus OK
 * and close buttons that play different sounds before closing.
 */
using System.Collections.Generic;
using System.Text;
using BT;
using UnityEngine;
using SYRIVO.Network.Protocols;
using DEFINE;

public class EqLimitWnd : GeneralWnd<EqLimitWnd> {
    public UISprite m_Box;
    public BoxCollider m_BgCollider;
    public UILabel m_Comment;
    public GameObject m_OKBtn;
    public GameObject m_OKEvent;
    public UISprite m_Bg;
    public GameObject m_CloseBtn;

    public UILabel eqName;
    public UILabel JobLimit;
    public UILabel PowerLimit;
    public UILabel SpeedLimit;
    public UILabel HPLimit;
    public Transform IconTransfrom;

	/// <summary>
	/// The OK target and the close button both close the window but play different sounds.
	/// </summary>
	protected override void Ini() {
        base.Ini();

        UIEventListener.Get(m_OKEvent).onClick = (GameObject go) =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            DestroyWnd();
        };

		UIEventListener.Get(m_CloseBtn).onClick = (GameObject go) => { GeneralWnd<AudioManager>.g_Self.PlaySound("receive"); DestroyWnd(); };
	}

    /// <summary>
    /// PointList must hold at least three entries: power, speed and HP, in that order.
    /// </summary>
    public void SetData(DB_EQUIP_DATA DBequip, List<string> PointList)
    {
        var equip = GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(DBequip.uXID);

        var equipObj = GeneralObj.CreateObj<Obj>(this.IconTransfrom, ObjectReferences.g_Obj);
        equipObj.SetData(equip);
        equipObj.SetAllowPress(false);
        equipObj.ObjShow(true);

        this.PowerLimit.text = PointList[0];
        this.SpeedLimit.text = PointList[1];
        this.HPLimit.text = PointList[2];

        this.eqName.text = equip.pName;
        // Only MECH, CAR and AIR set the job label. Any other value leaves the label's previous
        // text.
        switch (equip.arms)
        {
            case ARMS.MECH:
                this.JobLimit.text = GameDataReader._STRINGDATA_.GetString((uint)STRING.WND_EQLIMIT_MECH);
                break;
            case ARMS.CAR:
                this.JobLimit.text = GameDataReader._STRINGDATA_.GetString((uint)STRING.WND_EQLIMIT_CAR);
                break;
            case ARMS.AIR:
                this.JobLimit.text = GameDataReader._STRINGDATA_.GetString((uint)STRING.WND_EQLIMIT_AIR);
                break;
        }
    }
    /// <summary>
    /// Does not call the base method. It sets the layer to z -2600 and resets rotation and scale
    /// itself.
    /// </summary>
    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0, 0, 0 - 2600);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}
