/*
 * Runs the main menu. The offline buttons load the 1P or 2P scene behind the loading popup, and
 * the online button starts a two-step leaderboard flow. Login reports to LoginResult, which on
 * success requests the user's data. That result reaches ReceivedData, which either loads the
 * Searching scene or shows a failure notice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuUI : MonoBehaviour
{
    void Start()
    {
        // Assignment replaces any handler set earlier, so only this menu receives the results
        // while it exists.
        Leaderboard.Instance.OnLoginResult = LoginResult;
        Leaderboard.Instance.OnReceivedDataResult = ReceivedData;

        SoundManager.Instance.PlayMusic(SoundType.BgMenu, true);
        Admob.Instance.ShowBanner();
    }

    void LoginResult(bool status)
    {
        if (status)
        {
            Leaderboard.Instance.LoadUser();
        }
        else
        {
            // A failed login also hides the loading popup that OnlineButton opened and shows a
            // two-second notice.
            PopupLoading loading = UICommon.Instance.Loading;
            loading.Hide();
            SoundManager.Instance.PlayOneShot(SoundType.LoginFailed);
            PopupNotification noti = UICommon.Instance.Notify;
            noti.ShowText("Login failed. Plese try again!", 2f);
            Debug.Log("Login Failed");
        }
    }

    void ReceivedData(bool status)
    {
        if (status)
        {
            SoundManager.Instance.PlayOneShot(SoundType.LoginSucessed);
            SceneManager.LoadScene("Searching");
            UICommon.Instance.Loading.Hide();

        }
        else
        {
            SoundManager.Instance.PlayOneShot(SoundType.LoginFailed);
            UICommon.Instance.Loading.Hide();
            //Show notify

            PopupNotification noti = UICommon.Instance.Notify;
            noti.ShowText("Login failed. Plese try again!", 2f);
            Debug.Log("ReceivedData Failed");
        }
    }

    public void SingleButton()
    {
        PopupLoading loading = UICommon.Instance.Loading;
        loading.Show(() =>
        {
            SceneManager.LoadScene("1P");
            loading.Hide();
        });
    }

    public void TwoPlayerButton()
    {

        PopupLoading loading = UICommon.Instance.Loading;
        loading.Show(() =>
        {
            SceneManager.LoadScene("2P");
            loading.Hide();
        });
    }

    public void OnlineButton()
    {
        PopupLoading loading = UICommon.Instance.Loading;
        // This popup stays up; only LoginResult or ReceivedData hides it.
        loading.Show(0.9f, () =>
        {
            Leaderboard.Instance.Login();
        });
    }

    void OnDestroy()
    {
        // The handlers are detached so the leaderboard no longer calls into this menu once it is
        // destroyed.
        Leaderboard.Instance.OnLoginResult -= LoginResult;
        Leaderboard.Instance.OnReceivedDataResult -= ReceivedData;
    }
}
