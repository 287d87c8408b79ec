namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A value indicating the explicit position of a banner ad.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// An explicit position indicating the top center of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// An explicit position indicating the bottom center of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// An explicit position indicating the upper left corner of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// An explicit position indicating the upper right corner of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// An explicit position indicating the lower left corner of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// An explicit position indicating the lower right corner of the screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// An explicit position indicating the center of the screen.
        /// </summary>
        Center
    }
}
