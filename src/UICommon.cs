/*
 * Holds the scene's shared popups and exposes them read-only through the singleton Instance. On
 * Start it sets the application's target frame rate.
 */
using UnityEngine;

public class UICommon : Singleton<UICommon>
{
    [SerializeField]
    PopupLoading m_Loading;
    public PopupLoading Loading { get => m_Loading; }
    [SerializeField]
    PopupNotification m_Notify;
    public PopupNotification Notify { get => m_Notify; }
    [SerializeField]
    PopupPromotion m_Promotion;
    public PopupPromotion Promotion { get => m_Promotion; }
    [SerializeField]
    PopupCount m_Counter;
    public PopupCount Counter { get => m_Counter; }
    [SerializeField]
    PopupRateUs m_RateUs;
    public PopupRateUs RateUs { get => m_RateUs; }

    void Start()
    {
        // Requests 60 frames per second for the whole application, not just this scene.
        Application.targetFrameRate = 60;
    }

}
