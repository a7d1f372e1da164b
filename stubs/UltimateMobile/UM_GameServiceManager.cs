// Stand-in for Ultimate Mobile's game service: Connect signs a local player in; scores and achievements are kept in memory (the service's side, kept across restarts of the game); top scores are answered ranked from them.
using System;
using System.Collections.Generic;
using SA.Foundation.Templates;

public enum UM_ConnectionState
{
	DISCONNECTED,
	CONNECTED,
}

public enum UM_TimeSpan
{
	ALL_TIME,
	WEEK,
	TODAY,
}

public enum UM_CollectionType
{
	GLOBAL,
	FRIENDS,
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public const string LocalPlayerId = "local_player";
	public const string LocalPlayerName = "Player";

	internal class Submission
	{
		public string leaderboardId;
		public string playerId;
		public long score;
		public DateTime time;
	}

	private static readonly List<Submission> submissions = new List<Submission>();
	private static readonly Dictionary<string, string> playerNames = new Dictionary<string, string> { { LocalPlayerId, LocalPlayerName } };
	// Stand-in only: the achievements unlocked while signed in.
	public static readonly HashSet<string> unlockedAchievements = new HashSet<string>();

	public static event Action<UM_LeaderboardResult> ActionScoresListLoaded = delegate { };

	private UM_ConnectionState state = UM_ConnectionState.DISCONNECTED;
	// Stand-in only: how often the service's own views were opened.
	public int leaderBoardsUIShown;
	public int achievementsUIShown;

	public UM_ConnectionState ConnectionSate { get { return state; } }

	// Stand-in only: another player's score on a leaderboard, so rankings have rivals.
	public static void SubmitOtherScore(string leaderboardId, string playerId, string playerName, long score)
	{
		playerNames[playerId] = playerName;
		submissions.Add(new Submission { leaderboardId = leaderboardId, playerId = playerId, score = score, time = DateTime.Now });
	}

	// Stand-in only: forgets every score and achievement.
	public static void ResetStandIn()
	{
		submissions.Clear();
		playerNames.Clear();
		playerNames[LocalPlayerId] = LocalPlayerName;
		unlockedAchievements.Clear();
		ActionScoresListLoaded = delegate { };
	}

	internal static string PlayerName(string playerId)
	{
		return playerNames[playerId];
	}

	public void Connect()
	{
		state = UM_ConnectionState.CONNECTED;
		GooglePlayConnection.Instance.state = GPConnectionState.STATE_CONNECTED;
	}

	public void UnlockAchievement(string id)
	{
		if (state == UM_ConnectionState.CONNECTED) unlockedAchievements.Add(id);
	}

	public void ShowAchievementsUI()
	{
		achievementsUIShown++;
	}

	public void ShowLeaderBoardsUI()
	{
		leaderBoardsUIShown++;
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		if (state != UM_ConnectionState.CONNECTED) return;
		submissions.Add(new Submission { leaderboardId = leaderboardId, playerId = LocalPlayerId, score = score, time = DateTime.Now });
	}

	// Answers at the next frame (a service answers later, not inside the call) through ActionScoresListLoaded; fails when not signed in.
	public void LoadTopScores(string leaderboardId, int count, UM_TimeSpan timeSpan, UM_CollectionType collection)
	{
		if (state != UM_ConnectionState.CONNECTED)
		{
			answers.Enqueue(new UM_LeaderboardResult(false, null));
			return;
		}
		List<Submission> snapshot = submissions.FindAll(s => s.leaderboardId == leaderboardId);
		answers.Enqueue(new UM_LeaderboardResult(true, new UM_Leaderboard(leaderboardId, count, snapshot)));
	}

	private readonly Queue<UM_LeaderboardResult> answers = new Queue<UM_LeaderboardResult>();

	void Update()
	{
		while (answers.Count > 0) ActionScoresListLoaded(answers.Dequeue());
	}
}

public class UM_LeaderboardResult : SA_Result
{
	public UM_LeaderboardResult(bool succeeded, UM_Leaderboard leaderboard) : base(succeeded) { Leaderboard = leaderboard; }

	public UM_Leaderboard Leaderboard { get; private set; }
}

public class UM_Leaderboard
{
	private readonly string id;
	private readonly int count;
	private readonly List<UM_GameServiceManager.Submission> submissions;

	internal UM_Leaderboard(string id, int count, List<UM_GameServiceManager.Submission> submissions)
	{
		this.id = id;
		this.count = count;
		this.submissions = submissions;
	}

	// Rank 1 is the highest; null past the loaded count or the last ranked player.
	public UM_Score GetScore(int rank, UM_TimeSpan timeSpan, UM_CollectionType collection)
	{
		List<UM_Score> ranked = Ranked(timeSpan);
		return rank >= 1 && rank <= count && rank <= ranked.Count ? ranked[rank - 1] : null;
	}

	public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan, UM_CollectionType collection)
	{
		return Ranked(timeSpan).Find(s => s.Player.PlayerId == UM_GameServiceManager.LocalPlayerId);
	}

	// Each player's best score in the time span (the lobby asks for the week and all time); ties keep submission order.
	private List<UM_Score> Ranked(UM_TimeSpan timeSpan)
	{
		DateTime now = DateTime.Now;
		List<string> order = new List<string>();
		Dictionary<string, long> best = new Dictionary<string, long>();
		foreach (var s in submissions)
		{
			if (timeSpan == UM_TimeSpan.WEEK && now - s.time > TimeSpan.FromDays(7)) continue;
			long old;
			if (!best.TryGetValue(s.playerId, out old)) order.Add(s.playerId);
			else if (old >= s.score) continue;
			best[s.playerId] = s.score;
		}
		List<string> ids = new List<string>(order);
		ids.Sort((a, b) => best[a] != best[b] ? best[b].CompareTo(best[a]) : order.IndexOf(a).CompareTo(order.IndexOf(b)));
		List<UM_Score> ranked = new List<UM_Score>();
		for (int i = 0; i < ids.Count; i++)
			ranked.Add(new UM_Score(i + 1, best[ids[i]], new UM_Player(ids[i]), id));
		return ranked;
	}
}

public class UM_Score
{
	public UM_Score(int rank, long score, UM_Player player, string leaderboardId)
	{
		Rank = rank;
		LongScore = score;
		Player = player;
		LeaderboardId = leaderboardId;
	}

	public int Rank { get; private set; }
	public long LongScore { get; private set; }
	public UM_Player Player { get; private set; }
	public string LeaderboardId { get; private set; }
}

public class UM_Player
{
	public UM_Player(string playerId)
	{
		PlayerId = playerId;
	}

	public string PlayerId { get; private set; }
}
