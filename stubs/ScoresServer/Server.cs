// Stand-in for the game's scores server (/sudoku/index.php): a small HTTP program on 127.0.0.1 that
// keeps players and their best times per level for as long as it runs. It answers requests made
// straight to it or through it as an HTTP proxy (the request line then holds the whole URL).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ScoresServer
{
    public class Server
    {
        class Player
        {
            public int id;
            public string name;
            public readonly Dictionary<int, float> best = new Dictionary<int, float>();
        }

        readonly List<Player> players = new List<Player>();
        readonly TcpListener listener;

        /// <summary>The port comes from the first argument, else the SCORES_PORT setting, else 8123.</summary>
        public static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SCORES_PORT") ?? "8123");
            Server server = new Server(port);
            Console.WriteLine("scores server on 127.0.0.1:" + port);
            server.Serve().Wait();
        }

        public Server(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
        }

        public void Stop() => listener.Stop();

        public async Task Serve()
        {
            while (true) {
                TcpClient client;
                try {
                    client = await listener.AcceptTcpClientAsync();
                } catch (Exception) {
                    return;
                }
                using (client) await Handle(client.GetStream());
            }
        }

        async Task Handle(NetworkStream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = ((await reader.ReadLineAsync()) ?? "").Split(' ');
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
            string status = "200 OK", body = "";
            Uri url = request.Length > 1 ? new Uri(new Uri("http://localhost"), request[1]) : null;
            if (url == null || url.AbsolutePath != "/sudoku/index.php") status = "404 Not Found";
            else lock (players) body = Answer(Query(url.Query));
            byte[] content = Encoding.UTF8.GetBytes(body);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                + content.Length + "\r\nConnection: close\r\n\r\n");
            await stream.WriteAsync(head);
            await stream.WriteAsync(content);
        }

        static Dictionary<string, string> Query(string query) =>
            query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");

        /// <summary>The answer to one call, as database.cs reads it (no separator at the end).</summary>
        public string Answer(Dictionary<string, string> query)
        {
            query.TryGetValue("mode", out string mode);
            query.TryGetValue("pseudo", out string name);
            Player player = players.FirstOrDefault(p => query.TryGetValue("id", out string id) && p.id.ToString() == id && p.name == name);
            int level = query.TryGetValue("niveau", out string niveau) ? int.Parse(niveau) : 0;
            List<Player> ranked = players.Where(p => p.best.ContainsKey(level)).OrderBy(p => p.best[level]).ToList();
            if (mode == "create") {
                if (string.IsNullOrEmpty(name) || players.Any(p => p.name == name)) return "-1";
                players.Add(new Player { id = players.Count + 1, name = name });
                return players.Count.ToString();
            }
            if (mode == "add") {
                if (player == null) return "-1";
                float score = float.Parse(query["score"], CultureInfo.InvariantCulture);
                if (!player.best.ContainsKey(level) || score < player.best[level]) player.best[level] = score;
                ranked = players.Where(p => p.best.ContainsKey(level)).OrderBy(p => p.best[level]).ToList();
                return string.Join(";", new[] { (ranked.IndexOf(player) + 1).ToString(), ranked.Count.ToString() }
                    .Concat(ranked.Take(3).Select(p => p.name + ";" + Seconds(p.best[level]))));
            }
            if (mode == "get")
                return string.Join(";", new[] { (ranked.IndexOf(player) + 1).ToString(), ranked.Count.ToString() }
                    .Concat(ranked.Take(12).Select((p, i) => p.name + ";" + (i + 1) + ";" + Seconds(p.best[level]))));
            return "";
        }

        static string Seconds(float seconds) => seconds.ToString(CultureInfo.InvariantCulture);
    }
}
