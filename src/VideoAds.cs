/*
 * Wraps Unity Ads video: it initializes with the Android id, shows an ad when one is ready, and
 * reports the outcome through whichever of onFinished, onSkipped or onFailed are set.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

[DisallowMultipleComponent]
public class VideoAds : Singleton<VideoAds>
{
    [SerializeField]
    AdsId m_AdsId;

    public Action onFinished;
    public Action onSkipped;
    public Action onFailed;

    ShowOptions m_Options = new ShowOptions();

    public bool testMode = false;
    // Use this for initialization
    void Start()
    {
        Init(testMode);
    }

    public void Init(bool testmode)
    {
        string id = m_AdsId.androidId;

        Advertisement.Initialize(id, testmode);
    }

    public StateAd ShowAd()
    {
        if (!Advertisement.isInitialized)
        {
            // Initializes here if the SDK has not finished or started initializing by the time an
            // ad is requested.
            Init(testMode);
        }
        m_Options.resultCallback = ResultCallback;
        bool ready = Advertisement.IsReady();
        if (ready)
        {
            //Because video is showing when cal ready so check to be sure
            if (!Advertisement.isShowing)
            {
                Advertisement.Show(string.Empty, m_Options);
            }
            // SHOWING is returned even when an ad was already on screen and no new Show call was
            // made.
            return StateAd.SHOWING;
        }

        return StateAd.NOT_VAILABLE;
    }


    void ResultCallback(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                if (onFailed != null)
                    onFailed();
                break;
            case ShowResult.Skipped:
                if (onSkipped != null)
                    onSkipped();
                break;
            case ShowResult.Finished:
                if (onFinished != null)
                    onFinished();
                break;
            default:
                break;
        }
        // The callback detaches itself after each result; ShowAd sets it again before every show
        // attempt.
        m_Options.resultCallback -= ResultCallback;
    }
}
