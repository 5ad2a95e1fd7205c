using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using GooglePlayGames.OurUtils;

public class GameService : MonoBehaviour
{
    [SerializeField]
    protected string m_LeadboardId;
    public System.Action<List<User>> OnDataResult;
    /// <summary>
    /// This must run before any PlayGamesPlatform.Instance call. Activate makes Play Games the
    /// active Social platform, so the Social calls here and in Leaderboard reach it.
    /// </summary>
    void Config()
    {
        PlayGamesHelperObject.CreateObject();
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }
    /// <summary>
    /// Doing this in Awake places setup ahead of other objects' Start, where sign-in or loading may
    /// begin.
    /// </summary>
    void Awake()
    {
        Config();
    }
    
    /// <summary>
    /// The null callback means success or failure of the post is never observed.
    /// </summary>
    public void ReportScore(long score)
    {
        Social.ReportScore(score, m_LeadboardId, null);
    }
    public void LoadData()
    {
        // This requests up to 100 public, all-time scores centred on the local player. The
        // callback passes the data on without checking a status.
        PlayGamesPlatform.Instance.LoadScores(
             m_LeadboardId,
             LeaderboardStart.PlayerCentered,
             100,
             LeaderboardCollection.Public,
             LeaderboardTimeSpan.AllTime,
             (LeaderboardScoreData data) => {
                 LoadUsers(data);
             });
    }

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
    
    /// <summary>
    /// The list starts with the local player from PlayerScore, then holds one entry per returned
    /// score whose owner has a profile, in order. It is handed over only after the profile lookup
    /// completes.
    /// </summary>
    void LoadUsers(LeaderboardScoreData lb)
    {
        List<string> ids = new List<string>();
        List<User> listuser = new List<User>();
        foreach (IScore score in lb.Scores)
            ids.Add(score.userID);

        //load mine
        User mine = new User();
        mine.id = Social.localUser.id;
        mine.user = Social.localUser.userName;
        // There is no PlayerScore when the player has no score yet: the entry keeps 0 and rank 0.
        if (lb.PlayerScore != null)
        {
            mine.score = lb.PlayerScore.value;
            mine.rank = lb.PlayerScore.rank;
        }
        listuser.Add(mine);
        
        Social.LoadUsers(ids.ToArray(), (IUserProfile[] users) =>
        {
            // msg only gathers a debug log of every score and its owner.
            string msg = "Leaderboard loading: " + lb.Title + " count = " + lb.Scores.Length;
            foreach (IScore score in lb.Scores)
            {
                var user = FindUser(users, score.userID);
                msg += "\n" + score.formattedValue + " by " + (user != null ? user.userName : "**unk_" + score.userID + "**");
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
            Debug.Log("UserInfo: " + msg);
        });
    }

    /// <summary>
    /// A null id falls back to the serialized board id.
    /// </summary>
    public void ShowLeaderboard(string id)
    {
        if(id == null)
            id = m_LeadboardId;
        PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
    }
}
