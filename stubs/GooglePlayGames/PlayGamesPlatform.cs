// Stand-in for Google Play Games' PlayGamesPlatform: an in-memory platform for the run, one account per cloud folder (local player, boards, achievements).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // One account per cloud folder (GAME_CLOUD_DIR), kept in memory for the run: a new folder starts with no progress; a restart within the run signs out and keeps it.
        private static readonly Dictionary<string, PlayGamesPlatform> s_Accounts = new Dictionary<string, PlayGamesPlatform>();
        private readonly PlayGamesLocalUser m_User = new PlayGamesLocalUser();
        private readonly Dictionary<string, Dictionary<string, long>> m_Boards = new Dictionary<string, Dictionary<string, long>>();
        private readonly List<PlayGamesAchievement> m_Achievements = new List<PlayGamesAchievement>();

        private PlayGamesPlatform()
        {
            EngineHost.Resetting += () => m_User.authenticated = false;
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                string account = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR") ?? string.Empty;
                if (!s_Accounts.TryGetValue(account, out PlayGamesPlatform platform))
                {
                    s_Accounts[account] = platform = new PlayGamesPlatform();
                }
                return platform;
            }
        }

        public ILocalUser localUser => m_User;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void AddAchievement(string id, int totalSteps)
        {
            PlayGamesAchievement a = m_Achievements.Find(x => x.id == id);
            if (a == null)
            {
                m_Achievements.Add(a = new PlayGamesAchievement { id = id });
            }
            a.TotalSteps = Math.Max(1, totalSteps);
        }

        public void AddLeaderboard(string id)
        {
            if (!m_Boards.ContainsKey(id))
            {
                m_Boards[id] = new Dictionary<string, long>();
            }
        }

        public void SignOut()
        {
            if (m_User.authenticated)
            {
                Debug.Log("[social] signed out");
            }
            m_User.authenticated = false;
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            PlayGamesAchievement a = m_User.authenticated ? m_Achievements.Find(x => x.id == achievementID) : null;
            if (a != null)
            {
                a.Progress(Math.Min(a.TotalSteps, a.Steps + Math.Max(0, steps)), 0);
            }
            callback?.Invoke(a != null);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            PlayGamesAchievement a = m_User.authenticated ? m_Achievements.Find(x => x.id == achievementID) : null;
            if (a != null)
            {
                double percent = Math.Clamp(progress, 0, 100);
                a.Progress((int)Math.Floor(percent * a.TotalSteps / 100), percent);
            }
            callback?.Invoke(a != null);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(m_Achievements.ConvertAll(a => (IAchievement)a.Copy()).ToArray());
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = m_User.authenticated && board != null && m_Boards.ContainsKey(board);
            if (ok)
            {
                m_Boards[board][m_User.id] = score;
                Debug.Log("[social] score " + score + " reported to " + board);
            }
            callback?.Invoke(ok);
        }

        /// <summary>
        /// Only the local user's id is ever found here, while Play Games loads profiles of other
        /// players from the service.
        /// </summary>
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            bool known = userIDs != null && Array.IndexOf(userIDs, m_User.id) >= 0;
            callback?.Invoke(known ? new IUserProfile[] { m_User } : new IUserProfile[0]);
        }

        public ILeaderboard CreateLeaderboard() => new PlayGamesLeaderboard(this);

        /// <summary>
        /// Only a log line is written here; Play Games opens its achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("[social] achievements UI shown");
        }

        internal bool LoadScores(PlayGamesLeaderboard board)
        {
            Dictionary<string, long> entries;
            if (board.id == null || !m_Boards.TryGetValue(board.id, out entries))
            {
                return false;
            }
            List<KeyValuePair<string, long>> sorted = new List<KeyValuePair<string, long>>(entries);
            sorted.Sort((x, y) => x.Value != y.Value ? x.Value.CompareTo(y.Value) : string.CompareOrdinal(x.Key, y.Key));
            board.scores = new IScore[sorted.Count];
            board.localUserScore = new PlayGamesScore(m_User.id, 0, 0);
            for (int i = 0; i < sorted.Count; i++)
            {
                board.scores[i] = new PlayGamesScore(sorted[i].Key, sorted[i].Value, i + 1);
                if (sorted[i].Key == m_User.id)
                {
                    board.localUserScore = board.scores[i];
                }
            }
            return true;
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public string id => "local";
        public string userName => "Player";
        public bool authenticated { get; internal set; }

        /// <summary>
        /// Sign-in here always succeeds at once with the fixed id and name, unlike Play Games,
        /// which contacts the service and can report failure.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            if (!authenticated)
            {
                authenticated = true;
                Debug.Log("[social] signed in as " + userName);
            }
            callback?.Invoke(true);
        }
    }

    public class PlayGamesScore : IScore
    {
        public PlayGamesScore(string userID, long value, int rank)
        {
            this.userID = userID;
            this.value = value;
            this.rank = rank;
        }

        public string userID { get; }
        public long value { get; }
        public int rank { get; }
    }

    public class PlayGamesLeaderboard : ILeaderboard
    {
        private readonly PlayGamesPlatform m_Platform;

        internal PlayGamesLeaderboard(PlayGamesPlatform platform)
        {
            m_Platform = platform;
        }

        public string id { get; set; }
        public IScore[] scores { get; internal set; } = new IScore[0];
        public IScore localUserScore { get; internal set; }

        public void LoadScores(Action<bool> callback)
        {
            bool ok = m_Platform.LoadScores(this);
            callback?.Invoke(ok);
        }
    }

    public class PlayGamesAchievement : IAchievement
    {
        internal int TotalSteps = 1;
        internal int Steps;

        public string id { get; internal set; }
        public double percentCompleted { get; private set; }
        public bool completed => percentCompleted >= 100;
        /// <summary>
        /// Always false here, while a real achievement reports whether it is hidden.
        /// </summary>
        public bool hidden => false;
        public DateTime lastReportedDate { get; private set; }

        internal void Progress(int steps, double percent)
        {
            bool wasCompleted = completed;
            Steps = Math.Max(Steps, steps);
            percentCompleted = Math.Max(percentCompleted, Math.Max(percent, Steps * 100.0 / TotalSteps));
            lastReportedDate = DateTime.Now;
            if (completed && !wasCompleted)
            {
                Debug.Log("[social] achievement unlocked: " + id);
            }
        }

        internal PlayGamesAchievement Copy() => (PlayGamesAchievement)MemberwiseClone();
    }
}
