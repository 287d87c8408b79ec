/*
 * Four outcomes for recording a purchase; default(PurchaseResolutionType) is Failure.
 */
namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
