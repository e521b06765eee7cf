namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumeration of native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
		/// Represents a native Custom Template ad.
		/// </summary>
		CustomTemplate,
    };
}
