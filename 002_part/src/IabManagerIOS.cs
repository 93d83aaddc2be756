/// <summary>
/// Empty iOS subclass, so Buy and ConfirmPendingPurchase keep the base class's no-op behaviour.
/// </summary>
public class IabManagerIOS : IabManager
{
}
