/*
 * Shows a boss HP bar. After SetBoss and StartUp, Update fills the bar from empty to full over one
 * second, then tracks the boss's current HP each frame.
 */
using UnityEngine;
public class BossHPObj : MonoBehaviour {
	public UISprite BossIcon;
	public UISprite BossHP;
	public	UISprite HpBg;
	private float startTime = 0f;
	private bool bShowToFull = false;
	private bool bStartFight = false;
	private float fHP  = 0f;
	private MechStatus m_mechStatus = null;
	private void Update()
	{
		// Until StartUp runs the bar is never touched.
		if(bShowToFull == false) return;
		if(bStartFight == false){

			float delta = Time.time - startTime;
			// With a one-second fill, half a second after StartUp gives a fill of 0.5.
			float f1 = delta/1f;
			BossHP.fillAmount = Mathf.Lerp(0f,1f,f1);
			if(BossHP.fillAmount > 0.99f){
				bStartFight = true;
			}
		}else{
			// For example, 300 HP of 1200 max gives a fill of 0.25.
			BossHP.fillAmount = m_mechStatus.GetHp/m_mechStatus.m_fMaxHp;
		}
	}
	public void StartUp(){
		// Without a prior SetBoss nothing is shown, because Update would have no status to read.
		if(m_mechStatus == null) return;
		HpBg.gameObject.SetActive(true);
		GeneralWnd<BattleWnd>.g_Self.m_MapEventBtn.SetActive(false);
		GeneralWnd<BattleWnd>.g_Self.m_DragMapBox.SetActive(false);
		BossIcon.spriteName = "296";
		startTime = Time.time;
		bShowToFull = true;
	}
	public void SetBoss(MechStatus mechStatus)
	{
		m_mechStatus = mechStatus;
	}
}
