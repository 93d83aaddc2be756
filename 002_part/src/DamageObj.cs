/*
 * Floating damage or heal number. SetData picks the normal or critical child and colours it by
 * side and by heal. Update destroys the object once m_LifeTime seconds have passed.
 */
using UnityEngine;

public class DamageObj : GeneralObj {

	public GameObject[] m_Obj = new GameObject[2];
	public UILabel[] m_Label = new UILabel[2];
	public UILabel[] m_ShadowLabel = new UILabel[2];
	public UILabel m_CriticalLabel;

	private float m_fEffTime = 0;
	
	public void SetData(int nDamage , bool bLeft , bool isCritical , bool bIsAdd)
	{
		// Exactly one of the two children is active. Its index also selects the matching labels.
		m_Obj[0].SetActive(!isCritical);
		m_Obj[1].SetActive(isCritical);
		int index = isCritical ? 1 : 0;
		m_Label[index].text = nDamage.ToString();
		m_ShadowLabel[index].text = nDamage.ToString();
		// Critical hits ignore bIsAdd. Only the side chooses the colour, with the red tone used
		// when bLeft is false.
		if(isCritical)
		{
			if(!bLeft)
			{
				m_Label[index].applyGradient = false;
				m_Label[index].color = new Color32(205,65,46,255);
				m_CriticalLabel.color = new Color32(205,65,46,255);
			}
			else
			{
				m_Label[index].applyGradient = false;
				m_Label[index].color = new Color32(255,255,255,255);
				m_CriticalLabel.color = new Color32(255,255,255,255);
			}
		}
		else if(!bLeft)
		{
			// Heals are green on either side. Damage with bLeft false uses an orange-to-yellow
			// gradient, and with bLeft true plain white.
			if(bIsAdd)
			{
				m_Label[index].applyGradient = false;
				m_Label[index].color = new Color32(30,195,52,255);
			}
			else
			{
				m_Label[index].applyGradient = true;
				m_Label[index].gradientTop = new Color32(212,89,34,255);
				m_Label[index].gradientBottom = new Color32(255,237,0,255);
			}	
		}
		else
		{
			if(bIsAdd)
			{
				m_Label[index].applyGradient = false;
				m_Label[index].color = new Color32(30,195,52,255);
			}
			else
			{
				m_Label[index].applyGradient = false;
				m_Label[index].color = new Color32(255,255,255,255);
			}
		}
			
	}
	public float m_LifeTime;
	protected override void Update ()
	{
		base.Update();
		// The check runs before the time is added, so the number shows for at least one frame even
		// when m_LifeTime is 0.
		if (m_fEffTime >= m_LifeTime)
			this.DestroySelf();
		
		m_fEffTime += Time.deltaTime;
	}
}
