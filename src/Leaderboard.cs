/*
 * Singleton front for sign-in and leaderboard data. Login authenticates the local user and reports
 * success through OnLoginResult. LoadUser asks GameService for scores, and both GameService and
 * GameCenter deliver their lists to OnReceivedData, which takes the local player out of the list
 * as Mine. Posting scores goes through GameService, and so does showing the leaderboard UI for a
 * given id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class Leaderboard : Singleton<Leaderboard>
{
    public System.Action<bool> OnLoginResult;
    public System.Action<bool> OnReceivedDataResult;
    [SerializeField]
    protected GameService m_GameService;
    [SerializeField]
    protected GameCenter m_GameCenter;
    protected User m_Mine;
    protected List<User> m_Users = new List<User>();

    public List<User> Users
    {
        get
        {
            return m_Users;
        }
    }

    public User Mine
    {
        get
        {
            // The win and loss counts come from Config on every read and overwrite those fields of
            // the stored entry.
            m_Mine.lose = Config.MineLose;
            m_Mine.win = Config.MineWin;
            return m_Mine;
        }
    }

    void Start()
    {
        m_GameService.OnDataResult = OnReceivedData;
        m_GameCenter.OnDataResult = OnReceivedData;
    }

    protected void OnReceivedData(List<User> users)
    {
        m_Users = users;
        foreach (var user in m_Users)
        {
            if (user.id == Social.localUser.id)
            {
                m_Mine = user;
                // Only the first entry with the local id is removed, and the loop stops at once
                // because the list is being enumerated. The sources put the local player first, so
                // a second copy that came from the scores stays in Users.
                m_Users.Remove(user);
                break;
            }
        }
        if (OnReceivedDataResult != null && users != null)
        {
            bool hasUsers = users != null && users.Count > 0;
            OnReceivedDataResult(hasUsers);
        }
    }

    public void Login()
    {
        Social.localUser.Authenticate((bool success, string error) =>
        {
            if (!success)
            {
                Debug.Log("Login Error: " + error);
            }
            if (OnLoginResult != null)
            {
                OnLoginResult(success);
            }
        });
    }

    public void LoadUser()
    {
        m_GameService.LoadData();
    }

    public void ShowLeaderboard(string id = null)
    {
        if (id == null)
        {
            // With no id, the platform's default leaderboard UI opens.
            Social.ShowLeaderboardUI();
        }
        else
        {
            m_GameService.ShowLeaderboard(id);
        }
    }

    public void PostScore(long score)
    {
        m_GameService.ReportScore(score);
    }
}
