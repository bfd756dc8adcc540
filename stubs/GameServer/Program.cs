// Stand-in for FightCorpse's HTTP game server: a plain server on 127.0.0.1 that answers the
// commands the client posts (`?c=<module>&cmd=<number>`, form fields) in the JSON shapes the
// client's parsers read, with its state in memory. A player's session (the form's session_id) ends
// when it has been idle longer than the offline interval; the next command then answers NOT_LOGIN
// (the home screen's notice poll, 15500, is no player's doing: it neither keeps nor ends a session).
// Every other answer tells the session its player id (top-level pid). The players, their friends
// and the chat live in Players.cs, Friends.cs and Chat.cs, the arena and the endless challenge in Arena.cs
// and Challenge.cs; each part answers its own commands.
// Start: dotnet run --project stubs/GameServer -- [port] [offline interval in seconds, default 300]
//   [arena challenges a player has, default 10]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

public static class GameServer
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8650;
        offlineSeconds = args.Length > 1 ? double.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 300;
        if (args.Length > 2) Arena.Challenges = int.Parse(args[2]);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("game server on 127.0.0.1:" + port);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            Dictionary<string, string> form = ReadForm(context.Request);
            string cmd = context.Request.QueryString["cmd"] ?? string.Empty;
            byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(Answer(cmd, form)));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    static double offlineSeconds;
    static readonly Dictionary<string, DateTime> lastSeen = new Dictionary<string, DateTime>();

    /// <summary>Keeps the session alive; false when it had been idle past the offline interval.</summary>
    static bool Touch(Dictionary<string, string> form)
    {
        string session;
        if (!form.TryGetValue("session_id", out session)) return true;
        DateTime last;
        bool alive = !lastSeen.TryGetValue(session, out last) || (DateTime.UtcNow - last).TotalSeconds <= offlineSeconds;
        if (alive) lastSeen[session] = DateTime.UtcNow;
        else lastSeen.Remove(session);
        return alive;
    }

    static Dictionary<string, string> ReadForm(HttpListenerRequest request)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        if (!request.HasEntityBody) return form;
        string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=', 2);
            form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
        }
        return form;
    }

    static object Answer(string cmd, Dictionary<string, string> form)
    {
        if (cmd != "20001" && cmd != "15500" && !Touch(form))
            return new Dictionary<string, object> { { "error", "NOT_LOGIN" } };
        if (cmd == "20001") // version and the server list
            return new Dictionary<string, object>
            {
                { "version", "1.0.0" },
                { "servers", new object[]
                    {
                        new { id = 1, sn = 1, name = "风暴要塞", state = 1, isnew = 0 },
                        new { id = 2, sn = 2, name = "烈焰峡谷", state = 2, isnew = 1 },
                    } },
            };
        Player me = Players.Learn(form);
        if (me == null)
            return new Dictionary<string, object> { { "error", "" } };
        Dictionary<string, object> answer = Players.Answer(cmd, me) ?? Friends.Answer(cmd, me, form)
            ?? Chat.Answer(cmd, me, form) ?? Arena.Answer(cmd, me, form) ?? Challenge.Answer(cmd, me, form) ?? new Dictionary<string, object> { { "error", "" } };
        answer["pid"] = me.Id;
        if (!answer.ContainsKey("friend_apply") && me.Applications.Count > 0) // the applications waiting, as every answer brings them
            answer["friend_apply"] = Friends.Waiting(me);
        return answer;
    }
}
