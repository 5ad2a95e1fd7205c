/*
 * Runs the online match screen. It fills both player panels, polls connectivity every three
 * seconds, and mirrors score events onto the two score labels. It decides the match once a
 * GameOver event has arrived for each team. Start registers the GameOver and UpdateScore listeners
 * before StartGame posts EventID.StartGame. The mine and opponent fields are filled only by the
 * delayed GameOver handler, and the result appears only when both are non-null. m_IsGameOver is
 * shared by the result code, the disconnect poll, the pause handler and the two leave buttons,
 * which record a loss only while it is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Observer;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class OnlineModeUI : MonoBehaviour
{
    [Header("Mine Info")]
    [SerializeField]
    protected Text m_MineTextScore;
    [SerializeField]
    protected Text m_MineTextResult;
    [SerializeField]
    GameObject m_MineResult;
    [SerializeField]
    Image m_MineAvatar;
    [SerializeField]
    Text m_MineUserName;
    [SerializeField]
    Text m_MineRank;
    [SerializeField]
    protected Image m_MineIconResult;
    [SerializeField]
    protected Image m_BgMine;
    /// <summary>
    /// Shown only when this match's score beats the best score cached in Leaderboard.Instance.Mine
    /// before that cache is raised.
    /// </summary>
    [SerializeField]
    protected GameObject m_NewRecordText;


    [Header("Opponent Info")]
    [SerializeField]
    protected Text m_OppTextScore;
    [SerializeField]
    protected Text m_OppTextResult;
    [SerializeField]
    protected Image m_OppIconResult;
    [SerializeField]
    GameObject m_OppResult;
    [SerializeField]
    Image m_OppAvatar;
    [SerializeField]
    Text m_OppUserName;
    [SerializeField]
    Text m_OppRank;
    [SerializeField]
    protected Image m_BgOpp;
    /// <summary>
    /// Revealed between 3 and 15 seconds after the opponent's GameOver arrives, together with the
    /// notification bar.
    /// </summary>
    [SerializeField]
    protected GameObject m_TextHasLeft;

    [Header("Other")]

    [SerializeField]
    GameObject m_EffectWin;
    [SerializeField]
    Sprite m_IconWin;
    [SerializeField]
    Sprite m_IconLose;
    [SerializeField]
    GameObject m_Connecting;
    [SerializeField]
    GameObject m_RematchButton;
    /// <summary>
    /// Supplies both the local avatar (DataSelected) and an avatar at a random index for the
    /// opponent.
    /// </summary>
    [SerializeField]
    DataHandler m_AvatarData;
    /// <summary>
    /// Hidden at start; after the opponent's GameOver it slides to y = -35, holds for 5 seconds,
    /// slides to y = 50 and is hidden again.
    /// </summary>
    [SerializeField]
    RectTransform m_BarNotify;
    /// <summary>
    /// Final score of each team, set only by GameOver and cleared by Start and StartGame; both
    /// non-null means the match is decided.
    /// </summary>
    protected ScoreInfo mine = null;
    protected ScoreInfo opponent = null;

    /// <summary>
    /// Set when the result is shown or when a disconnect or long pause records a loss; while false,
    /// leaving through either button counts as a loss.
    /// </summary>
    protected bool m_IsGameOver = false;
    /// <summary>
    /// Result of the latest poll, also broadcast as EventID.HasInternet.
    /// </summary>
    protected bool m_HasInternet = true;

    /// <summary>
    /// Seconds of consecutive failed polls, counted in 3-second steps and reset to 0 by any
    /// successful poll.
    /// </summary>
    protected float m_TimeOut;
    /// <summary>
    /// Time of the most recent pause; stays DateTime.MinValue until the first pause, which is what
    /// the resume branch checks.
    /// </summary>
    protected DateTime m_DateTime;

    /// <summary>
    /// Music and hiding the banner happen at once; the rest waits for the end of the first frame.
    /// </summary>
    IEnumerator Start()
    {
        SoundManager.Instance.PlayMusic(SoundType.BgOnlineGame);
        Admob.Instance.HideBanner();
        yield return new WaitForEndOfFrame();
        m_IsGameOver = false;
        Debug.Log("OnlineModeUI start");
        m_BarNotify.gameObject.SetActive(false);
        // The poll loops for as long as this component runs coroutines, independent of match
        // state.
        StartCoroutine(CheckInternetConnection());
        m_RematchButton.SetActive(false);
        m_Connecting.SetActive(false);
        mine = opponent = null;
        
        m_MineTextScore.text = "0";
        m_OppTextScore.text = "0";
        m_MineResult.SetActive(false);
        m_OppResult.SetActive(false);
        // Registered before StartGame posts EventID.StartGame, so events from the new match reach
        // this screen.
        this.RegisterListener(EventID.GameOver, GameOver);
        this.RegisterListener(EventID.UpdateScore, UpdateScore);
        
        m_EffectWin.SetActive(false);
        m_NewRecordText.SetActive(false);
        FillUser();
        StartGame();
        yield return 0;
    }

    /// <summary>
    /// The opponent panel uses a leaderboard entry picked at random, plus an independently picked
    /// avatar. Integer Random.Range excludes its upper bound, so with 5 users rand is 0 to 4.
    /// </summary>
    void FillUser()
    {
        m_MineUserName.text = Social.localUser.userName;
        m_MineRank.text = "Best score: " + Leaderboard.Instance.Mine.score;
        m_MineAvatar.sprite = m_AvatarData.DataSelected;

        List<User> users = Leaderboard.Instance.Users;

        int rand = UnityEngine.Random.Range(0, users.Count);
        User user = users[rand];
        m_OppUserName.text = user.user;
        m_OppRank.text = "Best Score: " + user.score.ToString();
        int random = UnityEngine.Random.Range(0, m_AvatarData.Count);
        m_OppAvatar.sprite = m_AvatarData.Data(random);
    }

    /// <summary>
    /// Away time is measured only between the pause and the resume. A pause of 20 seconds or more
    /// counts as a disconnect and a loss, unless the match is already over; a resume with no pause
    /// before it, as at startup, measures nothing.
    /// </summary>
    void OnApplicationPause(bool status)
    {
        if(status)
        {
            m_DateTime = DateTime.Now;
        }
        else if(m_DateTime != DateTime.MinValue)
        {
            DateTime dateTime = DateTime.Now;

            // E.g. paused at 10:00:00 and resumed at 10:00:25 gives 25 seconds, which is at least
            // 20 and costs the match.
            TimeSpan timeSpan = dateTime - m_DateTime;
        
            if(!m_IsGameOver && timeSpan.TotalSeconds >= 20)
            {
                UICommon.Instance.Notify.ShowText("You has disconnected. You lose!", 5f);
                Config.MineLose++;
                // Marks the match over so the poll and the leave buttons add no second loss for
                // it.
                m_IsGameOver = true;
                UICommon.Instance.Loading.Show(()=>
                {
                    SceneManager.LoadScene("Searching");
                    UICommon.Instance.Loading.Hide(null);

                });
            }
        }
    }

    /// <summary>
    /// An ad is forced first. Leaving before the result counts as a loss, and the menu loads inside
    /// the loading overlay's callback, after which the overlay is hidden.
    /// </summary>
    public void BackButton()
    {
        Admob.Instance.ForceShowAd();
        if(!m_IsGameOver)
        {
            UICommon.Instance.Notify.ShowText("You has left the match. You lose!", 5f);
            Config.MineLose++;
        }

        UICommon.Instance.Loading.Show(()=>
        {
            SceneManager.LoadScene("Menu");
            UICommon.Instance.Loading.Hide(null);
        });
    }

    /// <summary>
    /// Same loss rule as BackButton, but it returns to the searching scene for a new opponent.
    /// </summary>
    public void Rematch()
    {
        if(!m_IsGameOver)
        {
            Config.MineLose++;
            UICommon.Instance.Notify.ShowText("You has left the match. So you lose!", 5f);
        }

        UICommon.Instance.Loading.Show(()=>
        {
            SceneManager.LoadScene("Searching");
            UICommon.Instance.Loading.Hide(null);
        });
    }

    /// <summary>
    /// Clears both panels and the mine and opponent fields so the next pair of GameOver events
    /// decides a fresh result. Then it posts EventID.StartGame for the gameplay side.
    /// </summary>
    public void StartGame()
    {
        m_NewRecordText.SetActive(false);
        m_Connecting.SetActive(false);
        m_MineTextScore.text = "0";
        m_OppTextScore.text = "0";
        mine = opponent = null;
        m_MineResult.SetActive(false);
        m_OppResult.SetActive(false);
        m_EffectWin.SetActive(false);
        this.PostEvent(EventID.StartGame);
    }

    protected bool HasInternet()
    {
        return true;
    }

    /// <summary>
    /// Each pass sends a request and waits for it to finish. Any non-null error counts as offline,
    /// and the connecting overlay shows while offline. Passes are 3 seconds apart plus the request
    /// time.
    /// </summary>
    IEnumerator CheckInternetConnection()
    {
        string url = "google.com";

        while(true)
        {
            WWW www = new WWW(url);
            yield return www;

            m_HasInternet = www.error == null;

            m_Connecting.SetActive(!m_HasInternet);

            this.PostEvent(EventID.HasInternet, m_HasInternet);            

            if(!m_HasInternet)
            {
                // Counts poll intervals, not measured time, so a slow failing request still adds
                // only 3.
                m_TimeOut += 3f;
                // After 10 failed polls in a row (10 × 3 = 30) a running match is lost, once: the
                // loss ends it.
                if(!m_IsGameOver && m_TimeOut >= 30f)
                {
                    Config.MineLose++;
                    m_IsGameOver = true;
                    UICommon.Instance.Notify.ShowText("The match was over. You lose!", 5f);
                    UICommon.Instance.Loading.Show(()=>
                    {
                        SceneManager.LoadScene("Searching");
                        UICommon.Instance.Loading.Hide(null);
                    });
                }
            }
            else
            {
                m_TimeOut = 0f;
            }

            yield return new WaitForSeconds(3f);
        }
    }

    /// <summary>
    /// Waits 1 second, then files the event's ScoreInfo under the local player (team 0) or the
    /// opponent (any other team).
    /// </summary>
    void GameOver(object obj)
    {
        DOVirtual.DelayedCall(1f, ()=>
        {
            ScoreInfo scoreInfo = (ScoreInfo)obj;
            if(scoreInfo.team == 0)
            {
                mine = scoreInfo;
                m_BgMine.DOFade(0.7f, 0.5f);
                m_RematchButton.SetActive(true);
                
                // The record check runs before PostScore, and the cache is raised after it. E.g. a
                // best of 40 and a score of 55 shows the record text and sets Mine.score to 55.
                if(Leaderboard.Instance.Mine.score < mine.score)
                {
                    m_NewRecordText.SetActive(true);
                }
                Leaderboard.Instance.PostScore(mine.score);
                if(Leaderboard.Instance.Mine.score < mine.score)
                {
                    Leaderboard.Instance.Mine.score = mine.score;
                }
                Admob.Instance.ShowBanner();
            }
            else
            {
                opponent = scoreInfo;
                m_BgOpp.DOFade(0.7f, 0.5f);
                // Float Range gives a delay of 3 to 15 seconds before the opponent is shown as
                // having left.
                float random = UnityEngine.Random.Range(3f, 15f);
                DOVirtual.DelayedCall(random, ()=>
                {
                    m_TextHasLeft.SetActive(true);
                    m_TextHasLeft.transform.DOScale(2f, 0.5f).From();
                    m_BarNotify.gameObject.SetActive(true);
                    Sequence sequence = DOTween.Sequence();
                    sequence.Append(m_BarNotify.DOAnchorPosY(-35f, 0.5f));
                    sequence.AppendInterval(5);
                    sequence.Append(m_BarNotify.DOAnchorPosY(50f, 0.5f));
                    sequence.OnComplete(()=>
                    {
                        m_BarNotify.gameObject.SetActive(false);
                    });
                    sequence.Play();
                });
            }

            // Runs on whichever GameOver arrives second. Labels and icons are first set to the
            // draw state and then overwritten for a win or loss.
            if(mine != null && opponent != null)
            {
                UICommon.Instance.RateUs.CheckIfPromptRateDialogue();
                SoundManager.Instance.SfxMusicStop();
                Admob.Instance.ShowAds();
                m_IsGameOver = true;
                m_MineResult.SetActive(true);
                m_OppResult.SetActive(true);
                m_MineTextResult.text = "DRAW";
                m_OppTextResult.text = "DRAW";
                m_MineIconResult.sprite = m_IconWin;
                m_OppIconResult.sprite = m_IconWin;
                // E.g. 30 against 25: WIN on the local side, Config.MineWin goes up by one and the
                // win effect moves over the local result panel.
                if(mine.score > opponent.score)
                {
                    SoundManager.Instance.PlayOneShot(SoundType.MatchWin);
                    Config.MineWin++;
                    m_MineTextResult.text = "WIN";
                    m_OppTextResult.text = "LOSE";
                    m_MineIconResult.sprite = m_IconWin;
                    m_OppIconResult.sprite = m_IconLose;
                    m_EffectWin.transform.position = m_MineResult.transform.position;
                    m_EffectWin.SetActive(true);
                }
                else if(mine.score < opponent.score)
                {
                    SoundManager.Instance.PlayOneShot(SoundType.MatchLose);
                    Config.MineLose++;
                    m_MineIconResult.sprite = m_IconLose;
                    m_OppIconResult.sprite = m_IconWin;
                    m_MineTextResult.text = "LOSE";
                    m_OppTextResult.text = "WIN";
                    m_EffectWin.transform.position = m_OppResult.transform.position;
                    m_EffectWin.SetActive(true);
                }
                else
                {
                    // Equal scores keep DRAW with the win icon on both sides, play the win sound
                    // and change neither Config counter.
                    SoundManager.Instance.PlayOneShot(SoundType.MatchWin);
                }
            }
        });
    }

    /// <summary>
    /// Team 0 updates the local label and any other team the opponent's; each label scales from 1.1
    /// back to its size as a pulse.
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
            m_OppTextScore.text = scoreInfo.score.ToString();
            m_OppTextScore.transform.DOScale(1.1f, 0.2f).From();
        }
    }
}
