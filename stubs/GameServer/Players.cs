// Stand-in for the game server's players: it learns each player from what their client sends (the
// session, and the player's row, equipped goods and added attributes, DES-encrypted JSON in the
// form fields pi, ei and pa, sent whenever they change) and answers the fight ranks (30017).
// Numbers the client keeps offset by the row's randnum are stored as they really are.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

public class Player
{
    public int Id;
    /// <summary>The row as it really is, and the offset its client keeps it by.</summary>
    public JsonObject Row;
    public int Randnum;
    public JsonArray Equip = new JsonArray();
    public JsonObject Attr = new JsonObject();
    /// <summary>Friends' ids, and the ids of the players asking to be friends.</summary>
    public readonly List<int> Friends = new List<int>(), Applications = new List<int>();
    /// <summary>The last chat line this session has been sent.</summary>
    public int ChatSeen;

    public int Int(string key)
    {
        JsonNode node = Row == null ? null : Row[key];
        int value;
        return node != null && int.TryParse(node.ToString(), out value) ? value : 0;
    }

    public string Name { get { return Row == null || Row["nickname"] == null ? string.Empty : Row["nickname"].ToString(); } }

    /// <summary>Fight power: the main attributes of the row and of the added attributes.</summary>
    public int Power
    {
        get
        {
            int sum = 0;
            foreach (string key in new[] { "hp", "attack", "def", "hit", "dodge", "crit", "ten" })
                sum += Int(key) + (Attr[key] == null ? 0 : int.Parse(Attr[key].ToString()));
            return sum;
        }
    }
}

public static class Players
{
    static readonly string[] BaseFields = { "hp", "def", "hit", "dodge", "crit", "ten", "speed", "attack", "weapon_speed", "att_distan",
        "penetration", "ant_penetration", "bullet_num", "reload_speed", "crit_hurt", "exp_get", "euip_drop", "glod_get", "skill_cd",
        "skill_effct_delay", "skill_tigger", "skill_effect_anti", "tjbq_anti", "wxcfq_anti", "sdq_anti", "jjbq_anti", "cfq_anti", "qjq_anti" };
    static readonly string[] RowFields = BaseFields.Concat(new[] { "level", "cash", "gold", "love", "honour", "energy", "exp" }).ToArray();

    static readonly Dictionary<string, Player> bySession = new Dictionary<string, Player>();
    static readonly List<Player> all = new List<Player>();

    /// <summary>The session's player (a new id on first sight), with what the command carries.</summary>
    public static Player Learn(Dictionary<string, string> form)
    {
        string session;
        if (!form.TryGetValue("session_id", out session)) return null;
        Player p;
        if (!bySession.TryGetValue(session, out p))
        {
            p = new Player { Id = all.Count + 1 };
            bySession[session] = p;
            all.Add(p);
        }
        string text;
        if (form.TryGetValue("pi", out text) && text != string.Empty)
        {
            p.Row = (JsonObject)JsonNode.Parse(Decrypt(text));
            p.Randnum = p.Int("randnum");
            Plain(p.Row, RowFields, p.Randnum);
        }
        if (form.TryGetValue("ei", out text) && text != string.Empty)
            p.Equip = (JsonArray)JsonNode.Parse(Decrypt(text));
        if (form.TryGetValue("pa", out text) && text != string.Empty)
        {
            p.Attr = (JsonObject)JsonNode.Parse(Decrypt(text));
            Plain(p.Attr, BaseFields, p.Randnum);
        }
        return p;
    }

    /// <summary>The players whose row the server has.</summary>
    public static IEnumerable<Player> Known { get { return all.Where(p => p.Row != null); } }

    public static Player Find(int id)
    {
        return id > 0 && id <= all.Count && all[id - 1].Row != null ? all[id - 1] : null;
    }

    static void Plain(JsonObject row, string[] fields, int randnum)
    {
        foreach (string key in fields)
            if (row[key] != null)
                row[key] = int.Parse(row[key].ToString()) - randnum;
        row.Remove("randnum");
    }

    public static string Decrypt(string hex)
    {
        using (DES des = DES.Create())
        {
            des.Key = des.IV = Encoding.ASCII.GetBytes("CHANGEME");
            return Encoding.UTF8.GetString(des.DecryptCbc(Convert.FromHexString(hex), des.IV));
        }
    }

    /// <summary>A player's userinfo: the row with the id, added attributes and equipped goods.</summary>
    public static JsonObject UserInfo(Player p)
    {
        JsonObject info = (JsonObject)p.Row.DeepClone();
        info["id"] = p.Id;
        info["addtion_attribute"] = p.Attr.DeepClone();
        info["goods"] = p.Equip.DeepClone();
        return info;
    }

    public static Dictionary<string, object> Answer(string cmd, Player me)
    {
        if (cmd != "30017" || me.Row == null) return null;
        // fight ranks: the friends (with oneself) and everyone, by fight power
        List<Player> world = Known.OrderByDescending(p => p.Power).ToList();
        List<Player> friends = world.Where(p => p == me || me.Friends.Contains(p.Id)).ToList();
        return new Dictionary<string, object>
        {
            { "ffriendList", friends.Select(RankRow).ToArray() }, { "worldList", world.Select(RankRow).ToArray() },
            { "myFData", me.Power }, { "myFriendRank", friends.IndexOf(me) + 1 }, { "myWorldRank", world.IndexOf(me) + 1 },
        };
    }

    static object RankRow(Player p)
    {
        return new { player_id = p.Id, nickname = p.Name, level = p.Int("level"), career = p.Int("career"), arena_score = p.Power, vip = p.Int("vip") };
    }
}
