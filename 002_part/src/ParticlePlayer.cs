using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameDataReader;

/// <summary>
/// Plays the particle effects kept as prefabs at Resources "Partical/&lt;id&gt;/&lt;id&gt;".
/// PlayEffect leaves the effect to its caller; the coroutine forms remove it after EFFECT_TIME
/// seconds and then call onEnd, which callers rely on to continue. With the Effects setting off
/// (PlayerPrefs "bOpenParticle" not 0; in battle, BattleWnd's own copy) the effect is made hidden,
/// and onEnd still runs.
/// </summary>
public static class ParticlePlayer
{
    private const float EFFECT_TIME = 1.0f;
    private const string CUT_IN_EFF = "20002";

    /// <summary>
    /// vPos is local to parent when bLocalPos, else a world position. A unit's effect is mirrored
    /// when it is not on the left side.
    /// </summary>
    public static ParticleSystem PlayEffect(string pEffID, Transform parent, Vector3 vPos, bool bLocalPos = true, Action onEnd = null, bool bIsLeft = true)
    {
        GameObject effect = UnityEngine.Object.Instantiate(Resources.Load("Partical/" + pEffID + "/" + pEffID, typeof(GameObject))) as GameObject;
        effect.transform.parent = parent;
        if (bLocalPos)
            effect.transform.localPosition = vPos;
        else
            effect.transform.position = vPos;
        effect.transform.localScale = new Vector3(bIsLeft ? 1 : -1, 1, 1);
        ParticleRenderer.AddParticleRenderMain(effect);
        bool bOpen = GeneralWnd<BattleWnd>.g_Self != null ? GeneralWnd<BattleWnd>.g_Self.Get_bOpenParticle() : PlayerPrefs.GetInt("bOpenParticle", 0) == 0;
        effect.SetActive(bOpen);

        ParticleSystem particle = effect.GetComponent<ParticleSystem>();
        particle.Play();
        if (onEnd != null)
            Countdown.Set(bOpen ? effect : parent.gameObject, EFFECT_TIME, onEnd);
        return particle;
    }

    public static IEnumerator PlayEff(string pEffID, Transform parent, Vector3 vPos, bool bLocalPos = true, Action onEnd = null, bool bIsLeft = true, float fDelay = 0f)
    {
        if (fDelay > 0)
            yield return new WaitForSeconds(fDelay);

        ParticleSystem particle = PlayEffect(pEffID, parent, vPos, bLocalPos, null, bIsLeft);
        yield return new WaitForSeconds(EFFECT_TIME);

        if (particle != null)
            UnityEngine.Object.Destroy(particle.gameObject);
        if (onEnd != null)
            onEnd();
    }

    /// <summary>
    /// A skill's pictures: each starts after its delay at vTo, or flies from vFrom to vTo over its
    /// fly time; a "-1" picture is a shock and shows nothing. Sounds play after their own delay.
    /// </summary>
    public static void PlayEff(MonoBehaviour host, Transform parent, List<SkillPicData> pics, bool bIsLeft, Vector3 vFrom, Vector3 vTo)
    {
        foreach (SkillPicData pic in pics)
        {
            if (!pic.bShock)
                host.StartCoroutine(PlayPic(pic, parent, bIsLeft, vFrom, vTo));

            string pSound = pic.m_pSound;
            if (!string.IsNullOrEmpty(pSound))
                Countdown.Set(host.gameObject, pic.m_fSoundDelay, () => GeneralWnd<AudioManager>.g_Self.PlaySound(pSound));
        }
    }

    public static IEnumerator PlayCutInEff(Transform parent)
    {
        return PlayEff(CUT_IN_EFF, parent, Vector3.zero);
    }

    private static IEnumerator PlayPic(SkillPicData pic, Transform parent, bool bIsLeft, Vector3 vFrom, Vector3 vTo)
    {
        yield return new WaitForSeconds(pic.m_fPicDelay);

        bool bFly = pic.m_fFlyTime > 0;
        ParticleSystem particle = PlayEffect(pic.m_pPicId, parent, bFly ? vFrom : vTo, true, null, bIsLeft);
        if (bFly)
            particle.gameObject.AddComponent<TweenPosition>().SetByTime(vFrom, vTo, pic.m_fFlyTime, null);
        yield return new WaitForSeconds(pic.m_fFlyTime + EFFECT_TIME);

        if (particle != null)
            UnityEngine.Object.Destroy(particle.gameObject);
    }
}
