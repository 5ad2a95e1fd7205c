// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): a banner and an interstitial
// that load at once when they have an ad unit id, and print a line when shown or hidden.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Imitates the ad plug-in without a network: every AdRequest is ignored, the banner has no
    /// events, and an empty ad unit id is the only way a load fails.
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class AdRequest
    {
        AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        string m_AdUnitId;
        AdSize m_AdSize;
        AdPosition m_Position;
        bool m_Loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_AdUnitId = adUnitId;
            m_AdSize = adSize;
            m_Position = position;
        }

        /// <summary>
        /// The real banner loads in the background and appears once loaded; this one only notes
        /// whether an id was given.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            m_Loaded = !string.IsNullOrEmpty(m_AdUnitId);
        }

        public void Show()
        {
            Debug.Log("[Ads] Banner shown");
        }

        public void Hide()
        {
            Debug.Log("[Ads] Banner hidden");
        }

        public void Destroy()
        {
            m_Loaded = false;
        }
    }

    public class InterstitialAd
    {
        string m_AdUnitId;
        bool m_Loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            m_AdUnitId = adUnitId;
        }

        /// <summary>
        /// Loads at once: raises OnAdLoaded when there is an ad unit id, else OnAdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (string.IsNullOrEmpty(m_AdUnitId))
            {
                m_Loaded = false;
                if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
                return;
            }
            m_Loaded = true;
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        /// <summary>
        /// Shows a loaded ad, which the user closes at once.
        /// </summary>
        public void Show()
        {
            if (!m_Loaded)
                return;
            Debug.Log("[Ads] Interstitial shown");
            m_Loaded = false;
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            m_Loaded = false;
        }
    }
}
