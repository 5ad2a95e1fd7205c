namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// Event data for a failed ad load. It carries only the failure message text.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        // Retrieves the error message.
        public string Message { get; set; }
    }

}
