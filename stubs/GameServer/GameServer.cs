// Stand-in for Dotalypse's game server (the PHP pages that the scripts post to), written for this project
// from what the scripts send and read; it is not the game's server. Accounts live in memory. It answers by
// path, whatever the host, so the http_proxy setting can point the scripts' hosts at it. An https page is
// reached as through a proxy: a CONNECT on the same port is tunnelled to the server's own TLS endpoint,
// whose certificate for the named host is signed by a test authority that --ca writes out for SSL_CERT_FILE.
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipelines;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class GameServer
{
    // Prices and amounts, indexed by weapon (14) or attribute (max health, energy, resistance, run speed).
    static readonly int[] UNLOCK_COST = { 0, 150, 200, 250, 400, 100, 150, 300, 120, 180, 350, 200, 300, 150 };
    static readonly int[] CONSUMABLE_COST = { 0, 0, 0, 0, 0, 20, 30, 60, 25, 30, 50, 0, 0, 40 };
    static readonly int[] CONSUMABLE_AMOUNT = { 0, 0, 0, 0, 0, 3, 1, 1, 5, 3, 2, 0, 0, 2 };
    static readonly int[] START_UNLOCKED = { 0, 1, 8, 13 };
    static readonly int[] ATTRIBUTE_BASE = { 100, 100, 100, 2 };
    static readonly int[] ATTRIBUTE_STEP = { 10, 10, 20, 2 };
    static readonly int[] ATTRIBUTE_COST = { 50, 50, 40, 150 };
    static readonly int[] ATTRIBUTE_MAXLVL = { 10, 10, 10, 3 };
    static readonly string[] ATTRIBUTE_BUY = { "buyMaxHealthUpgrade", "buyMaxEnergyUpgrade", "buyMaxResistanceUpgrade", "buyMaxSpeedUpgrade" };
    const int NWEAPONS = 14, MIN_NICK = 3, MIN_PASS = 4;
    static readonly X509Certificate2 authority = Certificate("Dotalypse server stand-in authority", null);
    static readonly ConcurrentDictionary<string, X509Certificate2> hosts = new ConcurrentDictionary<string, X509Certificate2>();

    class Account
    {
        public string nick, mail, pass, code;
        public int bank, highscore;
        public bool[] unlocked = new bool[NWEAPONS], upgraded = new bool[NWEAPONS];
        public int[] levels = { 1, 1, 1, 1 };
    }

    public static WebApplication Start(int port, string hash, TextWriter console)
    {
        var accounts = new List<Account>();
        var random = new Random();
        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int tlsPort = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        builder.WebHost.ConfigureKestrel(k =>
        {
            k.Listen(IPAddress.Loopback, port, l => l.Use(next => connection => Tunnel(connection, next, tlsPort)));
            k.Listen(IPAddress.Loopback, tlsPort, l => l.UseHttps(new HttpsConnectionAdapterOptions
            {
                ServerCertificateSelector = (c, host) => hosts.GetOrAdd(host ?? "localhost", h => Certificate(h, authority))
            }));
        });
        var app = builder.Build();
        app.MapPost("/{**path}", async (HttpContext http) =>
        {
            var f = await http.Request.ReadFormAsync();
            string page = http.Request.Path.Value.Split('/').Last();
            string Field(string k) { return f[k].ToString(); }
            Account user;
            lock (accounts) user = accounts.FirstOrDefault(a => a.nick == Field(f.ContainsKey("db_nick") ? "db_nick" : "login_nick"));
            string answer;
            lock (accounts) answer = page switch
            {
                "auth.php" => Auth(accounts, Field, hash, random, console),
                "showhighscoresunity.php" => string.Concat(accounts.OrderByDescending(a => a.highscore).Select(a => a.nick + "," + a.highscore + ",")),
                "weaponmanager.php" => Weapons(user, Field),
                _ when user == null => null,
                "score.php" => user.highscore.ToString(),
                "updatescore.php" => (user.highscore = int.Parse(Field("score"))).ToString(),
                "attributes.php" => string.Join(",", Enumerable.Range(0, 4).Select(i => ATTRIBUTE_BASE[i] + ATTRIBUTE_STEP[i] * (user.levels[i] - 1))),
                "readbank.php" => user.bank.ToString(),
                "savebank.php" => (user.bank = int.Parse(Field("db_pocketdots"))) >= 0 ? "1" : "-1",
                "attributesmanager.php" => Attributes(user, Field),
                _ => null
            };
            if (answer == null) { http.Response.StatusCode = 404; answer = "Unknown user or page"; }
            await http.Response.WriteAsync(answer);
        });
        app.Start();
        return app;
    }

    // Writes the authority's certificate (PEM), for the SSL_CERT_FILE setting of the game's side.
    public static void WriteAuthority(string path) { File.WriteAllText(path, authority.ExportCertificatePem()); }

    // A certificate for a host name signed by the authority, or the self-signed authority itself.
    static X509Certificate2 Certificate(string name, X509Certificate2 issuer)
    {
        using (var key = RSA.Create(2048))
        {
            var request = new CertificateRequest("CN=" + name, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var from = DateTimeOffset.Now.AddDays(-1);
            if (issuer == null)
            {
                request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
                request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign, true));
                return request.CreateSelfSigned(from, from.AddYears(1));
            }
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName(name);
            request.CertificateExtensions.Add(names.Build());
            using (var cert = request.Create(issuer, from, from.AddMonths(1), Guid.NewGuid().ToByteArray()))
                return X509CertificateLoader.LoadPkcs12(cert.CopyWithPrivateKey(key).Export(X509ContentType.Pkcs12), null);
        }
    }

    // A proxy's CONNECT: answers it and passes the bytes both ways to the TLS endpoint; any other request goes on as HTTP.
    static async Task Tunnel(ConnectionContext connection, ConnectionDelegate next, int tlsPort)
    {
        var input = connection.Transport.Input;
        while (true)
        {
            var read = await input.ReadAsync();
            string start = Encoding.ASCII.GetString(read.Buffer.Slice(0, Math.Min(8, read.Buffer.Length)).ToArray());
            if (start != "CONNECT " && (start.Length == 8 || read.IsCompleted))
            {
                input.AdvanceTo(read.Buffer.Start);
                await next(connection);
                return;
            }
            int end = Encoding.ASCII.GetString(read.Buffer.ToArray()).IndexOf("\r\n\r\n");
            if (end < 0) { input.AdvanceTo(read.Buffer.Start, read.Buffer.End); continue; }
            input.AdvanceTo(read.Buffer.GetPosition(end + 4));
            break;
        }
        await connection.Transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n"));
        using (var tls = new TcpClient())
        {
            await tls.ConnectAsync(IPAddress.Loopback, tlsPort);
            var stream = tls.GetStream();
            await Task.WhenAny(input.CopyToAsync(stream), stream.CopyToAsync(connection.Transport.Output));
        }
    }

    static string Auth(List<Account> accounts, Func<string, string> f, string hash, Random random, TextWriter console)
    {
        string method = f("auth_method");
        if (f("db_hash") != hash) return method == "method_login" ? "-1" : "-4";
        Account byMail = accounts.FirstOrDefault(a => a.mail == f("auth_mail"));
        switch (method)
        {
            case "method_login":
                return accounts.Any(a => a.nick == f("auth_user") && a.pass == f("auth_pass")) ? "0" : "-2";
            case "method_register":
                if (f("auth_user").Length < MIN_NICK) return "-6";
                if (f("auth_pass").Length < MIN_PASS) return "-3";
                if (accounts.Any(a => a.nick == f("auth_user"))) return "-1";
                if (byMail != null) return "-2";
                var account = new Account { nick = f("auth_user"), mail = f("auth_mail"), pass = f("auth_pass") };
                foreach (int w in START_UNLOCKED) account.unlocked[w] = true;
                accounts.Add(account);
                return "0";
            case "method_gencode":
                if (byMail == null) return "-5";
                byMail.code = random.Next(100000, 1000000).ToString();
                console.WriteLine("Password reset code for " + byMail.mail + ": " + byMail.code);
                return "0";
            case "method_subcode":
            case "method_changepass":
                if (byMail == null) return "-5";
                if (byMail.code == null || byMail.code != f("auth_code")) return "-7";
                if (method == "method_subcode") return "0";
                if (f("auth_pass").Length < MIN_PASS) return "-3";
                byMail.pass = f("auth_pass");
                byMail.code = null;
                return "0";
        }
        return "Unknown method";
    }

    static string Pay(Account user, int cost)
    {
        if (user.bank < cost) return "1";
        user.bank -= cost;
        return "0";
    }

    static string Weapons(Account user, Func<string, string> f)
    {
        string method = f("db_method");
        if (method == "getUnlockWeaponsCost") return string.Join(",", UNLOCK_COST);
        if (method == "getConsumablesCost") return string.Join(",", CONSUMABLE_COST);
        if (method == "getConsumablesAmount") return string.Join(",", CONSUMABLE_AMOUNT);
        if (user == null) return null;
        switch (method)
        {
            case "getUnlockedWeapons": return string.Join(",", user.unlocked.Select(b => b ? "1" : "0"));
            case "getUpgradedWeapons": return string.Join(",", user.upgraded.Select(b => b ? "1" : "0"));
            case "buyWeaponUnlock":
                int w = int.Parse(f("db_index"));
                string paid = Pay(user, UNLOCK_COST[w]);
                if (paid == "0") user.unlocked[w] = true;
                return paid;
            case "buyConsumable": return Pay(user, CONSUMABLE_COST[int.Parse(f("db_index"))]);
            case "buyItem": return Pay(user, int.Parse(f("db_cost")));
        }
        return "Unknown method";
    }

    static string Attributes(Account user, Func<string, string> f)
    {
        string method = f("db_method");
        if (method == "getAttributesLvl") return string.Join(",", user.levels);
        if (method == "getAttributesCost")
        {
            string[] fields = { "db_maxhealthlvl", "db_maxenergylvl", "db_maxresistancelvl", "db_maxspeedlvl" };
            return string.Join(",", Enumerable.Range(0, 4).Select(i => ATTRIBUTE_COST[i] * int.Parse(f(fields[i]))));
        }
        int a = Array.IndexOf(ATTRIBUTE_BUY, method);
        if (a < 0) return "Unknown method";
        if (user.levels[a] >= ATTRIBUTE_MAXLVL[a]) return "1";
        if (Pay(user, ATTRIBUTE_COST[a] * (user.levels[a] + 1)) != "0") return "2";
        user.levels[a]++;
        return "0";
    }

    public static void Main(string[] args)
    {
        int port = 8080;
        string hash = "YOUR_DB_HASH";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            if (args[i] == "--hash") hash = args[i + 1];
            if (args[i] == "--ca") WriteAuthority(args[i + 1]);
        }
        var app = Start(port, hash, Console.Out);
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + ", expecting db_hash " + hash);
        app.WaitForShutdown();
    }
}
