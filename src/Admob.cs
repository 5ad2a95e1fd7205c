/*
 * Manages one banner and one interstitial from the Google Mobile Ads plugin. Start copies the ad
 * unit ids into m_AdsId, then creates and loads both ads. The interstitial's load, failure and
 * close events keep m_IsAdLoadFailed current and load a fresh interstitial after each close.
 * ShowAds shows the interstitial only every m_NumberToShow calls, while ForceShowAd shows it
 * whenever one is loaded. A stored remove-ad flag turns off all showing.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class Admob : Singleton<Admob> {
    [SerializeField]
    AdsFlatform m_Id;
    protected AdsPack m_AdsId;
    protected int m_Count = 0;
    protected BannerView m_BannerView;
    protected InterstitialAd m_AdsView;

    protected const string KEY_REMOVE_AD = "RemoveAd";

    protected bool m_IsAdLoadFailed = false;
    [SerializeField]
    protected AdPosition m_AdPosition = AdPosition.Bottom;
    [SerializeField]
    protected AdType m_AdType = AdType.SmartBanner;
    [SerializeField]
    protected int m_NumberToShow = 10;
    protected bool m_RemoveAd = false;

    // Use this for initialization
    void Start () {
        // Starting at the limit makes the first ShowAds call eligible at once: with m_NumberToShow
        // 10, the count becomes 11, which passes the check.
        m_Count = m_NumberToShow;
        Init();
    }

    protected void AndroidInit()
    {
        m_AdsId.bannerId = m_Id.android.bannerId;
        m_AdsId.interstitialId = m_Id.android.interstitialId;
    }

    protected void IosInit()
    {
        m_AdsId.bannerId = m_Id.ios.bannerId;
        m_AdsId.interstitialId = m_Id.ios.interstitialId;
    }

    public void Init()
    {
        #region For unity 5.3 
        // The ids must be in m_AdsId before the two loads below, because both read them.
        AndroidInit();
        #endregion

        LoadBanner();
        LoadAds();
    }

    #region API
    public bool IsRemoveAd()
    {
        // The flag is kept in PlayerPrefs, so removal holds across sessions; a missing key counts
        // as not removed.
        return PlayerPrefs.GetInt(KEY_REMOVE_AD, 0) > 0;
    }

    public void ActiveRemoveAd()
    {
        PlayerPrefs.SetInt(KEY_REMOVE_AD, 1);
        // Only the banner is hidden here; the interstitial methods check IsRemoveAd on every call
        // instead.
        HideBanner();
    }

    public void ShowBanner()
    {
        if (IsRemoveAd())
        {//Is paid ad removed
            return;
        }
        if (m_BannerView != null)
        {
            m_BannerView.Show();
        }
    }

    public void HideBanner()
    {
        if(m_BannerView != null)
        {
            m_BannerView.Hide();
        }
    }

    public void ForceShowAd()
    {
        if (IsRemoveAd())
        {
            return;
        }

        // When no ad is ready and the last load did not fail, a load is still pending, so nothing
        // is done.
        if (m_AdsView.IsLoaded())
        {    //Show ads video
            m_AdsView.Show();
        }
        else if (m_IsAdLoadFailed)
        {
            LoadAds();
        }
    }

    //it will called when user do action (ovoid show ads when play game at first scene)
    public void ShowAds()
    {
        if (IsRemoveAd())
        {
            return;
        }
        m_Count++;
        // The count is reset only when an ad is actually shown. If none is ready, it stays at or
        // above the limit and the next call tries again. After a show with a limit of 10, the
        // tenth further call shows the next ad.
        if (m_Count >= m_NumberToShow)
        {
            if (m_AdsView.IsLoaded())
            {
                m_Count = 0;
                //Show ads video
                m_AdsView.Show();
            }
            else if (m_IsAdLoadFailed)
            {
                LoadAds();
            }
        }
    }
    #endregion

    #region IMPLEMENT
    AdSize GetAdSize()
    {
        // Any value not listed falls back to SmartBanner.
        switch (m_AdType)
        {
            case AdType.Banner:
                return AdSize.Banner;
            case AdType.IABBanner:
                return AdSize.IABBanner;
            case AdType.Leaderboard:
                return AdSize.Leaderboard;
            case AdType.MediumRectangle:
                return AdSize.MediumRectangle;
            case AdType.SmartBanner:
                return AdSize.SmartBanner;
        }
        return AdSize.SmartBanner;
    }

    void LoadBanner()
    {
        m_BannerView = new BannerView(m_AdsId.bannerId, GetAdSize(), m_AdPosition);
        m_BannerView.LoadAd(RequestAd());
    }

    void HandleBannerLoaded(object sender, EventArgs args)
    {
        Debug.Log("Long Banner Loaded");
    }

    void LoadAds()
    {
        // The previous interstitial loses its handlers and is destroyed before a new one takes its
        // place.
        RemoveAdEvent();
        if (m_AdsView != null)
            m_AdsView.Destroy();
        m_AdsView = new InterstitialAd(m_AdsId.interstitialId);
        // Handlers are attached before the request so the load or failure result reaches them.
        AddEvents();
        
        //Request ads
        m_AdsView.LoadAd(RequestAd());
    }

    void AddEvents()
    {
        if (m_AdsView != null)
        {
            m_AdsView.OnAdLoaded += HandleInterstitialLoaded;
            m_AdsView.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            m_AdsView.OnAdClosed += HandleInterstitialClosed;
        }
    }

    void RemoveAdEvent()
    {
        if (m_AdsView != null)
        {
            m_AdsView.OnAdLoaded -= HandleInterstitialLoaded;
            m_AdsView.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
            m_AdsView.OnAdClosed -= HandleInterstitialClosed;
        }
    }

    void RemoveEvents()
    {
        RemoveAdEvent();
    }

    //--------------EVENT HANDLERS--------------
    void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        // ShowAds and ForceShowAd reload only while this flag is set, so each success turns that
        // retry path off.
        m_IsAdLoadFailed = false;
        Debug.Log("HandleInterstitialLoaded event received.");
    }

    void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Failures are not retried here; the next ShowAds or ForceShowAd call that finds no ad
        // ready starts a new load.
        m_IsAdLoadFailed = true;
        Debug.Log("HandleInterstitialFailedToLoad event received "
                            + "with message: " + args.Message);
    }

    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Each close replaces the shown interstitial with a new, freshly requested one, so an ad
        // can be ready for the next show.
        LoadAds();
        Debug.Log("HandleInterstitialClosed event received");
    }

    AdRequest RequestAd()
    {
        // This is a default request with no targeting options.
        return new AdRequest.Builder().Build();
    }
    #endregion
    public void OnDestroy()
    {
        // Handlers come off before the interstitial is destroyed, the same order LoadAds uses.
        RemoveEvents();
        if(m_BannerView != null)
        {
            m_BannerView.Destroy();
        }
        if(m_AdsView != null)
        {
            m_AdsView.Destroy();
        }
    }
}
