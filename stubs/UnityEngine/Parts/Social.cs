// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity engine): a platform that is never signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's interface also has isFriend, state and image.
    /// </summary>
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        int rank { get; }
        string userID { get; }
        long value { get; }
    }

    // Nothing reads it: the platform is never signed in.
    public struct Range
    {
        /// <summary>
        /// The arguments are dropped; Unity's Range keeps them in its from and count fields.
        /// </summary>
        public Range(int fromValue, int valueCount) { }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        Range range { get; set; }
        IScore[] scores { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        ILeaderboard CreateLeaderboard();
        void LoadUsers(string[] userIds, Action<IUserProfile[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Get-only here; Unity lets another platform be assigned.
        /// </summary>
        public static ISocialPlatform Active { get; } = new SignedOutPlatform();

        public static ILocalUser localUser { get { return Active.localUser; } }

        // Every request that needs a signed-in user fails.
        class SignedOutPlatform : ISocialPlatform, ILocalUser
        {
            public string id { get { return "0"; } }
            public string userName { get { return string.Empty; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }

            public ILocalUser localUser { get { return this; } }
            public ILeaderboard CreateLeaderboard() { return new Board(); }
            public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback) { callback?.Invoke(new IUserProfile[0]); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
            public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
            public void ShowAchievementsUI() { }
            public void ShowLeaderboardUI() { }
        }

        class Board : ILeaderboard
        {
            public string id { get; set; }
            public SocialPlatforms.Range range { get; set; }
            public IScore[] scores { get { return new IScore[0]; } }
        }
    }
}
