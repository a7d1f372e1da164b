/*
 * Wraps the cross-platform game service for sign-in, achievements, one fixed leaderboard and a
 * cached score list. GetScores stores the requested span and collection type in static fields and
 * asks for top scores. ActionScoresListLoaded later reads the result with those same fields,
 * rebuilds the rank list and the player's own entry, then raises UpdateScoresDisaplay. GetScore
 * and GetMyScore only read what the last successful load left behind.
 */
using UnityEngine;
using SA.Foundation.Templates;
using System.Collections.Generic;

public class CGameCenter  
{
    /// <summary>
    /// Rows appear in rank order from rank 1. The list is cleared only when a successful result
    /// with a leaderboard arrives.
    /// </summary>
    static List<CGameCenterScore> leaderboardScores = new List<CGameCenterScore>();
    /// <summary>
    /// Starts as an empty delegate, so the handler can invoke it even when nothing has subscribed.
    /// </summary>
    public static System.Action UpdateScoresDisaplay = delegate {};
    /// <summary>
    /// Null until a load succeeds. It is reset to null when a result has no entry for the current
    /// player.
    /// </summary>
    static CGameCenterScore myScore;

    /// <summary>
    /// Shared by request and handler: a result is read with the span and type from the most recent
    /// GetScores call, even if it answers an earlier request.
    /// </summary>
    static UM_TimeSpan timeSpan;
    static UM_CollectionType collectionType;

    static System.Action br;
    static int pendingRequests;
    public static void Init()
    {
        UM_GameServiceManager.Instance.Connect();
    }

    public static bool IsOnline()
    {
        if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            return true;
        }

        return false;
    }

	public static string GetPlayerNameByID(string playerID)
	{
        // Lookup uses Google Play on Android and Game Center on iOS. Any other platform, a
        // disconnected service or an unknown id yields an empty string.
        if (Application.platform == RuntimePlatform.Android && GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            GooglePlayerTemplate player = GooglePlayManager.Instance.GetPlayerById(playerID);
            if (player != null)
            {
                return player.name;
            }
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer && GameCenterManager.IsInitialized)
        {
            GK_Player player = GameCenterManager.GetPlayerById(playerID);
            if (player != null)
            {
                return player.Alias;
            }
        }

        return string.Empty;
    }

    public static void UnlockAchievement(string name)
    {
        UM_GameServiceManager.Instance.UnlockAchievement(name);
    }

    public static void ShowAchievement()
    {
        UM_GameServiceManager.Instance.ShowAchievementsUI();
    }

    public static void ShowLeaderboard()
    {
        UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
    }

    public static void SummitScore(int score)
    {
        // Always targets the leaderboard id "highscore", the same id GetScores loads.
        UM_GameServiceManager.Instance.SubmitScore("highscore", score);
        Debug.Log("Summit LB = " + score);
    }

    public static CGameCenterScore GetMyScore()
    {
        return myScore;
    }

    public static CGameCenterScore GetScore(int rank)
    {
        // Searches by rank value, not list index, and returns null when that rank was not loaded,
        // for example rank 15 after a load of 10.
        for (int i = 0; i < leaderboardScores.Count; i++)
        {
            if (leaderboardScores[i].rank == rank)
            {
                return leaderboardScores[i];
            }
        }

        return null;
    }

    public static void GetScores(int count, enumGameCenterLeaderboardTimeSpan _timeSpan, enumGameCenterLeaderboardCollectionType _collectionType)
    {
        // _timeSpan을 그대로 보내면 에러가 남
        timeSpan = (UM_TimeSpan)_timeSpan;
        // The cast above gives a value for any member. The switch then replaces it for the three
        // known spans, so only other members keep the plain numeric cast.
        switch (_timeSpan)
        {
            case enumGameCenterLeaderboardTimeSpan.allTime:
                timeSpan = UM_TimeSpan.ALL_TIME;
                break;
            case enumGameCenterLeaderboardTimeSpan.week:
                timeSpan = UM_TimeSpan.WEEK;
                break;
            case enumGameCenterLeaderboardTimeSpan.today:
                timeSpan = UM_TimeSpan.TODAY;
                break;
        }

        collectionType = (UM_CollectionType)_collectionType;
        switch (_collectionType)
        {
            case enumGameCenterLeaderboardCollectionType.friend:
                collectionType = UM_CollectionType.FRIENDS;
                break;
            case enumGameCenterLeaderboardCollectionType.global:
                collectionType = UM_CollectionType.GLOBAL;
                break;
        }

        // Subscribed once while any request waits, so each result is read once; the handler
        // unsubscribes itself with the last result.
        if (pendingRequests++ == 0) UM_GameServiceManager.ActionScoresListLoaded += ActionScoresListLoaded;
        UM_GameServiceManager.Instance.LoadTopScores("highscore", count, timeSpan, collectionType);
    }

	private static void ActionScoresListLoaded (UM_LeaderboardResult res) 
	{
        if (--pendingRequests == 0) UM_GameServiceManager.ActionScoresListLoaded -= ActionScoresListLoaded;

		// A failed or empty result leaves the previous list, myScore and display untouched.
		if(res.IsSucceeded) 
		{
            if(res.Leaderboard == null)
            {
                return;
            }

            leaderboardScores.Clear();
            // Reads ranks 1 to 100 and stops at the first missing rank, so a board with 7 scores
            // gives 7 rows and never more than 100.
            for(int i = 0; i < 100; i++)
            {
                UM_Score highscore = res.Leaderboard.GetScore(i + 1, timeSpan, collectionType);
                if(highscore == null)
                {
                    break;
                }
                CGameCenterScore entry = new CGameCenterScore();
                entry.rank = highscore.Rank;
                entry.score = highscore.LongScore;
                entry.playerId = highscore.Player.PlayerId;
                entry.leaderboardId = highscore.LeaderboardId;
                leaderboardScores.Add(entry);
            }

            UM_Score myHighscore = res.Leaderboard.GetCurrentPlayerScore(timeSpan, collectionType);
            myScore = null;
            if(myHighscore != null)
            {
                myScore = new CGameCenterScore();
                myScore.rank = myHighscore.Rank;
                myScore.score = myHighscore.LongScore;
                myScore.playerId = myHighscore.Player.PlayerId;
                myScore.leaderboardId = myHighscore.LeaderboardId;
            }
            UpdateScoresDisaplay();
		} 
	}
}

/// <summary>
/// Plain holder for one leaderboard row copied out of a service result.
/// </summary>
public class CGameCenterScore
{
    public int rank;
    public long score;
    public string playerId;
    public string leaderboardId;
}
