/*
 * Shows one purchasable coin pack. SetData fills the amount and price labels, loads a frame and an
 * icon, and attaches a particle effect chosen by the entry's position to the icon. LateUpdate
 * then, each frame, passes the panel's clip rectangle to every particle material, so the particles
 * can be clipped to the same region as the panel.
 */
using UnityEngine;

public class BuyCoinObj : GeneralObj
{
    public UILabel      m_Value;
    public UILabel      m_pPriceType;
    public UILabel      m_Price;
    public UISprite     m_Icon;
    public UISprite     m_Frame;
    public GameObject   m_Button;

    protected ParticleSystem m_Particle;

    public void SetData( string pValue , float fPrice , int nIndex, int nParticleIndex )
    {
        // nParticleIndex below 2 (negatives included) gives 20053, 2 or 3 gives 20052, exactly 4
        // gives 20051, and anything above 4 keeps the default 20049.
        string pEffect = "20049";
        if (nParticleIndex < 2)
            pEffect = "20053";
        else if (nParticleIndex < 4)
            pEffect = "20052";
        else if (nParticleIndex == 4)
            pEffect = "20051";
        m_Particle = ParticlePlayer.PlayEffect(pEffect, m_Icon.transform, new Vector3(0, 0, -1), true);

        m_Value.text = pValue;
        m_Price.text = fPrice.ToString();
        m_Frame.LoadIcon("ResDATA/ICON/" , "icon" , "4" , true );

        // The icon number is capped at 11, so nIndex 14 loads coinIcon11. No lower bound is
        // applied.
        if (nIndex > 11)
        {
            m_Icon.LoadIcon("ResDATA/ICON/", "icon", "coinIcon" + 11, true);
        }
        else
        {
            m_Icon.LoadIcon("ResDATA/ICON/", "icon", "coinIcon" + nIndex, true);
        }
    }


    protected  void LateUpdate()
    {
        if (m_Particle != null)
        {
            // finalClipRegion is relative to the panel, so the panel's world x and y are added to
            // put the centre in world space. The z and w size values stay unchanged.
            Vector4 vRegion = m_Icon.panel.finalClipRegion;
            vRegion.x += m_Icon.panel.transform.position.x;
            vRegion.y += m_Icon.panel.transform.position.y;
                
            foreach (ParticleRenderer mr in m_Particle.GetComponentsInChildren<ParticleRenderer>())
            {
                // A material without _ClipRange0 gets its shader swapped first, so the SetVector
                // below has a property to write to.
                if (!mr.material.HasProperty("_ClipRange0"))
                    mr.material.shader = Shader.Find("Unlit/Transparent Additive 1");
                mr.material.SetVector("_ClipRange0", vRegion);
            }  
        }
    }

};
