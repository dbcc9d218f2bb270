// Stand-in of the LootLocker SDK (LootLocker.Requests) with an in-process stand-in of the game's
// leaderboard server: a guest session for the run, the player's name, each leaderboard's scores
// by member id, and lists sorted by score with ranks. Each answer reaches its callback on a
// later frame, as a network answer does.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace LootLocker.Requests
{
    public class LootLockerResponse
    {
        public bool success;
        public string errorData;
    }

    public class LootLockerGuestSessionResponse : LootLockerResponse { }
    public class PlayerNameResponse : LootLockerResponse { }
    public class LootLockerSubmitScoreResponse : LootLockerResponse { }
    public class LootLockerGetScoreListResponse : LootLockerResponse { public LootLockerLeaderboardMember[] items; }

    public class LootLockerPlayer
    {
        public string name;
    }

    public class LootLockerLeaderboardMember
    {
        public int rank;
        public int score;
        public LootLockerPlayer player;
    }

    /// <summary>The server's state, in this process.</summary>
    public static class LootLockerServer
    {
        internal static int sessionPlayer;
        internal static int lastPlayer;
        internal static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        internal static readonly Dictionary<int, Dictionary<string, (int score, int player)>> boards = new Dictionary<int, Dictionary<string, (int, int)>>();

        /// <summary>Forgets every session, name and score.</summary>
        public static void Reset() { sessionPlayer = 0; names.Clear(); boards.Clear(); }

        internal static T Refused<T>(string why) where T : LootLockerResponse, new() => new T { success = false, errorData = why };
    }

    public static class LootLockerSDKManager
    {
        static void Answer<T>(T response, Action<T> onComplete) => Engine.Later(() => onComplete(response));

        public static void StartGuestSession(Action<LootLockerGuestSessionResponse> onComplete)
        {
            if (LootLockerServer.sessionPlayer == 0) LootLockerServer.sessionPlayer = ++LootLockerServer.lastPlayer;
            Answer(new LootLockerGuestSessionResponse { success = true }, onComplete);
        }

        public static void SetPlayerName(string name, Action<PlayerNameResponse> onComplete)
        {
            int player = LootLockerServer.sessionPlayer;
            if (player == 0) { Answer(LootLockerServer.Refused<PlayerNameResponse>("no session"), onComplete); return; }
            LootLockerServer.names[player] = name;
            Answer(new PlayerNameResponse { success = true }, onComplete);
        }

        public static void SubmitScore(string memberId, int score, int leaderboardId, Action<LootLockerSubmitScoreResponse> onComplete)
        {
            int player = LootLockerServer.sessionPlayer;
            if (player == 0) { Answer(LootLockerServer.Refused<LootLockerSubmitScoreResponse>("no session"), onComplete); return; }
            if (string.IsNullOrEmpty(memberId)) { Answer(LootLockerServer.Refused<LootLockerSubmitScoreResponse>("no member id"), onComplete); return; }
            if (!LootLockerServer.boards.TryGetValue(leaderboardId, out var board))
                LootLockerServer.boards[leaderboardId] = board = new Dictionary<string, (int, int)>();
            if (!board.TryGetValue(memberId, out var old) || score > old.score) board[memberId] = (score, player);
            Answer(new LootLockerSubmitScoreResponse { success = true }, onComplete);
        }

        public static void GetScoreList(int leaderboardId, int count, int after, Action<LootLockerGetScoreListResponse> onComplete)
        {
            if (LootLockerServer.sessionPlayer == 0) { Answer(LootLockerServer.Refused<LootLockerGetScoreListResponse>("no session"), onComplete); return; }
            if (count < 1) { Answer(LootLockerServer.Refused<LootLockerGetScoreListResponse>("count must be at least 1"), onComplete); return; }
            LootLockerServer.boards.TryGetValue(leaderboardId, out var board);
            var items = Ranked(board ?? new Dictionary<string, (int, int)>()).Skip(after).Take(count).ToArray();
            Answer(new LootLockerGetScoreListResponse { success = true, items = items }, onComplete);
        }

        static List<LootLockerLeaderboardMember> Ranked(Dictionary<string, (int score, int player)> board) =>
            board.OrderByDescending(e => e.Value.score).Select((e, i) => new LootLockerLeaderboardMember
            {
                rank = i + 1,
                score = e.Value.score,
                player = new LootLockerPlayer { name = LootLockerServer.names.TryGetValue(e.Value.player, out string n) ? n : "" },
            }).ToList();
    }
}
