// Stand-in for the ad plug-in (GoogleMobileAds.Api): a banner that keeps whether it is shown.
// No ad is ever loaded from anywhere.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            readonly List<string> m_TestDevices = new List<string>();
            public Builder AddTestDevice(string deviceId) { m_TestDevices.Add(deviceId); return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        public bool shown { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        /// <summary>
        /// Loads nothing in this stub, unlike the plug-in, whose LoadAd requests an ad.
        /// </summary>
        public void LoadAd(AdRequest request) { }

        public void Show() { shown = true; Console.WriteLine("[ad] banner shown"); }

        public void Hide() { shown = false; Console.WriteLine("[ad] banner hidden"); }

        public void Destroy() { shown = false; }
    }
}
