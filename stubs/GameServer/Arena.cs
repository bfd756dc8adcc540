// Stand-in for the game server's arena: every player the server knows takes part, with an arena score
// (1000 at first), ranked by it. The arena's data (49003): the opponents nearest the player's rank, the
// top of the ranks, the fights the player was challenged in (revenge while not won back), the rank
// rewards, the fight's length and the wait before a new opponent list (49006); the challenges left
// (49007, one comes back every RestoreSeconds up to Challenges); a challenge (49002: the opponent's
// userinfo and the fight's id, refused with no challenge left); a result (49004, the encrypted
// "fight id|1 won, 2 lost"): the scores and honour gained, the new rank. Every arena answer tells the
// challenges left (challenge_num) and the seconds until the next comes back (challenge_time).
using System;
using System.Collections.Generic;
using System.Linq;

public static class Arena
{
    /// <summary>The challenges a player has when all have come back (the server's third argument).</summary>
    public static int Challenges = 10;
    const int RestoreSeconds = 1800, FreshSeconds = 300, FightMinutes = 2, Shown = 3, Ranked = 20;
    static readonly object[] Awards = { new { rank = "1", award = "5000" }, new { rank = "2-3", award = "3000" }, new { rank = "4-10", award = "1000" } };

    class Fighter
    {
        public int Score = 1000, Left = Challenges;
        public DateTime RestoreFrom, FreshAt;
        public List<int> Opponents = new List<int>(), Beaten = new List<int>();
        /// <summary>The fights the player was challenged in: record id, challenger, 1 lost / 2 won back / 0 held.</summary>
        public List<int[]> Records = new List<int[]>();
    }

    static readonly Dictionary<int, Fighter> fighters = new Dictionary<int, Fighter>();
    /// <summary>The fights begun, by id - 1: challenger, opponent, the record a revenge answers (0 none); null once submitted.</summary>
    static readonly List<int[]> fights = new List<int[]>();
    static int records;

    static Fighter Of(Player p)
    {
        Fighter f;
        if (!fighters.TryGetValue(p.Id, out f)) fighters[p.Id] = f = new Fighter();
        return f;
    }

    static List<Player> Ranking()
    {
        return Players.Known.OrderByDescending(p => Of(p).Score).ThenBy(p => p.Id).ToList();
    }

    public static Dictionary<string, object> Answer(string cmd, Player me, Dictionary<string, string> form)
    {
        if (!cmd.StartsWith("490") || me.Row == null) return null;
        Fighter mine = Of(me);
        DateTime now = DateTime.UtcNow;
        for (; mine.Left < Challenges && now >= mine.RestoreFrom.AddSeconds(RestoreSeconds); mine.RestoreFrom = mine.RestoreFrom.AddSeconds(RestoreSeconds))
            mine.Left++;
        Dictionary<string, object> answer;
        switch (cmd)
        {
            case "49003":
                if (mine.Opponents.Count == 0) Pick(me);
                List<Player> ranking = Ranking();
                answer = new Dictionary<string, object>
                {
                    { "challengeList", OpponentRows(mine) }, { "rankList", ranking.Take(Ranked).Select(p => Row(p, 0, 0)).ToArray() },
                    { "fightList", mine.Records.Select(r => Row(Players.Find(r[1]), r[0], r[2])).ToArray() }, { "areanRankAwardList", Awards },
                    { "fightTime", FightMinutes }, { "freshTime", Wait(mine.FreshAt) }, { "arena_rank", ranking.IndexOf(me) + 1 }, { "arena_score", mine.Score },
                };
                break;
            case "49006": // a new opponent list, once the wait is over
                if (now >= mine.FreshAt)
                {
                    Pick(me);
                    mine.FreshAt = now.AddSeconds(FreshSeconds);
                }
                answer = new Dictionary<string, object> { { "challengeList", OpponentRows(mine) }, { "freshTime", Wait(mine.FreshAt) } };
                break;
            case "49007":
                answer = new Dictionary<string, object>();
                break;
            case "49002":
                answer = Challenge(me, mine, form);
                break;
            case "49004":
                answer = Result(me, mine, form);
                break;
            default:
                return null;
        }
        answer["challenge_num"] = mine.Left;
        answer["challenge_time"] = mine.Left < Challenges ? Wait(mine.RestoreFrom.AddSeconds(RestoreSeconds)) : 0;
        return answer;
    }

    static int Wait(DateTime until)
    {
        return Math.Max(0, (int)Math.Ceiling((until - DateTime.UtcNow).TotalSeconds));
    }

    static int Field(Dictionary<string, string> form, string key)
    {
        string text;
        int value;
        return form.TryGetValue(key, out text) && int.TryParse(text, out value) ? value : 0;
    }

    /// <summary>The players ranked nearest, those not in the last list first.</summary>
    static void Pick(Player me)
    {
        Fighter mine = Of(me);
        List<Player> ranking = Ranking();
        int at = ranking.IndexOf(me);
        List<int> near = ranking.Where(p => p != me).OrderBy(p => Math.Abs(ranking.IndexOf(p) - at)).Select(p => p.Id).ToList();
        mine.Opponents = near.Where(id => !mine.Opponents.Contains(id)).Concat(near.Where(mine.Opponents.Contains)).Take(Shown).ToList();
        mine.Beaten.Clear();
    }

    static object[] OpponentRows(Fighter mine)
    {
        return mine.Opponents.Select(id => Row(Players.Find(id), 0, 0, mine.Beaten.Contains(id) ? 1 : 0)).ToArray();
    }

    static object Row(Player p, int id, int win, int state = 0)
    {
        return new { id, player_id = p.Id, nickname = p.Name, level = p.Int("level"), career = p.Int("career"), arena_score = Of(p).Score, vip = p.Int("vip"), state, win };
    }

    static Dictionary<string, object> Error(string text)
    {
        return new Dictionary<string, object> { { "error", text } };
    }

    static Dictionary<string, object> Challenge(Player me, Fighter mine, Dictionary<string, string> form)
    {
        Player other = Players.Find(Field(form, "uid"));
        if (other == null || other == me) return Error("该玩家不存在");
        if (mine.Left <= 0) return Error("今日挑战次数已用完");
        if (mine.Left == Challenges) mine.RestoreFrom = DateTime.UtcNow;
        mine.Left--;
        fights.Add(new[] { me.Id, other.Id, Field(form, "fid") });
        return new Dictionary<string, object> { { "userinfo", Players.UserInfo(other) }, { "arena_id", fights.Count } };
    }

    static Dictionary<string, object> Result(Player me, Fighter mine, Dictionary<string, string> form)
    {
        string text;
        string[] result = (form.TryGetValue("result", out text) ? Players.Decrypt(text) : "0|0").Split('|');
        int id = int.Parse(result[0]);
        int[] fight = id > 0 && id <= fights.Count ? fights[id - 1] : null;
        if (fight == null || fight[0] != me.Id) return Error("战斗不存在");
        fights[id - 1] = null;
        Player other = Players.Find(fight[1]);
        bool won = result[1] == "1";
        int gain = won ? 20 : -10, theirs = won ? -10 : 10, honour = won ? 20 : 5;
        mine.Score += gain;
        Of(other).Score += theirs;
        Of(other).Records.Add(new[] { ++records, me.Id, won ? 1 : 0 });
        if (won)
        {
            mine.Beaten.Add(other.Id);
            foreach (int[] record in mine.Records.Where(r => r[0] == fight[2] && r[2] == 1))
                record[2] = 2;
        }
        return new Dictionary<string, object>
        {
            { "result", won ? 1 : 2 }, { "getScore", gain }, { "getHonour", honour }, { "getScore1", theirs }, { "getHonour1", 0 },
            { "arena_rank", Ranking().IndexOf(me) + 1 }, { "arena_score", mine.Score },
        };
    }
}
