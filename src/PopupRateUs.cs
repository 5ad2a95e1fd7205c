/*
 * Counts played levels in PlayerPrefs under "NUMOFLEVELPLAYED" and shows the rate prompt once the
 * count reaches a threshold. Each button writes a marker to that key, then hides the popup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupRateUs : DotweenPopup
{
    [SerializeField]
    Button m_YesButton;
    [SerializeField]
    Button m_NoButton;
    [SerializeField]
    Button m_LatterButton;
    [SerializeField]
    private int m_NumberOfLevelPlayedToShowRateUs = 3;

    // Start is called before the first frame update
    void Start()
    {
        m_YesButton.onClick.AddListener(OnClickedYes);
        m_NoButton.onClick.AddListener(OnClickedNo);
        m_LatterButton.onClick.AddListener(OnClickedLater);
    }

    void OnClickedYes()
    {
        Application.OpenURL(Config.ANDROID_URL + Application.identifier);
        // -10 is the value that makes CheckIfPromptRateDialogue return at once, so the prompt
        // never shows again.
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", -10);
        PlayerPrefs.Save();
        Hide();
    }
    void OnClickedLater()
    {
        // Restarting the count at -9 means twelve more calls pass before the prompt shows: -8 up
        // to 2 are saved, and the next call reaches 3.
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", -9);
        PlayerPrefs.Save();
        Hide(); 
    }
    void OnClickedNo()
    {
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", -10);
        PlayerPrefs.Save();
        Hide();
    }
    public void CheckIfPromptRateDialogue()
    {
        int numberOfLevelPlayed = PlayerPrefs.GetInt("NUMOFLEVELPLAYED", 0);
        if (numberOfLevelPlayed == -10)
            return;
        numberOfLevelPlayed++;
        if (numberOfLevelPlayed >= m_NumberOfLevelPlayedToShowRateUs)
        {
            // The count is not saved on this branch, so every later call shows the popup again
            // until a button writes a marker.
            Show();
        }
        else
        {
            PlayerPrefs.SetInt("NUMOFLEVELPLAYED", numberOfLevelPlayed);
        }
        PlayerPrefs.Save();
    }
}
