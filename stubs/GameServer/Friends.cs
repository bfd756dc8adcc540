// Stand-in for the game server's friends: the friend panel and its lists (15600, 15601), the search by
// name (15602), asking (15603), agreeing (15604), refusing or deleting (15605), a player's userinfo
// (15606), the friends to take into a stage (30013) and their fighters (30015). The lists answer in
// the shapes SCMD15600 reads: friend, friend_recommond and friend_apply.
using System;
using System.Collections.Generic;
using System.Linq;

public static class Friends
{
    /// <summary>When each friend last fought beside a player: (player, friend) → time.</summary>
    static readonly Dictionary<(int, int), DateTime> helped = new Dictionary<(int, int), DateTime>();
    static readonly TimeSpan HelpAgain = TimeSpan.FromHours(24);

    public static Dictionary<string, object> Answer(string cmd, Player me, Dictionary<string, string> form)
    {
        if (me.Row == null) return null; // only a player the server knows takes part
        string text;
        int uid = form.TryGetValue("uid", out text) && int.TryParse(text, out uid) ? uid : 0;
        Player other = Players.Find(uid);
        switch (cmd)
        {
            case "15600":
                Dictionary<string, object> panel = Lists(me);
                panel["friend_recommond"] = Players.Known.Where(p => p != me && !me.Friends.Contains(p.Id)).Take(10).Select(FoundRow).ToArray();
                return panel;
            case "15601":
                return new Dictionary<string, object> { { "friend_apply", Waiting(me) } };
            case "15602":
                string name = form.TryGetValue("nickname", out text) ? text.Trim() : string.Empty;
                return new Dictionary<string, object> { { "friend_recommond", Players.Known.Where(p => name != string.Empty && p.Name.Contains(name)).Select(FoundRow).ToArray() } };
            case "15603":
                if (other == null) return Error("该玩家不存在");
                if (other == me) return Error("不能添加自己为好友");
                if (me.Friends.Contains(other.Id)) return Error("对方已经是你的好友");
                if (!other.Applications.Contains(me.Id)) other.Applications.Add(me.Id);
                return new Dictionary<string, object> { { "info", "好友申请已发送" } };
            case "15604":
                if (other == null || !me.Applications.Contains(other.Id)) return Error("好友申请不存在");
                me.Applications.Remove(other.Id);
                other.Applications.Remove(me.Id);
                me.Friends.Add(other.Id);
                other.Friends.Add(me.Id);
                return Lists(me);
            case "15605":
                me.Applications.Remove(uid);
                if (other != null && me.Friends.Remove(other.Id)) other.Friends.Remove(me.Id);
                return Lists(me);
            case "15606":
                if (other == null) return Error("该玩家不存在");
                return new Dictionary<string, object> { { "userinfo", Players.UserInfo(other) } };
            case "30013":
                return new Dictionary<string, object> { { "friend", me.Friends.Select(id => FriendRow(me, Players.Find(id))).ToArray() } };
            case "30015":
                List<object> fighters = new List<object>();
                foreach (string id in (form.TryGetValue("friendList", out text) ? text : string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    Player friend = Players.Find(int.Parse(id));
                    if (friend == null || !me.Friends.Contains(friend.Id)) continue;
                    helped[(me.Id, friend.Id)] = DateTime.UtcNow;
                    fighters.Add(new Dictionary<string, object> { { "userinfo", Players.UserInfo(friend) } });
                }
                return new Dictionary<string, object> { { "playerList", fighters } };
        }
        return null;
    }

    static Dictionary<string, object> Error(string text)
    {
        return new Dictionary<string, object> { { "error", text } };
    }

    /// <summary>The whole friend and application lists (empty ones too).</summary>
    static Dictionary<string, object> Lists(Player me)
    {
        return new Dictionary<string, object>
        {
            { "friend", me.Friends.Select(id => FriendRow(me, Players.Find(id))).ToArray() },
            { "friend_apply", Waiting(me) },
        };
    }

    /// <summary>The players asking to be friends.</summary>
    public static object[] Waiting(Player me)
    {
        return me.Applications.Select(Players.Find).Select(ApplyRow).ToArray();
    }

    static object FriendRow(Player me, Player p)
    {
        DateTime last;
        int wait = helped.TryGetValue((me.Id, p.Id), out last) ? (int)Math.Max(0, (last + HelpAgain - DateTime.UtcNow).TotalSeconds) : 0;
        return new { friend_id = p.Id, sex = p.Int("sex"), nickname = p.Name, level = p.Int("level"), arena_score = p.Int("arena_score"), vip = p.Int("vip"), flight_time = wait, state = 0 };
    }

    static object FoundRow(Player p)
    {
        return new { id = p.Id, nickname = p.Name, level = p.Int("level"), arena_score = p.Int("arena_score"), vip = p.Int("vip") };
    }

    static object ApplyRow(Player p)
    {
        return new { player_id = p.Id, nickname = p.Name, level = p.Int("level"), arena_score = p.Int("arena_score"), state = 0, vip = p.Int("vip") };
    }
}
