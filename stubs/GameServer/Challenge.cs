// Stand-in for the game server's endless challenge: each player's best score and the ranking by it with
// the rank rewards (59001, under challengeInfo beside the player's best score), a run begun (59004) and
// its result (59003, the encrypted "wave|kills|skill kills"): the run's score (wave × 100 + kills × 10 +
// skill kills × 20) and the ranking, the best score kept.
using System;
using System.Collections.Generic;
using System.Linq;

public static class Challenge
{
    const int Ranked = 10;
    static readonly object[] Awards = { new { rank = "1", award = "100" }, new { rank = "2-3", award = "50" }, new { rank = "4-10", award = "20" } };
    static readonly Dictionary<int, int> best = new Dictionary<int, int>();
    static readonly HashSet<int> running = new HashSet<int>();

    public static Dictionary<string, object> Answer(string cmd, Player me, Dictionary<string, string> form)
    {
        if (me.Row == null) return null;
        int score;
        string text;
        switch (cmd)
        {
            case "59001":
                return Info(best.TryGetValue(me.Id, out score) ? score : 0);
            case "59004":
                running.Add(me.Id);
                return new Dictionary<string, object>();
            case "59003":
                if (!running.Remove(me.Id) || !form.TryGetValue("result", out text))
                    return new Dictionary<string, object> { { "error", "挑战未开始" } };
                int[] run = Players.Decrypt(text).Split('|').Select(int.Parse).ToArray();
                score = run[0] * 100 + run[1] * 10 + run[2] * 20;
                if (!best.ContainsKey(me.Id) || best[me.Id] < score) best[me.Id] = score;
                return Info(score);
        }
        return null;
    }

    static Dictionary<string, object> Info(int score)
    {
        object[] ranking = best.OrderByDescending(kv => kv.Value).ThenBy(kv => kv.Key).Take(Ranked).Select(kv => Players.Find(kv.Key))
            .Select(p => new { player_id = p.Id, nickname = p.Name, level = p.Int("level"), score = best[p.Id] }).ToArray();
        return new Dictionary<string, object>
        {
            { "score", score }, { "challengeInfo", new { challengeRankList = ranking, challengeRankAwardList = Awards } },
        };
    }
}
