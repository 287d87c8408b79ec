namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents any type of NativeAd.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native ad format that allows publishers to offer rich media ads using
        /// their own native layout.
        /// </summary>
        CustomTemplate
    }
}
