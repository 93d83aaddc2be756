/*
 * Drives a loading screen: a fill bar eases toward a progress value set from outside, and a
 * particle effect follows the bar's leading edge. A random tip from ALL_DEFINE.RANDOM_GAMEPOINT
 * replaces the label every five seconds. A stored action runs once the bar is full.
 */
using UnityEngine;
using DEFINE;

public class Loading : GeneralWnd<Loading> 
{
	public UISprite loadingValue;
	public UILabel GamePoint;
	public Transform ParticleTransform;
	private float startTime;
	
	protected override void Start()
	{
		base.Start();
		startTime = Time.time;
		GamePoint.text = ALL_DEFINE.RANDOM_GAMEPOINT[Random.Range(0,ALL_DEFINE.RANDOM_GAMEPOINT.Length)];
		ParticlePlayer.PlayEffect("20034", ParticleTransform, new Vector3(0.0f, 0.0f, -10.0f), true, null, false);
	}
	
	private float fProgress = 0.0f;
	public void SetProgress(float progress) { fProgress = progress; }
	
	private System.Action action;
	public void SetCallAction(System.Action act) { action = act; }
	
	protected override void Update()
	{
		base.Update();
		
		float offset;
		// Each frame the bar closes a tenth of the remaining gap. For example, fill 0.5 toward 1.0
		// becomes 0.55; once the gap is 0.001 or less the bar snaps to the target. A lowered
		// progress value leaves the fill unchanged.
		offset = fProgress - loadingValue.fillAmount;
		if (offset > 0.001f)
		{
			loadingValue.fillAmount += offset / 10;
		}
		else if(offset > 0.0f)
		{
			loadingValue.fillAmount = fProgress;
		}
		// The action is invoked on every frame in which the fill is exactly 1 and an action is
		// set.
		if(loadingValue.fillAmount == 1f && action != null)
		{
			action();
		}
		
		if (Time.time - startTime > 5) 
		{
			GamePoint.text = ALL_DEFINE.RANDOM_GAMEPOINT[Random.Range(0, ALL_DEFINE.RANDOM_GAMEPOINT.Length)];
			startTime = Time.time;
		}
		
		UpdateParticle();
	}

	void UpdateParticle()
	{
		if(ParticleTransform != null)
		{
			// Maps fill 0..1 to x from -width/2 to +width/2; for example, width 400 and fill 0.25
			// gives x -100.
			ParticleTransform.localPosition = new Vector3(-loadingValue.width/2+loadingValue.width*loadingValue.fillAmount,0,0);
		}
	}
}
