/*
 * Holds a design paper entry's UI references and a recipe only the class can set.
 */
using UnityEngine;

public class DesignPaperObj : GeneralObj
{
    public UIButton m_Btn;
    public UILabel m_Label;
    public Transform m_IconTransform;
    public GameObject m_EventBtn;

    public GameDataReader._COMPOSE_ GetComposeData { get; private set; }
}
