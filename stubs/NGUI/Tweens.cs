// Stand-in for the NGUI UI kit's tweens with the kit's own extras (the kit is not here): UITweener, TweenPosition,
// TweenScale, TweenAlpha, TweenColor, and uTools.EaseType. A playing tween advances in Update by Time.deltaTime,
// applies its value and, when it reaches its end, calls onFinished and then the one-shot m_CallBackOnce; a tween of
// duration 0 ends on its next frame. As in the kit, an enabled tween plays from its start by itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace uTools
{
	public enum EaseType { linear, easeInQuint, easeOutQuint, easeOutBounce }
}

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public uTools.EaseType easeType;
	public float mFactor;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	// the kit's extras: called once at the next end, then cleared; raised with the applied value each step
	public Action m_CallBackOnce;
	public event Action<float> m_OnUpdateEvent;
	bool m_Forward = true;
	float m_Wait = -1f;

	public void Play(bool forward)
	{
		m_Forward = forward;
		m_Wait = -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void ResetToBeginning()
	{
		mFactor = m_Forward ? 0f : 1f;
		Sample();
	}

	// starts over from `from` towards `to` (the kit's SetByTime / SetBySpeed and the Begin helpers)
	protected void Restart(float fDuration)
	{
		duration = fDuration;
		mFactor = 0f;
		Play(true);
		Sample();
	}

	protected void Restart(float fDuration, Action onDone)
	{
		m_CallBackOnce = onDone;
		Restart(fDuration);
	}

	// applies the value at the eased factor and returns it as a float (the alpha for TweenAlpha, else the factor)
	protected abstract float Apply(float fFactor);

	void Sample()
	{
		float v = Apply(Ease(mFactor));
		if (m_OnUpdateEvent != null) m_OnUpdateEvent(v);
	}

	void Update()
	{
		if (m_Wait < 0f) m_Wait = delay;
		if (m_Wait > 0f)
		{
			m_Wait -= Time.deltaTime;
			return;
		}
		float fStep = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + (m_Forward ? fStep : -fStep));
		Sample();
		if (m_Forward ? mFactor < 1f : mFactor > 0f) return;
		enabled = false;
		Action once = m_CallBackOnce;
		m_CallBackOnce = null;
		EventDelegate.Execute(onFinished);
		if (once != null) once();
	}

	float Ease(float t)
	{
		switch (easeType)
		{
			case uTools.EaseType.easeInQuint: return t * t * t * t * t;
			case uTools.EaseType.easeOutQuint: t = 1f - t; return 1f - t * t * t * t * t;
			case uTools.EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default: return t;
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public void SetByTime(Vector3 vFrom, Vector3 vTo, float fDuration, Action onFinished = null)
	{
		from = vFrom;
		to = vTo;
		Restart(fDuration, onFinished);
	}

	public void SetBySpeed(Vector3 vFrom, Vector3 vTo, float fSpeed, Action onFinished = null)
	{
		SetByTime(vFrom, vTo, Vector3.Distance(vFrom, vTo) / fSpeed, onFinished);
	}

	protected override float Apply(float fFactor)
	{
		transform.localPosition = Vector3.Lerp(from, to, fFactor);
		return fFactor;
	}
}

public class TweenScale : UITweener, IPlaceholderArt
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	// a window's scale tween in the art pops its part open: shut (scale zero, not playing) until played from zero to one
	void IPlaceholderArt.SetBlankArt()
	{
		from = Vector3.zero;
		value = Vector3.zero;
		enabled = false;
	}

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	public void SetByTime(Vector3 vFrom, Vector3 vTo, float fDuration, Action onFinished = null)
	{
		from = vFrom;
		to = vTo;
		Restart(fDuration, onFinished);
	}

	protected override float Apply(float fFactor)
	{
		value = Vector3.Lerp(from, to, fFactor);
		return fFactor;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float m_Alpha = 1f;

	// the widget's or panel's alpha on this object (kept here when it has none)
	float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : m_Alpha; }
		set { m_Alpha = value; UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}

	public static TweenAlpha Begin(GameObject go, float fDuration, float fAlpha)
	{
		TweenAlpha tw = go.GetComponent<TweenAlpha>();
		if (tw == null) tw = go.AddComponent<TweenAlpha>();
		tw.from = tw.value;
		tw.to = fAlpha;
		tw.Restart(fDuration);
		return tw;
	}

	// the kit's extra; with two arguments the tween's own duration is kept
	public void SetByTime(float fFrom, float fTo) { SetByTime(fFrom, fTo, duration); }

	public void SetByTime(float fFrom, float fTo, float fDuration, Action onFinished = null)
	{
		from = fFrom;
		to = fTo;
		Restart(fDuration, onFinished);
	}

	protected override float Apply(float fFactor)
	{
		float fAlpha = Mathf.Lerp(from, to, fFactor);
		value = fAlpha;
		return fAlpha;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override float Apply(float fFactor)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, fFactor);
		return fFactor;
	}
}
