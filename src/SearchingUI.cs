/*
 * Runs the matchmaking screen. It shows the local player's leaderboard stats and avatar. On Search
 * it plays a searching animation, waits a random 2 to 5 seconds, then makes one connectivity
 * check. Success loads the online scene inside the loading overlay; failure restores the search
 * button and shows the failure state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.Rendering;

public class SearchingUI : MonoBehaviour
{
    [SerializeField]
    protected Image m_Icon;
    [SerializeField]
    protected DotAnimation m_SearchingText;
    [SerializeField]
    protected Text m_UserNameText;
    [SerializeField]
    protected Sprite m_FailSprite;
    [SerializeField]
    protected Sprite m_SmileSprite;
    [SerializeField]
    protected Button m_SearchButton;
    [SerializeField]
    protected GameObject m_EffectSearch;

    [SerializeField]
    protected SelectAvatar m_SelectAvatar;
    [SerializeField]
    protected Button m_ButtonAvatar;
    [SerializeField]
    protected GameObject m_Loading;
    [SerializeField]
    protected Text m_Rank;
    [SerializeField]
    protected Text m_HighScore;
    [SerializeField]
    protected Text m_Lose;
    [SerializeField]
    protected Text m_Win;

    /// <summary>
    /// The picker's OnClosed is wired to UpdateAvatar, and UpdateAvatar also runs once now so the
    /// button shows the current selection on entry.
    /// </summary>
    void Start()
    {
        SoundManager.Instance.PlayMusic(SoundType.BgSearching);
        Admob.Instance.ShowBanner();
        FillInfo();
        m_Loading.SetActive(false);
        m_EffectSearch.SetActive(false);
        m_SelectAvatar.OnClosed = UpdateAvatar;
        UpdateAvatar();
    }

    void FillInfo()
    {
        User user = Leaderboard.Instance.Mine;

        m_UserNameText.text = Social.localUser.userName;

        string rank = user.rank.ToString();
        // A rank of zero or below is shown as 999+: rank 0 gives "999+", rank 12 gives "12".
        if(user.rank <= 0)
        {
            rank = "999+";
        }

        m_Rank.text = rank;
        m_HighScore.text = user.score.ToString();
        m_Win.text = user.win.ToString();
        m_Lose.text = user.lose.ToString();
    }

    public void LeaderboardButton()
    {
        Leaderboard.Instance.ShowLeaderboard(null);
    }

    public void AvatarButton()
    {
        // The picker opens 0.2 seconds after the press.
        DOVirtual.DelayedCall(0.2f, ()=>
        {
            m_SelectAvatar.gameObject.SetActive(true);
        });
    }

    public void BackButton()
    {
        
        UICommon.Instance.Loading.Show(()=>
        {
            SceneManager.LoadScene("Menu");
            UICommon.Instance.Loading.Hide(null);
        });
    }

    /// <summary>
    /// Plays a popup sound, copies the selected avatar onto the button and triggers its shake.
    /// </summary>
    void UpdateAvatar()
    {
        SoundManager.Instance.PlayOneShot(SoundType.InGameMessagePopup);
        m_ButtonAvatar.image.sprite = m_SelectAvatar.Avatars.DataSelected;
        m_ButtonAvatar.GetComponent<ButtonShake>().PointerDown();
    }

    public void Search()
    {
        m_Loading.SetActive(true);
        m_Icon.sprite = m_SmileSprite;
        m_EffectSearch.SetActive(true);
        m_SearchButton.gameObject.SetActive(false);
        m_SearchingText.Text = "Searching for opponent";
        m_SearchingText.Play();
        // The icon and then the text each pulse down from 1.2 scale, one after the other.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(m_Icon.transform.DOScale(1.2f, 0.2f).From());
        sequence.Append(m_SearchingText.transform.DOScale(1.2f, 0.2f).From());
        sequence.Play();

        float random = UnityEngine.Random.Range(2f, 5f);
        // Invoke finds FindOpponent by its name, so renaming that method silently stops the search
        // from finishing.
        Invoke("FindOpponent", random);        
    }

    /// <summary>
    /// A single request with no retry. On error it stops all coroutines on this component and
    /// returns the screen to idle with the fail icon.
    /// </summary>
    IEnumerator CheckInternetConnection()
    {
        string url = "google.com";
        WWW www = new WWW(url);
        yield return www;
        if(www.error == null)
        {
            UICommon.Instance.Loading.Show(()=>{
                
                SoundManager.Instance.PlayOneShot(SoundType.StartMatch);
                SceneManager.LoadScene("Online");
                UICommon.Instance.Loading.Hide(null);
            });
        }
        else
        {
            SoundManager.Instance.PlayOneShot(SoundType.LoginFailed);
            m_Loading.SetActive(false);
            m_EffectSearch.SetActive(false);
            m_SearchButton.gameObject.SetActive(true);
            StopAllCoroutines();
            m_Icon.sprite = m_FailSprite;        
            m_SearchingText.Text = "Your connection is lost. Please try again!";
            m_SearchingText.Stop();
            UICommon.Instance.Notify.ShowText("The opponent is not found", 2f);
        }

    }
    void FindOpponent()
    {
        StartCoroutine(CheckInternetConnection());
    }
}
