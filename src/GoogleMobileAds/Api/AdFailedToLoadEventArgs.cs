using System;
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event data for an ad that failed to load, with a text message.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
