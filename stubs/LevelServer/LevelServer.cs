// Stands in for the game's level-sharing server (what LevelSharer.cs and UploadScores.cs talk to): plain, small, data in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public class Level
{
    public string Name, Maker, Gold, Silver, Bronze; // medal times kept as the strings the client sent
    public string File;                             // uploaded text ("static?physics"), null until uploadFile
    public int MakerAid, Downloads, RatingSum, RatingCount, Order;
    public double AverageRating => RatingCount == 0 ? 0 : (double)RatingSum / RatingCount;
}

public class User
{
    public int Aid;
    public string Tid, Username, Email; // Username null until register.php
}

public class ScoreBackup
{
    public string Aid, FileName, Text;
}

public class LevelServer
{
    public const string DefaultSecret = "SECRET_KEY_PLACEHOLDER"; // LevelSharer.secretKey
    public const string DefaultSaveSecret = "YOUR_SECRET_KEY";    // UploadScores.secretKey
    public const int FirstPageSize = 100, PageSize = 20, SearchMax = 100;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    readonly object gate = new object();
    readonly Dictionary<string, Level> levels = new Dictionary<string, Level>(StringComparer.Ordinal);
    readonly Dictionary<int, User> users = new Dictionary<int, User>();
    readonly Dictionary<string, ScoreBackup> backups = new Dictionary<string, ScoreBackup>();
    int nextAid = 1, nextOrder = 1;
    HttpListener listener;
    Thread loop;

    public int Port { get; }
    public string Secret { get; }
    public string SaveSecret { get; }
    /// <summary>null: any version the client sends is accepted; else only this one ("1.3.5", a leading 'f' ignored).</summary>
    public string RequiredVersion { get; set; }
    public IReadOnlyDictionary<string, Level> Levels => levels;
    public IReadOnlyDictionary<int, User> Users => users;
    public IReadOnlyDictionary<string, ScoreBackup> ScoreBackups => backups;
    public object SyncRoot => gate;

    /// <param name="port">0 picks a free port.</param>
    /// <param name="secret">hash secret of LevelSharer endpoints; null: env LEVELSERVER_SECRET, else DefaultSecret.</param>
    /// <param name="saveSecret">hash secret of uploadSave.php; null: env LEVELSERVER_SAVE_SECRET, else DefaultSaveSecret.</param>
    public LevelServer(int port, string secret = null, string saveSecret = null)
    {
        Port = port == 0 ? FreePort() : port;
        Secret = secret ?? Environment.GetEnvironmentVariable("LEVELSERVER_SECRET") ?? DefaultSecret;
        SaveSecret = saveSecret ?? Environment.GetEnvironmentVariable("LEVELSERVER_SAVE_SECRET") ?? DefaultSaveSecret;
    }

    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    public static string Md5(string s)
    {
        var sb = new StringBuilder();
        foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(s))) sb.Append(b.ToString("x2"));
        return sb.ToString();
    }

    public void Start()
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener.Start();
        loop = new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; } // stopped
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }) { IsBackground = true, Name = "LevelServer" };
        loop.Start();
    }

    public void Stop()
    {
        if (listener == null) return;
        try { listener.Stop(); listener.Close(); } catch (Exception) { }
        loop?.Join(2000);
        listener = null;
    }

    // ---- seeding helpers for tests ----
    public int AddUser(string tid, string username = null, string email = "")
    {
        lock (gate)
        {
            int aid = nextAid++;
            users[aid] = new User { Aid = aid, Tid = tid, Username = username, Email = email };
            return aid;
        }
    }

    public Level AddLevel(string name, string maker, string gold, string silver, string bronze, string file = null,
        int downloads = 0, int ratingSum = 0, int ratingCount = 0, int makerAid = 0)
    {
        lock (gate)
        {
            var l = new Level { Name = name, Maker = maker, Gold = gold, Silver = silver, Bronze = bronze, File = file,
                Downloads = downloads, RatingSum = ratingSum, RatingCount = ratingCount, MakerAid = makerAid, Order = nextOrder++ };
            levels[name] = l;
            return l;
        }
    }

    // ---- HTTP plumbing ----
    void Serve(HttpListenerContext ctx)
    {
        var req = ctx.Request;
        string raw = req.RawUrl ?? "/";
        int scheme = raw.IndexOf("://", StringComparison.Ordinal);
        if (scheme >= 0) { int s = raw.IndexOf('/', scheme + 3); raw = s < 0 ? "/" : raw.Substring(s); }
        int qi = raw.IndexOf('?');
        string path = Uri.UnescapeDataString(qi < 0 ? raw : raw.Substring(0, qi));
        var query = ParseQuery(qi < 0 ? "" : raw.Substring(qi + 1));
        byte[] body = Array.Empty<byte>();
        if (req.HasEntityBody)
            using (var ms = new MemoryStream()) { req.InputStream.CopyTo(ms); body = ms.ToArray(); }

        int status;
        string reply;
        try
        {
            lock (gate) (status, reply) = Route(req.HttpMethod, path, query, req.ContentType, body);
        }
        catch (Exception e) { status = 500; reply = "error/" + e.Message; }

        string shown = reply.Replace("\r", "").Replace("\n", "\\n");
        if (shown.Length > 160) shown = shown.Substring(0, 160) + "...";
        Console.WriteLine(req.HttpMethod + " " + raw + " -> " + (status == 200 ? "" : status + " ") + shown);
        try
        {
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
        }
        catch (Exception) { }
    }

    /// Values arrive un-encoded except what the HTTP layer escaped: unescape %XX, keep '+' as is.
    static Dictionary<string, string> ParseQuery(string q)
    {
        var d = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (string pair in q.Split('&'))
        {
            if (pair.Length == 0) continue;
            int eq = pair.IndexOf('=');
            string k = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
            d[k] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
        }
        return d;
    }

    /// multipart/form-data parts by field name: (filename or null, bytes).
    static Dictionary<string, (string FileName, byte[] Data)> ParseMultipart(string contentType, byte[] body)
    {
        var parts = new Dictionary<string, (string, byte[])>(StringComparer.Ordinal);
        var m = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
        if (!m.Success) return parts;
        string text = Encoding.Latin1.GetString(body); // byte-for-byte, so offsets map back to bytes
        foreach (string chunk in text.Split("--" + m.Groups[1].Value))
        {
            int he = chunk.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (chunk.StartsWith("--") || he < 0) continue;
            string headers = chunk.Substring(0, he);
            string content = chunk.Substring(he + 4);
            if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
            var name = Regex.Match(headers, "\\bname=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            var file = Regex.Match(headers, "\\bfilename=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            if (name.Success)
                parts[name.Groups[1].Value] = (file.Success ? Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(file.Groups[1].Value)) : null,
                    Encoding.Latin1.GetBytes(content));
        }
        return parts;
    }

    static string Get(Dictionary<string, string> q, string k) => q.TryGetValue(k, out var v) ? v : "";

    /// The client's hash: md5(values concatenated in its order + secret), lowercase hex.
    static bool HashOk(Dictionary<string, string> q, string secret, params string[] keys)
    {
        string expected = Md5(string.Concat(keys.Select(k => Get(q, k))) + secret);
        return string.Equals(Get(q, "hash"), expected, StringComparison.OrdinalIgnoreCase);
    }

    static bool TryAid(string s, out int aid)
    {
        aid = 0;
        if (!double.TryParse(s, NumberStyles.Float, Inv, out double d) || d != Math.Floor(d) || d < 1 || d > int.MaxValue) return false;
        aid = (int)d;
        return true;
    }

    static bool BadName(string n) => string.IsNullOrEmpty(n) || n.IndexOfAny(new[] { '/', '?', '\n', '\r' }) >= 0;
    static bool IsTime(string s) => float.TryParse(s, NumberStyles.Float, Inv, out _);
    // Rounded to two places with trailing zeros dropped ("4", "3.5", "3.25"): the client pads the short forms.
    static string Rating(Level l) => Math.Round(l.AverageRating, 2).ToString("0.##", Inv);
    static string FullRecord(Level l) =>
        $"{l.Name}?{Rating(l)}?{l.Maker}?{l.Downloads}?{l.Gold}?{l.Silver}?{l.Bronze}?{l.RatingCount}/";
    static string ShortRecord(Level l) => $"{l.Name}?{Rating(l)}?{l.Downloads}?{l.RatingCount}/";

    /// "rated": average desc; "downloads": downloads desc; "new": newest first. Ties: older upload first.
    List<Level> Ranked(string kind)
    {
        var all = levels.Values;
        if (kind == "new") return all.OrderByDescending(l => l.Order).ToList();
        if (kind == "downloads") return all.OrderByDescending(l => l.Downloads).ThenBy(l => l.Order).ToList();
        return all.OrderByDescending(l => l.AverageRating).ThenByDescending(l => l.RatingCount).ThenBy(l => l.Order).ToList();
    }

    static readonly Dictionary<string, string> ListKinds = new Dictionary<string, string>
    {
        ["/Trials/generated/TopRated.txt"] = "rated", ["/Trials/generated/NewDownloads.txt"] = "new",
        ["/Trials/generated/TopDownloaded.txt"] = "downloads",
        ["/Trials/Levels/getTopRatedDownloads.php"] = "rated", ["/Trials/Levels/getNewDownloads.php"] = "new",
        ["/Trials/Levels/getTopDDownloads.php"] = "downloads",
    };

    (int, string) Route(string method, string path, Dictionary<string, string> q, string contentType, byte[] body)
    {
        const string uploads = "/Trials/Levels/Uploads/";
        if (path.StartsWith(uploads, StringComparison.Ordinal) && path.EndsWith(".txt", StringComparison.Ordinal))
        {
            string n = path.Substring(uploads.Length, path.Length - uploads.Length - 4);
            return levels.TryGetValue(n, out var lv) && lv.File != null ? (200, lv.File) : (404, "not found");
        }
        if (ListKinds.TryGetValue(path, out string kind))
        {
            if (path.EndsWith(".txt", StringComparison.Ordinal))
                return (200, string.Concat(Ranked(kind).Take(FirstPageSize).Select(FullRecord)));
            int start = int.TryParse(Get(q, "startLevel"), NumberStyles.Integer, Inv, out int s) && s > 1 ? s : 1; // 1-based rank
            return (200, string.Concat(Ranked(kind).Skip(start - 1).Take(PageSize).Select(ShortRecord)));
        }

        string name;
        Level level;
        switch (path)
        {
            case "/Trials/Levels/checkVersion.php":
            {
                if (!HashOk(q, Secret, "version")) return (200, "error/hash"); // neither true nor false: "could not connect"
                string v = Get(q, "version").TrimStart('f');
                if (RequiredVersion != null && v != RequiredVersion.TrimStart('f')) return (200, "false/" + RequiredVersion.TrimStart('f'));
                return (200, "true/" + v);
            }
            case "/Trials/Levels/getID.php":
            {
                if (!HashOk(q, Secret, "tid")) return (403, "false/hash"); // client float.Parses the body: no text failure exists
                string tid = Get(q, "tid");
                if (tid.Length == 0) return (400, "false/tid");
                int aid = nextAid++;
                users[aid] = new User { Aid = aid, Tid = tid };
                return (200, aid.ToString(Inv));
            }
            case "/Trials/Levels/checkID.php":
            {
                if (!HashOk(q, Secret, "tid")) return (200, "error/hash"); // not logged in, no new id
                return TryAid(Get(q, "aid"), out int aid) && users.TryGetValue(aid, out var u) && u.Tid == Get(q, "tid")
                    ? (200, "true/" + (u.Username ?? "")) : (200, "false/");
            }
            case "/Trials/Levels/register.php":
            {
                if (!HashOk(q, Secret, "tid", "username2", "aid", "email")) return (200, "false/hash");
                name = Get(q, "username2");
                if (!TryAid(Get(q, "aid"), out int aid) || !users.TryGetValue(aid, out var u)) return (200, "error/unknown id");
                if (name.Length < 2 || BadName(name) || users.Values.Any(o => o.Aid != aid &&
                        string.Equals(o.Username, name, StringComparison.OrdinalIgnoreCase)))
                    return (200, "false/" + name); // client: "<name> taken"
                u.Tid = Get(q, "tid");
                u.Username = name;
                u.Email = Get(q, "email");
                return (200, "true/" + name);
            }
            case "/Trials/Levels/uploadStats.php":
            {
                if (!HashOk(q, Secret, "levelName", "aid", "bronze", "silver", "gold")) return (200, "false/hash");
                name = Get(q, "levelName");
                if (BadName(name)) return (200, "false/" + name);
                if (!TryAid(Get(q, "aid"), out int aid) || !users.TryGetValue(aid, out var u) || u.Username == null)
                    return (200, "error/not registered");
                if (!IsTime(Get(q, "gold")) || !IsTime(Get(q, "silver")) || !IsTime(Get(q, "bronze"))) return (200, "error/times");
                if (levels.TryGetValue(name, out level) && level.MakerAid != aid) return (200, "false/" + name); // "<name> taken"
                if (level == null) levels[name] = level = new Level { Name = name, MakerAid = aid, Order = nextOrder++ };
                level.Maker = u.Username;
                level.Gold = Get(q, "gold");
                level.Silver = Get(q, "silver");
                level.Bronze = Get(q, "bronze");
                return (200, "true/ok");
            }
            case "/Trials/Levels/uploadFile.php":
            {
                if (!ParseMultipart(contentType, body).TryGetValue("file", out var f) || f.FileName == null) return (200, "nofile?false");
                name = f.FileName.EndsWith(".txt", StringComparison.Ordinal) ? f.FileName.Substring(0, f.FileName.Length - 4) : f.FileName;
                if (!levels.TryGetValue(name, out level)) return (200, "nolevel?false"); // uploadStats must come first
                level.File = Encoding.UTF8.GetString(f.Data);
                return (200, "saved?true");
            }
            case "/Trials/Levels/uploadSave.php":
            {
                if (!HashOk(q, SaveSecret, "aid")) return (200, "hash?false");
                if (!ParseMultipart(contentType, body).TryGetValue("file", out var f)) return (200, "nofile?false");
                string aid = Get(q, "aid");
                backups[aid] = new ScoreBackup { Aid = aid, FileName = f.FileName, Text = Encoding.UTF8.GetString(f.Data) };
                return (200, "ok?true");
            }
            case "/Trials/Levels/getSearchDownloads.php":
            {
                if (!HashOk(q, Secret, "searchterm")) return (200, ""); // empty list ("No Results Found")
                string term = Get(q, "searchterm");
                return (200, string.Concat(Ranked("rated").Where(l => l.Name.Contains(term, StringComparison.OrdinalIgnoreCase))
                    .Take(SearchMax).Select(ShortRecord)));
            }
            case "/Trials/Levels/getLevelStats.php":
                if (!HashOk(q, Secret, "levelName")) return (200, "false/hash");
                name = Get(q, "levelName");
                return levels.TryGetValue(name, out level)
                    ? (200, $"true/{level.Name}/{level.Maker}/{level.Downloads}/{level.Gold}/{level.Silver}/{level.Bronze}")
                    : (200, "false/" + name);
            case "/Trials/Levels/addOneDownload.php":
                if (!HashOk(q, Secret, "levelname")) return (200, "false/hash");
                name = Get(q, "levelname");
                if (!levels.TryGetValue(name, out level)) return (200, "false/" + name);
                level.Downloads++;
                return (200, "true/" + level.Downloads.ToString(Inv));
            case "/Trials/Levels/updateRating.php":
            case "/Trials/Levels/changeUpdateRating.php":
            {
                if (!HashOk(q, Secret, "levelname", "rating")) return (200, "false/hash");
                name = Get(q, "levelname");
                bool change = path.EndsWith("changeUpdateRating.php", StringComparison.Ordinal);
                if (!int.TryParse(Get(q, "rating"), NumberStyles.AllowLeadingSign, Inv, out int r)
                    || (change ? r < -4 || r > 4 : r < 1 || r > 5)) return (200, "false/rating");
                if (!levels.TryGetValue(name, out level)) return (200, "false/" + name);
                if (change && level.RatingCount == 0) return (200, "false/unrated");
                level.RatingSum += r;
                if (!change) level.RatingCount++;
                return (200, "true/" + Rating(level));
            }
        }
        return (404, "not found");
    }
}
