namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An enum containing the possible values for specifying an ad request's
    /// targeted gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// An enum value representing an unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// An enum value representing the male gender.
        /// </summary>
        Male,

        /// <summary>
        /// An enum value representing the female gender.
        /// </summary>
        Female
    }
}
