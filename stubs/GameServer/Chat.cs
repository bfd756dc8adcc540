// Stand-in for the game server's chat and notices: players' lines (15501), the lottery's notices of a
// rare win with the goods won (30006), each session sent the lines it has not had yet (15500, 15501:
// the last 50 at most, in the shape SCMD15500 reads), and a notice's goods (30002).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public static class Chat
{
    const int Kept = 50;
    /// <summary>The lines in order; a line's number is its index + 1.</summary>
    static readonly List<Dictionary<string, object>> lines = new List<Dictionary<string, object>>();
    static readonly List<JsonNode> goods = new List<JsonNode>();

    public static Dictionary<string, object> Answer(string cmd, Player me, Dictionary<string, string> form)
    {
        string text;
        switch (cmd)
        {
            case "15501": // a player's line
                Add(me, 1, form.TryGetValue("content", out text) ? text : string.Empty, string.Empty);
                return Unseen(me);
            case "15500":
                return Unseen(me);
            case "30006": // a notice of a rare lottery win, with the goods' row
                JsonNode row = JsonNode.Parse(form.TryGetValue("goods", out text) && text != string.Empty ? text : "{}");
                goods.Add(row);
                Add(me, 0, form.TryGetValue("content", out text) ? text : string.Empty, (row["goods_id"] ?? 0) + "|" + goods.Count);
                return new Dictionary<string, object>();
            case "30002": // the goods of a notice
                int gid;
                if (!form.TryGetValue("gid", out text) || !int.TryParse(text, out gid) || gid < 1 || gid > goods.Count)
                    return new Dictionary<string, object> { { "error", "物品不存在" } };
                return new Dictionary<string, object> { { "goodsInfo", goods[gid - 1] } };
        }
        return null;
    }

    static void Add(Player me, int type, string content, string goodsinfo)
    {
        lines.Add(new Dictionary<string, object>
        {
            { "type", type }, { "uid", me.Id }, { "nickname", me.Name }, { "vip", me.Int("vip") }, { "content", content }, { "goodsinfo", goodsinfo },
        });
    }

    static Dictionary<string, object> Unseen(Player me)
    {
        int from = Math.Max(me.ChatSeen, lines.Count - Kept);
        me.ChatSeen = lines.Count;
        return new Dictionary<string, object> { { "chat", lines.Skip(from).ToArray() } };
    }
}
