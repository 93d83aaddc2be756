/*
 * Name entry for a new character. The decide button opens a yes/no prompt built from string 11 and
 * the typed name. Only on confirmation is C2B_CreateRole sent, and only after
 * CheckActionTask.Check returns OK; otherwise the result is shown as a note.
 */
using UnityEngine;
using SYRIVO.Network.Protocols;

public class CreateRoleWnd : GeneralWnd<CreateRoleWnd>
{
    public UIInput m_InputName;
    public GameObject m_DecideBtn;
    public UISprite m_Bg;

    protected override void Ini()
    {
        base.Ini();

        m_Bg.LoadIcon("ResDATA/BG/" , "4" , "bg", true);

        UIEventListener.Get(m_DecideBtn).onClick = (go) =>
            {
                YesNoWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString(11u), m_InputName.value)
                    , () =>
                    {
                        // The name is read from the input again at confirmation, rather than
                        // reusing the value formatted into the prompt.
                        C2B_CreateRole protocol = new C2B_CreateRole()
                        { pName = m_InputName.value };

                        DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, protocol);
                        if (result == DEFINE.RESULT.OK)
                        {
                            TalvoviaTool.Send(protocol);
                        }
                        else
                        {
                            TalvoviaTool.SendNote(result);
                        }
                    }, null,"general_click");         
            };
    }
}
