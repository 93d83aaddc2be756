// Stand-in for the NGUI UI kit's event hooks (the kit is not here): UIEventListener (delegates per object, run by the
// text player's click / press / drag through ITextPlayerWidget) and EventDelegate (callback lists).
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour, ITextPlayerWidget
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}

	// as in the kit, input reaches an object only while its collider (if any) is enabled
	internal static bool Hit(Component c)
	{
		Collider col = c.collider;
		return col == null || col.enabled;
	}

	string ITextPlayerWidget.Describe() { return null; }
	bool ITextPlayerWidget.Clickable { get { return (onClick != null || onPress != null || onDrag != null) && Hit(this); } }
	// a click is a press, a release and the click, as in the kit
	void ITextPlayerWidget.PlayerClick()
	{
		if (!Hit(this)) return;
		if (onPress != null) { onPress(gameObject, true); onPress(gameObject, false); }
		if (onClick != null) onClick(gameObject);
	}
	void ITextPlayerWidget.PlayerPress(bool pressed) { if (onPress != null && Hit(this)) onPress(gameObject, pressed); }
	void ITextPlayerWidget.PlayerDrag(Vector2 delta) { if (onDrag != null && Hit(this)) onDrag(gameObject, delta); }
	bool ITextPlayerWidget.PlayerType(string text) { return false; }
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback m_Callback;

	EventDelegate(Callback callback) { m_Callback = callback; }

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		var d = new EventDelegate(callback);
		list.Add(d);
		return d;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) if (d.m_Callback != null) d.m_Callback();
	}
}
