namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the gender of the user to whom an ad request targets.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown comes first, so it is the default value 0.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
