namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Indicates the reason why an ad failed to load.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs()
        {
        }

        /// <summary>
        /// Holds the text describing why the ad failed to load.
        /// </summary>
        public string Message { get; set; }
    }
}
