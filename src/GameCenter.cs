/*
 * Loads a leaderboard window through Unity's Social API and turns it into a list of User entries
 * with names and avatars. LoadData asks for 100 scores starting 25 places above the local rank and
 * loads again once the real rank is known. LoadUser then fetches the profiles, and the finished
 * list, or null after a failed load, goes to OnDataResult.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenter : MonoBehaviour
{
    [SerializeField]
    protected string m_LeadboardId;

    public System.Action<List<User>> OnDataResult;
    public void LoadData()
    {
        ILeaderboard lb = Social.CreateLeaderboard();
        lb.id = m_LeadboardId;
        // With a local rank of 10, 10 - 25 = -15 is clamped to 1, the top rank. The range's first
        // value is this start and 100 is the number of scores.
        int start = lb.localUserScore.rank - 25;
        if (start < 1) start = 1;
        lb.range = new Range(start, 100);
        System.Action<bool> onLoaded = null;
        onLoaded = (bool check) =>
        {
            Debug.Log("LoadData:" + check);
            // The local rank is known only once scores have loaded, so a window that has to open
            // further down is loaded again from there.
            if (check && lb.localUserScore.rank - 25 > lb.range.from)
            {
                lb.range = new Range(lb.localUserScore.rank - 25, 100);
                lb.LoadScores(onLoaded);
            }
            else if (check)
            {
                LoadUser(lb);
            }
            else
            {
                if (OnDataResult != null)
                    OnDataResult(null);
            }
        };
        lb.LoadScores(onLoaded);
    }

    /// <summary>
    /// A linear search by id that returns null when no profile matches; the caller uses that to
    /// skip the score.
    /// </summary>
    IUserProfile FindUser(IUserProfile[] users, string id)
    {
        int length = users.Length;
        for (int i = 0; i < length; i++)
        {
            if (users[i].id == id)
            {
                return users[i];
            }
        }
        return null;
    }

    void LoadUser(ILeaderboard lb)
    {
        Debug.Log("data.Scores: " + lb.scores.Length);
        List<string> ids = new List<string>();
        List<User> listuser = new List<User>();
        foreach (IScore score in lb.scores)
            ids.Add(score.userID);

        // The local player's entry goes first, before any profile lookup, with no avatar and with
        // rank and value taken from localUserScore. If the player also appears among the scores,
        // the list holds them twice.
        User mine = new User();
        mine.id = Social.localUser.id;
        mine.user = Social.localUser.userName;
        mine.score = lb.localUserScore.value;
        mine.rank = lb.localUserScore.rank;
        listuser.Add(mine);

        Social.LoadUsers(ids.ToArray(), (IUserProfile[] users) =>
        {
            foreach (IScore score in lb.scores)
            {
                var user = FindUser(users, score.userID);
                // A score whose owner has no profile, such as a deleted account, is left out.
                if (user == null)
                    continue;
                User item = new User();
                item.id = user.id;
                item.user = user.userName;
                item.score = score.value;
                item.rank = score.rank;
                item.avatar = user.image;
                listuser.Add(item);
            }
            if (OnDataResult != null)
                OnDataResult(listuser);
        });
    }

    public void ReportScore(long score)
    {
        Social.ReportScore(score, m_LeadboardId, null);
    }
}
