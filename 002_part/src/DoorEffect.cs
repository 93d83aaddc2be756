using System;

/// <summary>
/// The door drawn over a scene change. Shown, it closes and calls m_CallBackMid (which swaps the
/// scene and calls Open); Open opens it, calls m_CallBackEnd and removes the door.
/// </summary>
public class DoorEffect : GeneralWnd<DoorEffect>
{
    private const float DOOR_TIME = 0.5f;

    public Action m_CallBackMid;
    public Action m_CallBackEnd;

    protected override void Ini()
    {
        base.Ini();
        Countdown.Set(gameObject, DOOR_TIME, () =>
        {
            if (m_CallBackMid != null)
                m_CallBackMid();
        });
    }

    public void Open()
    {
        Countdown.Set(gameObject, DOOR_TIME, () =>
        {
            if (m_CallBackEnd != null)
                m_CallBackEnd();
            DestroySelf();
        });
    }
}
