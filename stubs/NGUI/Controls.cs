// Stand-in for the NGUI UI kit's containers and controls (the kit is not here): UIWidgetContainer, UIGrid,
// UIScrollView, UIDragScrollView, UIProgressBar, UIScrollBar, UIInput, UIButtonColor, UIButton. They keep their state;
// the text player's `type` sets an input's value and `click` runs a button's onClick (ITextPlayerWidget).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour { }

public class UIGrid : UIWidgetContainer
{
	const float Cell = 200f;

	// the active children in sibling order
	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (t && t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	// lays the active children in one row, a cell apart
	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(i * Cell, 0f, list[i].localPosition.z);
	}
}

public class UIScrollView : MonoBehaviour
{
	// brings the content back to its start; nothing is scrolled here
	public void ResetPosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView { get; set; }
}

public class UIProgressBar : UIWidgetContainer
{
	public float value { get; set; }
}

public class UIScrollBar : UIProgressBar { }

public class UIInput : MonoBehaviour, ITextPlayerWidget
{
	public enum InputType { Standard, Password }

	public InputType inputType = InputType.Standard;

	public string value { get; set; } = "";

	// redraws the shown text (masked or not); nothing is drawn here
	public void UpdateLabel() { }

	string ITextPlayerWidget.Describe() { return "input=\"" + value + "\""; }
	bool ITextPlayerWidget.Clickable { get { return false; } }
	void ITextPlayerWidget.PlayerClick() { }
	void ITextPlayerWidget.PlayerPress(bool pressed) { }
	void ITextPlayerWidget.PlayerDrag(Vector2 delta) { }
	bool ITextPlayerWidget.PlayerType(string text) { value = text; return true; }
}

public class UIButtonColor : UIWidgetContainer { }

public class UIButton : UIButtonColor, ITextPlayerWidget
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	string m_NormalSprite;
	bool m_IsEnabled = true;

	// as in the kit, a disabled button's collider stops all clicks on its object
	public bool isEnabled
	{
		get { return m_IsEnabled; }
		set
		{
			m_IsEnabled = value;
			Collider c = collider;
			if (c != null) c.enabled = value;
		}
	}

	// the sprite shown when idle: it is the sprite on the button's object
	public string normalSprite
	{
		get { return m_NormalSprite; }
		set
		{
			m_NormalSprite = value;
			UISprite s = GetComponent<UISprite>();
			if (s != null) s.spriteName = value;
		}
	}

	bool Clickable { get { return enabled && isEnabled && onClick.Count > 0 && UIEventListener.Hit(this); } }

	string ITextPlayerWidget.Describe() { return isEnabled ? null : "(disabled)"; }
	bool ITextPlayerWidget.Clickable { get { return Clickable; } }
	void ITextPlayerWidget.PlayerClick() { if (Clickable) EventDelegate.Execute(onClick); }
	void ITextPlayerWidget.PlayerPress(bool pressed) { }
	void ITextPlayerWidget.PlayerDrag(Vector2 delta) { }
	bool ITextPlayerWidget.PlayerType(string text) { return false; }
}
