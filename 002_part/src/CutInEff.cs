/*
 * Plays a skill cut-in panel. Only one is current at a time: creating a new one tells the previous
 * one to End. Each destroys itself when its left tween calls back.
 */
using UnityEngine;

public class CutInEff : GeneralObj{
	
	private static CutInEff g_Current;

	public UISprite m_PicLeft;
	public UILabel m_SkillName;
	public TweenPosition m_Left;
	public TweenPosition m_Label;
	
	protected override void Ini()
	{
		base.Ini();
		m_Left.m_CallBackOnce = delegate() {
			DestroySelf();
		};

		StartCoroutine(ParticlePlayer.PlayCutInEff(transform));
	}
	public void End()
	{
		// Sets both tweens' mFactor to 0.8, so the outgoing panel reaches its end and triggers its
		// own DestroySelf.
		m_Left.mFactor = 0.8f;
		m_Label.mFactor = 0.8f;
	}
	public static CutInEff Create(Transform parent, string pMechID , string pSoliderID, string pSkillName)
	{
		if (g_Current != null)
		{
			g_Current.End();
			g_Current = null;
		}
			
		// The prefab must carry a CutInEff component.
		g_Current = (Instantiate(Resources.Load("ResGUI/BattleWnd/CutInEff")) as GameObject).GetComponent<CutInEff>();
		g_Current.transform.parent=parent;
		g_Current.IniTransform();
		g_Current.m_PicLeft.LoadIcon("ResDATA/SOLDIER/" , pSoliderID, "body", true);
		g_Current.m_SkillName.text = pSkillName;
		return g_Current;
	}
}
