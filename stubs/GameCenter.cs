// Stand-in for Game Center (Social, IScore): the local player signs in; each leaderboard keeps its best score.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser = new();
        private static Dictionary<string, long> best = new();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            // Keeps the higher score per board in memory and always reports success. On a device
            // the platform call can fail.
            best[board] = Math.Max(score, best.GetValueOrDefault(board));
            callback(true);
        }

        public static void LoadScores(string board, Action<IScore[]> callback) =>
            callback(best.Where(b => b.Key == board).Select(b => new Score(b.Value)).ToArray());

        public class LocalUser
        {
            public bool authenticated;
            public string userName;
            public string id;

            public void Authenticate(Action<bool> callback)
            {
                userName = Environment.UserName;
                id = "local:" + userName;
                callback(authenticated = true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
        long value { get; }
    }

    public record Score(long value) : IScore;
}
