namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents possible positions of an ad on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Values follow declaration order, Top = 0 through Center = 6.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    };
}
