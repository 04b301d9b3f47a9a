// Stand-in for the purchasing and Google Mobile Ads packages: the scripts name these namespaces in
// using lines only, so each holds one empty placeholder type.
namespace UnityEngine.Purchasing
{
    /// <summary>Placeholder so the namespace exists; purchasing is not used.</summary>
    public sealed class PurchasingPlaceholder
    {
    }
}

namespace GoogleMobileAds.Api
{
    /// <summary>Placeholder so the namespace exists; ads go through the Android host.</summary>
    public sealed class MobileAdsPlaceholder
    {
    }
}

namespace GoogleMobileAds.Placement
{
    /// <summary>Placeholder so the namespace exists; ads go through the Android host.</summary>
    public sealed class AdPlacementPlaceholder
    {
    }
}
