/*
 * Lets the player toggle selection buttons for a bulk sell. OK runs ItemWnd.PluralSellEquip and
 * closes the window, asking a yes/no question first when entry 2 or 3 is selected. m_SelectList
 * shares its indexes with m_BtnObjList and m_BtnUIList. Ini does not fill the list, so it must
 * already hold one entry per button and at least four for the OK check. The window sits at z
 * -2600.
 */
using UnityEngine;
using System.Collections.Generic;

public class PluralSellWnd : GeneralWnd<PluralSellWnd>
{
	#region Use For UI 
	public List<GameObject> m_BtnObjList;
	public List<UISprite> m_BtnUIList;

	public GameObject m_OKBtn;
	public GameObject m_CancelBtn;
	public GameObject m_CloseBtn;
	#endregion

	public List<bool> m_SelectList = new List<bool>();

	protected override void Ini()
	{
		base.Ini();
		for (int i = 0; i < m_BtnObjList.Count; i++) 
		{
			// Index is copied per iteration so each handler toggles its own slot; a selected entry
			// shows sprite 290 and an unselected one shows 289.
			int Index = i;
			UIEventListener.Get (m_BtnObjList[Index]).onClick = delegate(GameObject go) {			
				AudioManager.g_Self.PlaySound("general_click");
				m_SelectList[Index] = !m_SelectList[Index]; 
				if(m_SelectList[Index])
				{
					m_BtnUIList[Index].spriteName = "290";
				}
				else
				{
					m_BtnUIList[Index].spriteName = "289";
				}
			};
		}



		UIEventListener.Get(m_OKBtn).onClick = delegate {
			AudioManager.g_Self.PlaySound("general_click");
			System.Action action = () =>
			{
				if (ItemWnd.g_Self != null) 
				{
					ItemWnd.g_Self.PluralSellEquip();
				}
				PluralSellWnd.DestroyWnd();
			};
			// action2 is passed to YesNoWnd as its second action and re-shows this window, which
			// is hidden while the question is open.
			System.Action action2 = () => { gameObject.SetActive(true); };

			if(m_SelectList[2] || m_SelectList[3])
			{
				YesNoWnd.Create(GameDataReader._STRINGDATA_.GetString(363), action, action2);
				gameObject.SetActive(false);
			}
			else
			{
				action();
			}
		};

		
		UIEventListener.Get(m_CancelBtn).onClick = delegate {
			AudioManager.g_Self.PlaySound("receive");
			DestroyWnd(); 
		};
		
		UIEventListener.Get(m_CloseBtn).onClick = delegate {
			AudioManager.g_Self.PlaySound("receive");
			DestroyWnd(); 
		};
	}
	
	protected override void IniTransform()
	{
		transform.localPosition = new Vector3(0.0f, 0.0f, -2600.0f);
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = Vector3.one; 
	}
}
