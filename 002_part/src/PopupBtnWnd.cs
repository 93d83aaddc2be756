/*
 * Shows a row of buttons at a given position, each with a localized label, a sprite and its own
 * click action. PopupBtnWnd.CreatePopBtn destroys the previous buttons, moves the grid, builds one
 * PopupBtn per PopupBtnData through Set, and then repositions the grid. Create opens the window
 * under MainWnd's transform.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupBtn : GeneralObj
{
    public UISprite m_Sprite;
    public UILabel m_Label;

    public void Set(uint uStringID, string pSpriteName, Action action)
    {
        m_Label.text = GameDataReader._STRINGDATA_.GetString(uStringID);
        m_Sprite.spriteName = pSpriteName;
        // Assigning onClick replaces any handler from an earlier Set, so each button runs only its
        // latest action.
        UIEventListener.Get(m_Sprite.gameObject).onClick = delegate(GameObject go)
        {
            action();
        };
    }
}

public class PopupBtnWnd : GeneralWnd<PopupBtnWnd>
{
    public UIGrid m_Grid;

    List<PopupBtn> m_Btns = new List<PopupBtn>();
    /// <summary>
    /// 生成引导按钮，需要先保证已经打开PopupBtnWnd
    /// </summary>
    public void CreatePopBtn(Vector3 pos, params PopupBtnData[] popupBtnDatas)
    {
        // Clearing first keeps repeated calls from stacking old buttons in the grid.
        TalvoviaTool.ClearObj(m_Btns);
        // Keeps pos's x and y but fixes z at -500.
        m_Grid.transform.position = new Vector3(pos.x, pos.y, -500);
        foreach (var data in popupBtnDatas)
        {
            var btn = CreateObj<PopupBtn>(m_Grid.transform, ObjectReferences.g_PopupBtnObj);
            btn.Set(data.m_uStringID, data.m_pSpriteName, data.m_Action);
            btn.ObjShow(true);
            m_Btns.Add(btn);
        }
        m_Grid.Reposition();
    }

    public static void Create()
    {
        Create(MainWnd.g_Self.transform, "ResGUI/MainWnd/PopupBtnWnd");
    }
    /// <summary>
    /// An immutable bundle of a string id, sprite name and action, passed unchanged to
    /// PopupBtn.Set.
    /// </summary>
    public class PopupBtnData
    {
        public readonly uint m_uStringID;
        public readonly string m_pSpriteName;
        public readonly Action m_Action;
        public PopupBtnData(uint uStringID, string pSpriteName, Action action)
        {
            m_uStringID = uStringID;
            m_pSpriteName = pSpriteName;
            m_Action = action;
        }
    }
}
