/*
 * Bridges game events to Unity's Social API and to a PlayerPrefs high-score table. Achievement and
 * leaderboard keys are lowercased and mapped to platform IDs by GetAchievementID and
 * GetLeaderboardID. Every online call first checks SignedInToGameServices, so nothing reaches
 * Social.Active while signed out. The Clear* helpers turn gameplay counts into achievement keys
 * and progress percentages, then report them through RefreshAchievement. Local scores live under
 * keys built from "Best", the leaderboard name and a rank from 0 to NumLocalScores-1;
 * GetLocalLeaderboard reads them and RecordLocalLeaderboard rewrites them in rank order.
 */
using System;
using UnityEngine;

public class AchievementsAndLeaderboards
{
    public const int NumLocalScores = 6;

    /// <summary>
    /// These lowercase values are also the case labels in GetLeaderboardID, so a caller's key
    /// matches after ToLower.
    /// </summary>
    public const string DistanceLeaderboard = "distance";
    public const string KillsLeaderboard = "kills";
    public const string WarpstoneLeaderboard = "warpstone";

    /// <summary>
    /// Holds one leaderboard's platform handle, its display units and a fixed-size cache of
    /// entries.
    /// </summary>
    public class Leaderboard
    {
        public UnityEngine.SocialPlatforms.ILeaderboard leaderboard;
        public string unitSingular = string.Empty;
        public string unitPlural = string.Empty;
        public Score[] cachedScores;
        public int playerScore = 0;
        public bool isValid = false;
        public bool showIcon = false;
        public bool isDone = false;

        /// <summary>
        /// Fills every slot with a blank Score so the cache never holds null entries.
        /// </summary>
        public Leaderboard(int size)
        {
            cachedScores = new Score[size];
            for (int i = 0; i < size; ++i)
                cachedScores[i] = new Score();
        }
    }

    public class Score
    {
        public bool isPlayer = false;
        public string id = string.Empty;
        /// <summary>
        /// -1 marks an empty slot, the same value GetLocalLeaderboard returns for an unset rank.
        /// </summary>
        public int score = -1;
        public string name = string.Empty;

        public Score()
        {
            id = string.Empty;
            score = -1;
            name = string.Empty;
            isPlayer = false;
        }
    }

    public static bool SignedInToGameServices()
    {
        return GameState.GetInstance().SocialIsSignedIn();
    }

    /// <summary>
    /// True only when the id exactly equals the signed-in local user's id; the comparison is
    /// case-sensitive.
    /// </summary>
    public static bool IsPlayer(string id)
    {
        return string.Compare(id, UnityEngine.Social.Active.localUser.id) == 0;
    }

    /// <summary>
    /// Returns null when signed out, when no social platform is active, or when the platform cannot
    /// create a leaderboard. Otherwise the handle has its mapped ID and the from/count range set,
    /// but no scores are loaded yet.
    /// </summary>
    public static UnityEngine.SocialPlatforms.ILeaderboard CreateLeaderboard(string leaderboard, int from, int count)
    {
        if (SignedInToGameServices())
        {
            string leaderboardID = GetLeaderboardID(leaderboard);
            UnityEngine.SocialPlatforms.ILeaderboard l = null;
            if (UnityEngine.Social.Active != null)
                l = UnityEngine.Social.Active.CreateLeaderboard();
            else
                Debug.LogError("No active social platform");

            if (l != null)
            {
                UnityEngine.SocialPlatforms.Range range = new UnityEngine.SocialPlatforms.Range(from, count);
                l.id = leaderboardID;
                l.range = range;
            }
            else
                Debug.LogError("Unable to create leaderboard");

            return l;
        }

        return null;
    }
    /// <summary>
    /// Returns false and never invokes the callback when signed out; otherwise the platform calls
    /// it once the profiles load.
    /// </summary>
    public static bool QueryUsersAsync(string[] userIds, Action<UnityEngine.SocialPlatforms.IUserProfile[]> callback)
    {
        if (SignedInToGameServices())
        {
            UnityEngine.Social.Active.LoadUsers(userIds, callback);
            return true;
        }

        return false;
    }

    public static void ShowLeaderboardUI()
    {
        if (SignedInToGameServices())
            UnityEngine.Social.Active.ShowLeaderboardUI();
    }

    public static void ShowAchievementsUI()
    {
        if (SignedInToGameServices())
            UnityEngine.Social.Active.ShowAchievementsUI();
    }

    public static void RefreshAchievement(string key, float percent = 100.0f)
    {
        if (SignedInToGameServices())
        {
            string achievementID = GetAchievementID(key);
            UnityEngine.Social.Active.ReportProgress(achievementID, percent, AchievementCallback);
        }
    }

    public static void AchievementCallback(bool success)
    {
        if (success)
            DebugLog("Achievement report successful");
        else
            DebugLog("Achievement report failed");
    }

    /// <summary>
    /// The callback always runs: with false straight away when signed out, or from the platform
    /// once the report completes.
    /// </summary>
    public static void RefreshScore(string leaderboard, int score, Action<bool> callback)
    {
        if (SignedInToGameServices())
        {
            string leaderboardID = GetLeaderboardID(leaderboard);
            DebugLog("Add " + score.ToString() + " to " + leaderboardID + "(" + leaderboard + ")");
            UnityEngine.Social.Active.ReportScore(score, leaderboardID, callback);
        }
        else
            callback(false);
    }

    /// <summary>
    /// Keys match case-insensitively, and any key not listed is returned unchanged, so an
    /// already-mapped ID passes straight through to the platform.
    /// </summary>
    public static string GetAchievementID(string key)
    {
        switch (key.ToLower())
        {
            case "clear05":
                return "ACHIEVEMENT_ID_CLEAR05";
            case "clear10":
                return "ACHIEVEMENT_ID_CLEAR10";
            case "clear15":
                return "ACHIEVEMENT_ID_CLEAR15";
            case "clear20":
                return "ACHIEVEMENT_ID_CLEAR20";
            case "clear25":
                return "ACHIEVEMENT_ID_CLEAR25";
            case "clear30":
                return "ACHIEVEMENT_ID_CLEAR30";
            case "clear35":
                return "ACHIEVEMENT_ID_CLEAR35";
            case "clearmap":
                return "ACHIEVEMENT_ID_CLEAR_EVERYTHING";
            case "banner":
                return "ACHIEVEMENT_ID_BANNER";
            case "bellowrat":
                return "ACHIEVEMENT_ID_BELLOW_RAT";
            case "compressor":
                return "ACHIEVEMENT_ID_COMPRESSOR";
            case "core":
                return "ACHIEVEMENT_ID_CORE";
            case "frame":
                return "ACHIEVEMENT_ID_FRAME";
            case "ram":
                return "ACHIEVEMENT_ID_RAM";
            case "rats":
                return "ACHIEVEMENT_ID_RATS";
            case "wheel":
                return "ACHIEVEMENT_ID_WHEEL";
            case "lightning":
                return "ACHIEVEMENT_ID_LIGHTNING";
            case "thruster":
                return "ACHIEVEMENT_ID_THRUSTER";
            case "travel8000":
                return "ACHIEVEMENT_ID_TRAVELLER";
            case "credits_dw":
                return "ACHIEVEMENT_ID_CREDITS";
            default:
                break;
        }

        return key;
    }

    public static string GetLeaderboardID(string key)
    {
        switch (key.ToLower())
        {
            case KillsLeaderboard:
                return "LEADERBOARD_ID_HIGH_KILL_COUNT";
            case DistanceLeaderboard:
                return "LEADERBOARD_ID_HIGH_DISTANCE";
            case WarpstoneLeaderboard:
                return "LEADERBOARD_ID_HIGH_WARPSTONE";
            default:
                break;
        }

        return key;
    }

    // *** Local Leaderboards *** //
    public static int GetLocalLeaderboard(string leaderboard, int rank, out string name)
    {
        // Unset ranks read as -1; for example, the top entry of a leaderboard named distance is
        // stored under "Bestdistance0".
        int high = PlayerPrefs.GetInt("Best" + leaderboard + rank.ToString(), -1);
        // Every rank reports the current player name, since only scores are stored.
        name = GameState.GetInstance().PlayerName;
        return high;
    }

    public static void DeleteLocalLeaderboard(string leaderboard)
    {
        for (int i = 0; i < NumLocalScores; i++)
            PlayerPrefs.DeleteKey("Best" + leaderboard + i.ToString());
    }

    /// <summary>
    /// Inserts value into the descending table and returns true when it lands at rank 0. Example:
    /// stored [100, 80, -1, -1, -1, -1] with value 90 gives [100, 90, 80, -1, -1, -1] and returns
    /// false. A value equal to an existing score goes ahead of it, and when the table is full the
    /// lowest score drops off.
    /// </summary>
    public static bool RecordLocalLeaderboard(string leaderboard, int value)
    {
        int[] scores = new int[NumLocalScores];
        string name;
        bool first = false;

        // My implementation here is a little weird, but the scale tested is always going to be <= 5 so it's easier to read than a proper algo
        for (int i = 0; i < NumLocalScores; i++)
            scores[i] = GetLocalLeaderboard(leaderboard, i, out name);

        // check it's within score range and insert
        for (int i = 0; i < NumLocalScores; i++)
        {
            // The first slot whose score is not above value is the insertion point, and the
            // entries from there down shift one rank lower. Empty slots hold -1, so on an empty
            // table any non-negative value ranks first.
            if (scores[i] <= value)
            {
                if (i == 0) first = true;   // if it's higher than the highest score, mark if true
                // move the scores down
                for (int j = NumLocalScores - 1; j > i; j--)
                    scores[j] = scores[j - 1];

                scores[i] = value;
                // Pushing i past the end stops the outer loop, so the value is inserted only once.
                i = NumLocalScores;    // exit loop
            }
        }

        // resave array as highScores (only if it's a valid value
        for (int i = 0; i < NumLocalScores; i++)
        {
            // Negative entries are still-empty slots and are not written, so their keys stay
            // absent.
            if (scores[i] >= 0)
                PlayerPrefs.SetInt("Best" + leaderboard + i.ToString(), scores[i]);
        }

        return first;
    }

    private static void DebugLog(string message)
    {
    }

    // Achievement specifics
    public static void ClearRegions(int numRegions)
    {
        // Only multiples of 5 report a region achievement, so 5 becomes "clear05" and 35 becomes
        // "clear35". A count of 38 reports the whole-map achievement instead.
        if (numRegions > 0)
        {
            if ((numRegions % 5) == 0)
            {
                // D2 pads to two digits so that single-digit counts match keys such as "clear05".
                string achievementKey = "clear" + numRegions.ToString("D2");
                RefreshAchievement(achievementKey);
            }
            else if (numRegions == 38)
            {
                ClearMap();
            }
        }
    }

    public static void ClearMap()
    {
        string achievementKey = "clearmap";
        RefreshAchievement(achievementKey);
    }

    public static void ClearDistance(int distance)
    {
        // The test is strictly greater, so a distance of exactly 8000 reports nothing.
        if (distance > 8000)
        {
            string achievementKey = "travel8000";
            RefreshAchievement(achievementKey);
        }
    }

    public static void ClearUpgrade(string upgrade, int level)
    {
        // Level maps linearly onto progress out of 6, clamped to 0–100: level 3 gives 50%, level 6
        // or higher gives 100%, and negative levels give 0%.
        float percent = Mathf.Clamp01(level / 6.0f) * 100.0f;

        // special case, the thruster only has two levels
        if (upgrade.ToLower() == "thruster")
            percent = 100.0f;

        // The upgrade name itself is the achievement key; GetAchievementID lowercases it before
        // the lookup.
        RefreshAchievement(upgrade, percent);
    }
}
