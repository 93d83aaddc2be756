namespace DEFINE
{
    /// <summary>
    /// Stage ids the client names; BATTLE_TEST is the tutorial's first battle.
    /// </summary>
    public enum STAGE : uint
    {
        BATTLE_TEST = 90001,
    };
}
