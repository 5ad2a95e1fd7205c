/*
 * Drives the single-player screen: a start overlay, a score label fed by UpdateScore events, and
 * an end panel after GameOver. The end panel offers a restart, or a revive that is earned by
 * watching a video ad. Start hooks the video ad callbacks and the event listeners. StartGame and
 * ShowAdCompleted both hide the overlay and post StartGame or ReviveGame for the gameplay side.
 * The local high score is kept in Config and raised only at game over.
 */
using UnityEngine;
using UnityEngine.UI;
using Observer;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class SingleModeUI : MonoBehaviour
{
    [SerializeField]
    Text m_TextCoin;
    [SerializeField]
    Text m_TextScore;
    [SerializeField]
    GameObject m_Buttons;
    [SerializeField]
    GameObject m_StartButton;
    [SerializeField]
    GameObject m_ReviveButton;
    [SerializeField]
    GameObject m_TapToStartButton;
    [SerializeField]
    GameObject m_NewRecordScore;
    [SerializeField]
    Text m_HighScore;
    [SerializeField]
    Image m_BgInput;
    /// <summary>
    /// Last ScoreInfo received, from either UpdateScore or GameOver.
    /// </summary>
    protected ScoreInfo m_ScoreInfo;


    public void BackButton()
    {
        UICommon.Instance.Loading.Show(()=>
        {
            SceneManager.LoadScene("Menu");
            UICommon.Instance.Loading.Hide(null);
        });
        
    }

    /// <summary>
    /// Runs when the video ad finishes. It resumes the music, fades the input background out, posts
    /// ReviveGame and hides every end-of-game control. Unlike StartGame, it leaves the score label
    /// as it is.
    /// </summary>
    void ShowAdCompleted()
    {
        SoundManager.Instance.PlayMusic(SoundType.BgInGameLocal);
        m_BgInput.DOKill();
        m_BgInput.DOFade(0f, 0.5f);
        this.PostEvent(EventID.ReviveGame);
        m_TapToStartButton.SetActive(false);
        m_Buttons.SetActive(false);
        m_ReviveButton.SetActive(false);
        m_StartButton.SetActive(false);
        m_NewRecordScore.gameObject.SetActive(false);
        m_HighScore.gameObject.SetActive(false);
    }

    void ShowAdFailed()
    {
        UICommon.Instance.Notify.ShowText("Failed. Please try again!", 2f);
    }

    void ShowAdSkipped()
    {
        UICommon.Instance.Notify.ShowText("You skipped ads.", 2f);
    }

    void Start()
    {
        // Plain assignment replaces any handlers set earlier, so the ad reports to this instance.
        VideoAds.Instance.onSkipped = ShowAdSkipped;
        VideoAds.Instance.onFinished = ShowAdCompleted;
        VideoAds.Instance.onFailed = ShowAdFailed;
        SoundManager.Instance.SfxMusicStop();
        m_BgInput.DOFade(0.5f, 0.2f);
        m_HighScore.gameObject.SetActive(false);
        m_Buttons.SetActive(true);
        m_StartButton.SetActive(true);
        m_ReviveButton.SetActive(false);
        m_TapToStartButton.SetActive(false);
        m_NewRecordScore.gameObject.SetActive(false);
        this.RegisterListener(EventID.GameOver, GameOver);
        this.RegisterListener(EventID.UpdateScore, UpdateScore);
    }

    public void StartGame()
    {
        SoundManager.Instance.PlayMusic(SoundType.BgInGameLocal);
        m_BgInput.DOKill();
        m_BgInput.DOFade(0f, 0.5f);
        m_HighScore.gameObject.SetActive(false);
        m_TextScore.text = "0";
        m_TapToStartButton.SetActive(false);
        m_Buttons.SetActive(false);
        m_ReviveButton.SetActive(false);
        m_StartButton.SetActive(false);
        m_NewRecordScore.gameObject.SetActive(false);
        this.PostEvent(EventID.StartGame);
    }

    /// <summary>
    /// Only starts the ad; the revive itself happens in ShowAdCompleted once the ad reports it
    /// finished.
    /// </summary>
    public void ReviveGame()
    {
        VideoAds.Instance.ShowAd();
    }

    public void TapToRestart()
    {
        Debug.Log("Enter here...");
        StartGame();
    }

    public void UpdateScore(object score)
    {
        m_ScoreInfo = (ScoreInfo)score;
        m_TextScore.text = m_ScoreInfo.score.ToString();
        m_TextScore.transform.DOScale(1.1f, 0.2f).From();
    }

    /// <summary>
    /// Music stops and the end sound and ad play at once; the end panel follows after a 1-second
    /// delay.
    /// </summary>
    public void GameOver(object obj)
    {
        m_ScoreInfo = (ScoreInfo)obj;
        UICommon.Instance.RateUs.CheckIfPromptRateDialogue();
        SoundManager.Instance.SfxMusicStop();
        SoundManager.Instance.PlayOneShot(SoundType.EndGame);
        m_BgInput.DOKill();
        Admob.Instance.ShowAds();
        // The revive button appears only if Advertisement.IsReady reports a video available at
        // that moment.
        DOVirtual.DelayedCall(1f, ()=>{
            m_BgInput.DOFade(0.5f, 1f);
            if(Advertisement.IsReady())
            {
                m_ReviveButton.SetActive(true);
            }
            m_Buttons.SetActive(true);
            m_TapToStartButton.SetActive(true);
            // The high score is raised only by a strictly greater score, the one GameOver carries.
            if(m_ScoreInfo.score > Config.LocalHighScore)
            {
                // E.g. a high score of 20 and a score of 25 sets it to 25 and shows the new-record
                // marker; a score of 20 changes nothing.
                Config.LocalHighScore = m_ScoreInfo.score;
                m_NewRecordScore.SetActive(true);
            }
            m_HighScore.gameObject.SetActive(true);
            m_HighScore.text = "HIGH SCORE: " + Config.LocalHighScore.ToString();
        });
    }

    void OnDestroy()
    {
    
    }
}
