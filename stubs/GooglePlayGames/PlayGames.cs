// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi,
// GooglePlayGames.OurUtils): a Social platform whose signed-in player and single leaderboard come
// from the JSON file named by PLAY_GAMES_FILE, read again at each call, shape:
// {"localUser": {"id": "me", "userName": "Me"},
//  "scores": [{"userID": "p2", "userName": "Anna", "value": 30}, {"userID": "me", "userName": "Me", "value": 12}]}
// With no setting, no file or no localUser, sign-in fails as when the user cancels. A score with no
// userName stands for a deleted account: its profile is not found.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.OurUtils
{
    public static class PlayGamesHelperObject
    {
        // Nothing to create: every callback of this stand-in runs at once, on the caller's thread.
        public static void CreateObject()
        {
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores,
        PlayerCentered
    }

    public enum LeaderboardCollection
    {
        Public,
        Social
    }

    public enum LeaderboardTimeSpan
    {
        Daily,
        Weekly,
        AllTime
    }

    public class PlayGamesClientConfiguration
    {
        PlayGamesClientConfiguration()
        {
        }

        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    public class LeaderboardScoreData
    {
        public string Title { get; set; }
        public IScore[] Scores { get; set; } = new IScore[0];
        public IScore PlayerScore { get; set; }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // The file's shape.
        class FileData
        {
            public UserEntry localUser;
            public List<ScoreEntry> scores;
        }

        class UserEntry
        {
            public string id;
            public string userName;
        }

        class ScoreEntry
        {
            public string userID;
            public string userName;
            public long value;
        }

        static PlayGamesPlatform m_Instance;

        PlayGamesLocalUser m_LocalUser;

        PlayGamesPlatform()
        {
            m_LocalUser = new PlayGamesLocalUser(this);
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = new PlayGamesPlatform();
                return m_Instance;
            }
        }

        public ILocalUser localUser
        {
            get { return m_LocalUser; }
        }

        /// <summary>
        /// Always starts a fresh, signed-out instance.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            m_Instance = new PlayGamesPlatform();
        }

        /// <summary>
        /// Makes Instance the active Social platform.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// Ranks every score of the file, highest first; the player's own entry is only
        /// PlayerScore (null when there is none), Scores are at most rowCount others.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            List<PlayGamesScore> ranked = Rank(ReadFile());
            LeaderboardScoreData data = new LeaderboardScoreData();
            data.Title = leaderboardId;
            data.PlayerScore = ranked.FirstOrDefault(IsPlayer);
            data.Scores = ranked.Where(s => !IsPlayer(s)).Take(Math.Max(rowCount, 0)).ToArray();
            if (callback != null)
                callback(data);
        }

        /// <summary>
        /// Keeps the signed-in player's best score in the file; there is one board, whatever its id.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            FileData file = m_LocalUser.authenticated ? ReadFile() : null;
            if (file != null)
            {
                if (file.scores == null)
                    file.scores = new List<ScoreEntry>();
                ScoreEntry mine = file.scores.FirstOrDefault(s => s.userID == m_LocalUser.id);
                if (mine == null)
                {
                    file.scores.Add(new ScoreEntry { userID = m_LocalUser.id, userName = m_LocalUser.userName, value = score });
                    WriteFile(file);
                }
                else if (score > mine.value)
                {
                    mine.value = score;
                    WriteFile(file);
                }
            }
            if (callback != null)
                callback(file != null);
        }

        /// <summary>
        /// The profiles of the asked ids that the file knows, from its scores or its localUser.
        /// </summary>
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            Dictionary<string, string> names = new Dictionary<string, string>();
            FileData file = ReadFile();
            if (file != null)
            {
                if (file.scores != null)
                    foreach (ScoreEntry entry in file.scores)
                        if (entry.userID != null && entry.userName != null)
                            names[entry.userID] = entry.userName;
                if (file.localUser != null && file.localUser.id != null && !names.ContainsKey(file.localUser.id))
                    names[file.localUser.id] = file.localUser.userName;
            }
            List<IUserProfile> profiles = new List<IUserProfile>();
            foreach (string id in userIDs ?? new string[0])
                if (id != null && names.ContainsKey(id))
                    profiles.Add(new PlayGamesUserProfile(id, names[id]));
            if (callback != null)
                callback(profiles.ToArray());
        }

        public void ShowLeaderboardUI()
        {
            ShowLeaderboardUI(null);
        }

        /// <summary>
        /// Prints the ranking, one line a player.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("[Play Games] Leaderboard" + (string.IsNullOrEmpty(leaderboardId) ? "" : " " + leaderboardId));
            foreach (PlayGamesScore score in Rank(ReadFile()))
                Debug.Log("[Play Games] " + score.rank + ". " + score.userName + " " + score.value);
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new PlayGamesLeaderboard(this);
        }

        /// <summary>
        /// Fills a leaderboard made by CreateLeaderboard: the player's entry, and the others whose
        /// rank lies in its range. False when not signed in or without a file.
        /// </summary>
        internal bool Load(PlayGamesLeaderboard board)
        {
            FileData file = m_LocalUser.authenticated ? ReadFile() : null;
            if (file == null)
                return false;
            List<PlayGamesScore> ranked = Rank(file);
            int last = board.range.from + board.range.count - 1;
            board.localUserScore = FindPlayerScore(ranked);
            board.scores = ranked.Where(s => !IsPlayer(s) && s.rank >= board.range.from && s.rank <= last).ToArray();
            return true;
        }

        internal bool Authenticate()
        {
            FileData file = ReadFile();
            if (file == null || file.localUser == null || string.IsNullOrEmpty(file.localUser.id))
            {
                m_LocalUser.SignIn(null, null);
                return false;
            }
            m_LocalUser.SignIn(file.localUser.id, file.localUser.userName);
            return true;
        }

        bool IsPlayer(PlayGamesScore score)
        {
            return m_LocalUser.authenticated && score.userID == m_LocalUser.id;
        }

        PlayGamesScore FindPlayerScore(List<PlayGamesScore> ranked)
        {
            return ranked.FirstOrDefault(IsPlayer) ?? new PlayGamesScore(m_LocalUser.id, m_LocalUser.userName, 0, 0);
        }

        static List<PlayGamesScore> Rank(FileData file)
        {
            List<PlayGamesScore> ranked = new List<PlayGamesScore>();
            if (file == null || file.scores == null)
                return ranked;
            int rank = 0;
            foreach (ScoreEntry entry in file.scores.Where(s => s != null).OrderByDescending(s => s.value))
                ranked.Add(new PlayGamesScore(entry.userID, entry.userName, entry.value, ++rank));
            return ranked;
        }

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAY_GAMES_FILE"); }
        }

        static FileData ReadFile()
        {
            string path = FilePath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            try
            {
                return JsonConvert.DeserializeObject<FileData>(File.ReadAllText(path));
            }
            catch (JsonException e)
            {
                Debug.Log("[Play Games] Cannot read " + path + ": " + e.Message);
                return null;
            }
        }

        static void WriteFile(FileData file)
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(file, Formatting.Indented));
        }
    }

    class PlayGamesUserProfile : IUserProfile
    {
        public string id { get; protected set; }
        public string userName { get; protected set; }

        public Texture2D image
        {
            get { return null; }
        }

        public PlayGamesUserProfile(string id, string userName)
        {
            this.id = id ?? string.Empty;
            this.userName = userName ?? string.Empty;
        }
    }

    class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        PlayGamesPlatform m_Platform;

        public bool authenticated { get; private set; }

        public PlayGamesLocalUser(PlayGamesPlatform platform) : base(null, null)
        {
            m_Platform = platform;
        }

        /// <summary>
        /// Signs in with the file's localUser, or fails as when the user cancels.
        /// </summary>
        public void Authenticate(Action<bool, string> callback)
        {
            bool success = m_Platform.Authenticate();
            if (callback != null)
                callback(success, success ? null : "Sign-in cancelled");
        }

        internal void SignIn(string id, string userName)
        {
            authenticated = id != null;
            this.id = id ?? string.Empty;
            this.userName = userName ?? string.Empty;
        }
    }

    class PlayGamesScore : IScore
    {
        public string userID { get; private set; }
        public string userName { get; private set; }
        public long value { get; private set; }
        public int rank { get; private set; }

        public string formattedValue
        {
            get { return value.ToString(); }
        }

        public PlayGamesScore(string userID, string userName, long value, int rank)
        {
            this.userID = userID;
            this.userName = userName;
            this.value = value;
            this.rank = rank;
        }
    }

    class PlayGamesLeaderboard : ILeaderboard
    {
        PlayGamesPlatform m_Platform;

        public string id { get; set; }
        public UnityEngine.SocialPlatforms.Range range { get; set; } = new UnityEngine.SocialPlatforms.Range(1, 10);
        public IScore localUserScore { get; internal set; }
        public IScore[] scores { get; internal set; } = new IScore[0];

        public PlayGamesLeaderboard(PlayGamesPlatform platform)
        {
            m_Platform = platform;
            localUserScore = new PlayGamesScore(platform.localUser.id, platform.localUser.userName, 0, 0);
        }

        public void LoadScores(Action<bool> callback)
        {
            bool success = m_Platform.Load(this);
            if (callback != null)
                callback(success);
        }
    }
}
