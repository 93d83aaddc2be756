using System;
using UnityEngine;

/// <summary>
/// A timer on a host object. Each frame it counts down and calls onTick; when the time is up it
/// removes itself and calls onEnd once. The host's destruction ends it silently.
/// </summary>
public class Countdown : MonoBehaviour
{
    /// <summary>
    /// Remaining time in ticks (10,000,000 a second), never below 0.
    /// </summary>
    public long m_lRTime;

    private Action m_OnEnd;
    private Action<Countdown> m_OnTick;

    public static void Set(GameObject host, float fSeconds, Action onEnd, Action<Countdown> onTick = null)
    {
        Set(host, (long)(fSeconds * TimeSpan.TicksPerSecond), onEnd, onTick);
    }

    /// <summary>
    /// A whole number of seconds, as a float is (a plain int would otherwise bind to ticks).
    /// </summary>
    public static void Set(GameObject host, int nSeconds, Action onEnd, Action<Countdown> onTick = null)
    {
        Set(host, (float)nSeconds, onEnd, onTick);
    }

    public static void Set(GameObject host, long lTicks, Action onEnd, Action<Countdown> onTick = null)
    {
        Countdown countdown = host.AddComponent<Countdown>();
        countdown.m_lRTime = Math.Max(0, lTicks);
        countdown.m_OnEnd = onEnd;
        countdown.m_OnTick = onTick;
    }

    void Update()
    {
        m_lRTime = Math.Max(0, m_lRTime - (long)(Time.deltaTime * TimeSpan.TicksPerSecond));
        if (m_OnTick != null)
            m_OnTick(this);

        if (m_lRTime > 0)
            return;

        Destroy(this);
        if (m_OnEnd != null)
            m_OnEnd();
    }
}
