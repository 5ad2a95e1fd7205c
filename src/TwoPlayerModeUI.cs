/*
 * Runs the local two-player screen. Each side has a score label and an input background that is
 * faded to 0.6 alpha while idle and cleared during play. UpdateScore and GameOver events are
 * routed by ScoreInfo.team: 0 for the mine side, anything else for the opponent side. The round is
 * decided once GameOver has arrived for both sides. The start button then reappears, and StartGame
 * clears both results for the next round. Unlike the online screen, it keeps no win or loss
 * counts.
 */
using UnityEngine;
using UnityEngine.UI;
using Observer;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class TwoPlayerModeUI : MonoBehaviour
{
    [SerializeField]
    protected GameObject m_StartButton;
    [SerializeField]
    protected Text m_MineTextScore;
    [SerializeField]
    protected Text m_OpponentTextScore;
    [SerializeField]
    protected Text m_MineTextResult;
    [SerializeField]
    protected Text m_OpponentTextResult;
    [SerializeField]
    protected Image m_OpponentIconResult;
    [SerializeField]
    protected Image m_MineIconResult;
    [SerializeField]
    Sprite m_IconWin;
    [SerializeField]
    Sprite m_IconLose;
    [SerializeField]
    RectTransform m_MineResult;
    [SerializeField]
    RectTransform m_OpponentResult;
    [SerializeField]
    GameObject m_EffectWin;
    [SerializeField]
    Image m_BgMineInput;
    [SerializeField]
    Image m_BgOppInput;

    /// <summary>
    /// Set by GameOver for each side and cleared by Start and StartGame; both non-null means the
    /// round is decided.
    /// </summary>
    protected ScoreInfo mine = null;
    protected ScoreInfo opponent = null;

    /// <summary>
    /// The start button is shown and the listeners are registered before StartGame can post the
    /// start event.
    /// </summary>
    void Start()
    {
        SoundManager.Instance.SfxMusicStop();
        Admob.Instance.HideBanner();
        m_BgMineInput.DOFade(0.6f, 0.2f);
        m_BgOppInput.DOFade(0.6f, 0.2f);
        mine = opponent = null;
        m_MineTextScore.text = "0";
        m_OpponentTextScore.text = "0";
        m_StartButton.SetActive(true);
        m_MineResult.gameObject.SetActive(false);
        m_OpponentResult.gameObject.SetActive(false);
        this.RegisterListener(EventID.GameOver, GameOver);
        this.RegisterListener(EventID.UpdateScore, UpdateScore);
        m_EffectWin.SetActive(false);
    }

    public void BackButton()
    {
        UICommon.Instance.Loading.Show(()=>
        {
            SceneManager.LoadScene("Menu");
            UICommon.Instance.Loading.Hide(null);
        });
        
    }

    public void StartGame()
    {
        SoundManager.Instance.PlayMusic(SoundType.BgInGameLocal);
        // DOKill stops any fade still running, so the zero-duration fades leave both backgrounds
        // clear instead of being overridden.
        m_BgMineInput.DOKill();
        m_BgOppInput.DOKill();
        m_BgMineInput.DOFade(0f, 0f);
        m_BgOppInput.DOFade(0f, 0f);
        m_MineTextScore.text = "0";
        m_OpponentTextScore.text = "0";
        mine = opponent = null;
        m_StartButton.SetActive(false);
        m_MineResult.gameObject.SetActive(false);
        m_OpponentResult.gameObject.SetActive(false);
        m_EffectWin.SetActive(false);
        this.PostEvent(EventID.StartGame);
    }

    /// <summary>
    /// Waits 0.5 seconds, then records the finishing side and dims its background back to 0.6
    /// alpha, while the other side may still be playing.
    /// </summary>
    void GameOver(object obj)
    {
        DOVirtual.DelayedCall(0.5f, ()=>
        {
            ScoreInfo scoreInfo = (ScoreInfo)obj;
            if(scoreInfo.team == 0)
            {
                mine = scoreInfo;
                m_BgMineInput.DOFade(0.6f, 0.2f);
            }
            else
            {
                opponent = scoreInfo;
                m_BgOppInput.DOFade(0.6f, 0.2f);
            }

            // Runs on the second side's arrival. Draw labels and win icons go on both sides first,
            // so equal scores leave DRAW with no effect shown.
            if(mine != null && opponent != null)
            {
                SoundManager.Instance.SfxMusicStop();
                SoundManager.Instance.PlayOneShot(SoundType.EndGame);
                Admob.Instance.ShowAds();
                m_StartButton.SetActive(true);
                m_MineResult.gameObject.SetActive(true);
                m_OpponentResult.gameObject.SetActive(true);
                m_MineTextResult.text = "DRAW";
                m_OpponentTextResult.text = "DRAW";
                m_MineIconResult.sprite = m_IconWin;
                m_OpponentIconResult.sprite = m_IconWin;
                
                // E.g. 12 against 9: WIN for the mine side and the effect placed over its result
                // panel.
                if(mine.score > opponent.score)
                {
                    m_MineTextResult.text = "WIN";
                    m_OpponentTextResult.text = "LOSE";
                    m_MineIconResult.sprite = m_IconWin;
                    m_OpponentIconResult.sprite = m_IconLose;
                    m_EffectWin.transform.position = m_MineResult.position;
                    m_EffectWin.SetActive(true);
                    // The effect takes layer 8 here and layer 9 in the opponent branch, so its
                    // layer follows the winning side.
                    m_EffectWin.layer = 8;
                }
                else if(mine.score < opponent.score)
                {
                    m_MineIconResult.sprite = m_IconLose;
                    m_OpponentIconResult.sprite = m_IconWin;
                    m_MineTextResult.text = "LOSE";
                    m_OpponentTextResult.text = "WIN";
                    m_EffectWin.transform.position = m_OpponentResult.position;
                    m_EffectWin.SetActive(true);
                    m_EffectWin.layer = 9;
                }
            }
        });
    }

    /// <summary>
    /// Team 0 updates the mine label and any other team the opponent's; each pulses from 1.1 scale
    /// back to its size.
    /// </summary>
    void UpdateScore(object obj)
    {
        ScoreInfo scoreInfo = (ScoreInfo)obj;
        if(scoreInfo.team == 0)
        {
            m_MineTextScore.text = scoreInfo.score.ToString();
            m_MineTextScore.transform.DOScale(1.1f, 0.2f).From();
        }
        else
        {
            m_OpponentTextScore.text = scoreInfo.score.ToString();
            m_OpponentTextScore.transform.DOScale(1.1f, 0.2f).From();
        }
    }
}
