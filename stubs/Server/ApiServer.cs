// Stand-in for the game's API server: users/index, users/chktime, gacha/index and shop/payment over HTTP on 127.0.0.1, users kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class ApiServer : IDisposable
{
    public class User
    {
        public string UserId;
        public int ChargePoint;
        public int Advertisement = 1;
    }

    // Config.SECURITY_SALT as the game uses it (isDevelopment is always false).
    public const string Salt = "PROD_SECURITY_SALT_PLACEHOLDER";

    // Keyed by the User-Uuid header; lock it when touching it while the game runs.
    public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
    // The time users/chktime answers; DateTime.Now when null.
    public DateTime? Now;
    public int Port { get; }
    public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

    readonly HttpListener listener = new HttpListener();
    readonly List<int> released;
    readonly Dictionary<string, int> products;
    // The receipts already credited: a payment server credits each once.
    readonly HashSet<string> credited = new HashSet<string>();

    public ApiServer(int port = 0)
    {
        JsonElement data = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CommonResources.json"))).RootElement;
        released = data.GetProperty("characterList").EnumerateArray()
            .Where(c => c.TryGetProperty("releasedFlag", out JsonElement f) && f.GetBoolean())
            .Select(c => c.GetProperty("id").GetInt32()).ToList();
        products = data.GetProperty("purchaseList").EnumerateArray()
            .ToDictionary(p => p.GetProperty("productIdForAndroid").GetString(), p => p.GetProperty("valueForAndroid").GetInt32());
        if (port == 0)
        {
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            port = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
        }
        Port = port;
        listener.Prefixes.Add(BaseUrl);
        listener.Start();
        new Thread(Loop) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        listener.Close();
    }

    void Loop()
    {
        while (true)
        {
            HttpListenerContext c;
            try { c = listener.GetContext(); } catch { return; }
            Dictionary<string, object> r;
            lock (Users) r = Answer(c.Request);
            if (r == null)
            {
                c.Response.StatusCode = 404;
            }
            else
            {
                c.Response.ContentType = "application/json; charset=utf-8";
                c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(r)));
            }
            c.Response.Close();
        }
    }

    static Dictionary<string, object> R(int failed, params object[] kv)
    {
        Dictionary<string, object> r = new Dictionary<string, object> { { "failed", failed } };
        for (int i = 0; i < kv.Length; i += 2) r[(string)kv[i]] = kv[i + 1];
        return r;
    }

    public static string Md5(string s)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
    }

    Dictionary<string, object> Answer(HttpListenerRequest q)
    {
        string path = q.Url.AbsolutePath.Trim('/');
        if (path == "users/chktime")
            return R(0, "datetime", (Now ?? DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        if (path != "users/index" && path != "gacha/index" && path != "shop/payment") return null;

        string uuid = q.Headers["User-Uuid"];
        if (string.IsNullOrEmpty(uuid)) return R(3); // UndefinedUuId
        User u;
        if (path == "users/index")
        {
            if (!Users.TryGetValue(uuid, out u)) Users[uuid] = u = new User { UserId = (Users.Count + 1).ToString() };
            return R(0, "user_id", u.UserId, "charge_point", u.ChargePoint, "advertisement", u.Advertisement);
        }
        if (!Users.TryGetValue(uuid, out u)) return R(4); // UnregisteredUserId

        // The game posts a form whose field "data" holds its parameters as JSON.
        string body = new StreamReader(q.InputStream, Encoding.UTF8).ReadToEnd();
        string json = HttpUtility.ParseQueryString(body)["data"];
        if (json == null) return R(1); // RequestParamIllegal
        try
        {
            JsonElement d = JsonDocument.Parse(json).RootElement;
            if (path == "gacha/index")
            {
                int consume = d.GetProperty("consume_paid_pantama").GetInt32();
                if (consume < 0) return R(1);
                if (consume > u.ChargePoint) return R(30201); // GachaUserItem
                int id = released[Random.Shared.Next(released.Count)];
                u.ChargePoint -= consume;
                return R(0, "character_id", id);
            }
            string receipt = d.GetProperty("receipt-data").GetString();
            if (!string.Equals(d.GetProperty("receipt-hash").GetString(), Md5(receipt + Salt), StringComparison.OrdinalIgnoreCase)) return R(1);
            // Read as PurchaseManager.GetProductID does: "purchaseInfo" is JSON text holding "productId".
            string info = JsonDocument.Parse(receipt).RootElement.GetProperty("purchaseInfo").GetString();
            int value;
            if (!products.TryGetValue(JsonDocument.Parse(info).RootElement.GetProperty("productId").GetString(), out value)) return R(1);
            if (!credited.Add(receipt)) return R(1); // a repeat, read by the game as a receipt already received
            u.ChargePoint += value;
            return R(0, "charge_point", u.ChargePoint);
        }
        catch (JsonException) { return R(2); } // JsonDecodeFailure
        catch (Exception) { return R(1); }
    }
}

static class Program
{
    static void Main(string[] args)
    {
        int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8080");
        ApiServer server = new ApiServer(port);
        Console.WriteLine("Game API server stand-in listening on " + server.BaseUrl);
        Thread.Sleep(Timeout.Infinite);
    }
}
