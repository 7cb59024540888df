namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the positions at which ads can be placed on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top of screen.
        /// </summary>
        Top,

        /// <summary>
        /// Bottom of screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Top left corner of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Top right corner of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Bottom left corner of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Bottom right corner of the screen.
        /// </summary>
        BottomRight
    }
}
