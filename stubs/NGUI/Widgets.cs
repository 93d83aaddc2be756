// Stand-in for the NGUI UI kit's widgets (the kit is not here): UIRect, UIWidget, UILabel, UIBasicSprite, UISprite,
// UISpriteData, UITexture, UIPanel. They keep their state and draw nothing; the text player's `show` prints label text
// and sprite names (ITextPlayerWidget).
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	float m_Alpha = 1f;

	public virtual float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
}

public class UIWidget : UIRect, ITextPlayerWidget
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public override float alpha { get { return color.a; } set { color.a = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }

	// the nearest panel above; as in the kit, one is added where none is found
	public UIPanel panel
	{
		get
		{
			for (Transform t = transform; t != null; t = t.m_Parent)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) return p;
			}
			return gameObject.AddComponent<UIPanel>();
		}
	}

	// the kit's extra: re-sorts draw order; nothing is drawn here
	public void CheckDepth() { }

	protected virtual string Describe() { return null; }

	string ITextPlayerWidget.Describe() { return Describe(); }
	bool ITextPlayerWidget.Clickable { get { return false; } }
	void ITextPlayerWidget.PlayerClick() { }
	void ITextPlayerWidget.PlayerPress(bool pressed) { }
	void ITextPlayerWidget.PlayerDrag(Vector2 delta) { }
	bool ITextPlayerWidget.PlayerType(string text) { return false; }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
	public Color effectColor = Color.white;

	protected override string Describe() { return string.IsNullOrEmpty(text) ? null : "\"" + text.Replace("\n", "\\n") + "\""; }
}

public abstract class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UISpriteData
{
	public int width;
	public int height;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
	string m_Atlas;
	bool m_Gray;

	// the kit's extras: load a sprite from an atlas under a resource path (recorded; `done` runs at once), gray it out
	public void LoadIcon(string path, string atlas, string sprite, bool snap = false)
	{
		m_Atlas = path + atlas;
		spriteName = sprite;
	}

	public void LoadIcon(string path, string atlas, string sprite, Action done, bool snap = false)
	{
		LoadIcon(path, atlas, sprite, snap);
		if (done != null) done();
	}

	public void Gray(bool bGray) { m_Gray = bGray; }

	// there is no art: the sprite's size is the widget's
	public UISpriteData GetAtlasSprite() { return new UISpriteData { width = width, height = height }; }

	protected override string Describe()
	{
		if (string.IsNullOrEmpty(spriteName)) return null;
		return "sprite=" + (m_Atlas != null ? m_Atlas + ":" : "") + spriteName + (m_Gray ? " (gray)" : "");
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UIPanel : UIRect
{
	// no clipping here: the region is a fixed screen of 960 x 640 around the panel
	public Vector4 finalClipRegion { get { return new Vector4(0f, 0f, 960f, 640f); } }
}
