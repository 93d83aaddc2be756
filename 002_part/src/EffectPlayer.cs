/*
 * Pops damage and healing numbers over battle units as DamageObj instances. Both coroutines do all
 * their work on their first step and then end, so starting one shows its number at once.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Damage and healing numbers popped over a unit in battle; each number removes itself after
/// NUMBER_TIME seconds.
/// </summary>
public static class EffectPlayer
{
    private const float NUMBER_TIME = 1.0f;

    public static IEnumerator DamageEff(int nValue, Transform parent, Vector3 vPos, bool bCritical, bool bLeft)
    {
        ShowNumber(nValue, parent, vPos, bCritical, bLeft, false);
        yield break;
    }

    public static IEnumerator AddHp(int nValue, Transform parent, Vector3 vPos, bool bLeft)
    {
        // Healing is never shown as critical, and bIsAdd true marks it as added hp.
        ShowNumber(nValue, parent, vPos, false, bLeft, true);
        yield break;
    }

    private static void ShowNumber(int nValue, Transform parent, Vector3 vPos, bool bCritical, bool bLeft, bool bIsAdd)
    {
        DamageObj obj = GeneralObj.CreateObj<DamageObj>(parent, ObjectReferences.g_DamageObj);
        obj.transform.position = vPos;
        obj.m_LifeTime = NUMBER_TIME;
        obj.SetData(nValue, bLeft, bCritical, bIsAdd);
        obj.ObjShow(true);
    }
}
