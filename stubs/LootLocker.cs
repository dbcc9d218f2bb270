// Stand-in of the LootLocker SDK (LootLocker.Requests) with an in-process stand-in of the game's
// leaderboard server: a guest session for the run, the player's name, each leaderboard's scores
// by member id, and lists sorted by score with ranks. Each answer reaches its callback on a
// later frame, as a network answer does. The guest player's id is kept in PlayerPrefs, and the
// server's state in the file named by LOOTLOCKER_FILE (default lootlocker.server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;

namespace LootLocker.Requests
{
    public class LootLockerResponse
    {
        public bool success;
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

    /// <summary>The server's state: the last player id, the names and each board's scores, kept in a file.</summary>
    public static class LootLockerServer
    {
        internal const string GuestKey = "lootlockerguestplayer";
        internal static int sessionPlayer;
        internal static int lastPlayer;
        internal static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        internal static readonly Dictionary<int, Dictionary<string, (int score, int player)>> boards = new Dictionary<int, Dictionary<string, (int, int)>>();
        static string path;
        static string FilePath => Environment.GetEnvironmentVariable("LOOTLOCKER_FILE") ?? "lootlocker.server";

        /// <summary>Forgets every session, name and score, in its file too.</summary>
        public static void Reset() { File.Delete(FilePath); Load(); }

        /// <summary>Forgets the session and reads the state back from its file, as a start of the program does.</summary>
        public static void Load()
        {
            path = FilePath;
            sessionPlayer = 0; lastPlayer = 0; names.Clear(); boards.Clear();
            if (!File.Exists(path)) return;
            foreach (string[] p in File.ReadAllLines(path).Select(line => line.Split('\t')))
            {
                if (p[0] == "last") lastPlayer = int.Parse(p[1]);
                else if (p[0] == "name") names[int.Parse(p[1])] = Uri.UnescapeDataString(p[2]);
                else if (p[0] == "score") Board(int.Parse(p[1]))[Uri.UnescapeDataString(p[2])] = (int.Parse(p[3]), int.Parse(p[4]));
            }
        }

        internal static void Loaded() { if (path == null) Load(); }

        internal static void Save() => File.WriteAllLines(path, new[] { "last\t" + lastPlayer }
            .Concat(names.Select(n => $"name\t{n.Key}\t{Uri.EscapeDataString(n.Value)}"))
            .Concat(boards.SelectMany(b => b.Value.Select(e => $"score\t{b.Key}\t{Uri.EscapeDataString(e.Key)}\t{e.Value.score}\t{e.Value.player}"))));

        internal static Dictionary<string, (int score, int player)> Board(int id) =>
            boards.TryGetValue(id, out var board) ? board : boards[id] = new Dictionary<string, (int, int)>();

        /// <summary>
        /// A refusal carries only success set to false, unlike the SDK, whose responses also report
        /// a status code and error text.
        /// </summary>
        internal static T Refused<T>() where T : LootLockerResponse, new() => new T { success = false };
    }

    public static class LootLockerSDKManager
    {
        static void Answer<T>(T response, Action<T> onComplete) => Engine.Later(() => onComplete(response));

        public static void StartGuestSession(Action<LootLockerGuestSessionResponse> onComplete)
        {
            LootLockerServer.Loaded();
            if (LootLockerServer.sessionPlayer == 0)
            {
                LootLockerServer.sessionPlayer = PlayerPrefs.GetInt(LootLockerServer.GuestKey, 0);
                if (LootLockerServer.sessionPlayer == 0)
                {
                    LootLockerServer.sessionPlayer = ++LootLockerServer.lastPlayer;
                    PlayerPrefs.SetInt(LootLockerServer.GuestKey, LootLockerServer.sessionPlayer);
                    LootLockerServer.Save();
                }
            }
            // Every call gets a success answer, since nothing here can fail the way a network
            // request can.
            Answer(new LootLockerGuestSessionResponse { success = true }, onComplete);
        }

        public static void SetPlayerName(string name, Action<PlayerNameResponse> onComplete)
        {
            int player = LootLockerServer.sessionPlayer;
            if (player == 0) { Answer(LootLockerServer.Refused<PlayerNameResponse>(), onComplete); return; }
            LootLockerServer.names[player] = name;
            LootLockerServer.Save();
            Answer(new PlayerNameResponse { success = true }, onComplete);
        }

        public static void SubmitScore(string memberId, int score, int leaderboardId, Action<LootLockerSubmitScoreResponse> onComplete)
        {
            int player = LootLockerServer.sessionPlayer;
            if (player == 0 || string.IsNullOrEmpty(memberId)) { Answer(LootLockerServer.Refused<LootLockerSubmitScoreResponse>(), onComplete); return; }
            var board = LootLockerServer.Board(leaderboardId);
            if (!board.TryGetValue(memberId, out var old) || score > old.score) { board[memberId] = (score, player); LootLockerServer.Save(); }
            Answer(new LootLockerSubmitScoreResponse { success = true }, onComplete);
        }

        public static void GetScoreList(int leaderboardId, int count, int after, Action<LootLockerGetScoreListResponse> onComplete)
        {
            if (LootLockerServer.sessionPlayer == 0 || count < 1) { Answer(LootLockerServer.Refused<LootLockerGetScoreListResponse>(), onComplete); return; }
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
