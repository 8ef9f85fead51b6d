// Stand-in for the game's servers (not rebuilt): answers plainly from memory.
// The HTTP side on 127.0.0.1: endpoints, authenticate, design model, language file, asset-bundle list, statistics (REST).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Motor.Protocol.Authentication;
using Motor.Protocol.Statistics;
using Motor.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed class HttpFront
    {
        private readonly StandInServer _server;
        private readonly string _dataDirectory;
        private TcpListener _listener;

        public HttpFront(StandInServer server, string dataDirectory)
        {
            _server = server;
            _dataDirectory = dataDirectory;
        }

        public int Port { get; private set; }

        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer HTTP" }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (var stream = client.GetStream())
                {
                    var head = new List<byte>();
                    while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
                    {
                        var b = stream.ReadByte();
                        if (b < 0) return;
                        head.Add((byte)b);
                    }
                    var lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    var requestLine = lines[0].Split(' ');
                    var headers = lines.Skip(1).Where(l => l.Contains(':')).ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim().ToLowerInvariant(), l => l.Substring(l.IndexOf(':') + 1).Trim());
                    string value;
                    if (headers.TryGetValue("expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    var body = new byte[headers.TryGetValue("content-length", out value) ? int.Parse(value) : 0];
                    for (int read = 0, n; read < body.Length; read += n)
                        if ((n = stream.Read(body, read, body.Length - read)) <= 0) return;

                    int status;
                    string contentType;
                    var answer = Handle(requestLine[0], requestLine[1], Encoding.UTF8.GetString(body), out status, out contentType);
                    Console.WriteLine("GameServer HTTP {0} {1} -> {2}", requestLine[0], requestLine[1], status);
                    var header = string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n",
                        status, status == 200 ? "OK" : "Not Found", contentType, answer.Length);
                    stream.Write(Encoding.ASCII.GetBytes(header));
                    stream.Write(answer);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("GameServer HTTP error: " + e.Message);
            }
        }

        public byte[] Handle(string method, string target, string body, out int status, out string contentType)
        {
            status = 200;
            contentType = "application/json";
            var path = Uri.UnescapeDataString(target.Split('?')[0]);
            if (path == "/" || path.Contains("endpoints"))
                return Json(Endpoints());
            if (path.StartsWith("/auth/"))
                return path.EndsWith("authenticate") ? Json(Authenticate(body)) : Json(Connect(body, path.EndsWith("connectFacebook")));
            if (path.StartsWith("/design/"))
            {
                if (path.EndsWith(".json"))
                    return Encoding.UTF8.GetBytes(_server.State.DesignJson);
                contentType = "application/zip";
                return Zip("design_model.json", _server.State.DesignJson);
            }
            if (path.StartsWith("/lang/lang_") && path.EndsWith(".zip"))
            {
                var id = path.Substring("/lang/lang_".Length, path.Length - "/lang/lang_".Length - ".zip".Length);
                var file = Path.Combine(_dataDirectory, "lang_" + id + ".txt");
                if (!File.Exists(file))
                    file = Path.Combine(_dataDirectory, "lang_en.txt");
                contentType = "application/zip";
                return Zip("lang_" + id + ".resx", Resx(file));
            }
            if (path.StartsWith("/assets/"))
            {
                var name = path.Substring(path.LastIndexOf('/') + 1);
                if (name.Length == 0 || name.ToLowerInvariant().Contains("config") || name.EndsWith(".json"))
                    return Json(new { Version = 1, AssetBundles = AssetBundleNames().ToDictionary(n => n, Hash) });
                contentType = "application/octet-stream";
                return new byte[0];
            }
            if (path.StartsWith("/stats/"))
            {
                lock (_server.State)
                {
                    var result = Statistics(path.Substring("/stats/".Length), body);
                    if (result != null)
                        return Json(result);
                }
            }
            status = 404;
            contentType = "text/plain";
            return Encoding.UTF8.GetBytes("not found");
        }

        private Endpoints Endpoints()
        {
            var http = "http://127.0.0.1:" + Port + "/";
            var tcp = "tcp://127.0.0.2:" + _server.TcpPort;
            return new Endpoints
            {
                Authentication = new Uri(http + "auth/"),
                Frontend = new Uri(tcp),
                Chat = new Uri(tcp),
                Statistics = new Uri(http + "stats/"),
                Assets = new Uri(http + "assets/"),
                Localization = new Uri(http + "lang/"),
                DesignModel = new Uri(http + "design/design_model.zip"),
                AppUrl = new Uri(http + "app")
            };
        }

        /// <summary>
        /// A guest without an account gets a new one; a known account must bring its private key (else AccessDenied);
        /// an account this server has not seen (it forgets on restart) is taken as given. The platform's sign-in data
        /// (Google Play, Game Center) is matched by its UserId to the account linked to it, else to a new one.
        /// </summary>
        private AuthenticationResponse Authenticate(string body)
        {
            var request = JObject.Parse(body);
            var data = request["Data"] as JObject;
            var state = _server.State;
            lock (state)
            {
                Character character;
                var userId = data == null ? null : (string)data["UserId"];
                if (userId != null)
                {
                    character = state.Characters.Values.FirstOrDefault(c => c.NativeId == userId);
                    if (character == null)
                        (character = state.CreateCharacter(ObjectId.Empty, ObjectId.Empty)).NativeId = userId;
                }
                else
                {
                    var accountId = ParseId(data == null ? (string)request["GuestId"] : (string)data["AccountId"]);
                    var privateKey = ParseId(data == null ? null : (string)data["PrivateKey"]);
                    character = accountId == ObjectId.Empty ? null : state.FindAccount(accountId);
                    if (character == null)
                        character = state.CreateCharacter(accountId, privateKey);
                    else if (character.PrivateKey != privateKey)
                        return new AuthenticationResponse { Status = AuthenticationResponseStatus.AccessDenied };
                }
                character.Ticket = ObjectId.NewObjectId();
                return new AuthenticationResponse
                {
                    Status = AuthenticationResponseStatus.Ok,
                    AccountId = character.AccountId,
                    SessionId = ObjectId.NewObjectId(),
                    CharacterId = character.Id,
                    PrivateKey = character.PrivateKey,
                    Ticket = character.Ticket,
                    LinkedFacebookId = character.SocialId
                };
            }
        }

        /// <summary>
        /// Links the Facebook id (or the platform's player id) to the guest's account, which must bring its private key.
        /// An id linked to another account answers UsedByAnother with that account's keys, so that the player may take
        /// that profile, unless Override moves the link to the guest's account.
        /// </summary>
        private ConnectResponse Connect(string body, bool facebook)
        {
            var request = JObject.Parse(body);
            var guest = request["GuestData"] as JObject;
            var social = request["SocialData"] as JObject;
            var userId = social == null ? null : (string)social["UserId"];
            var state = _server.State;
            lock (state)
            {
                var character = guest == null ? null : state.FindAccount(ParseId((string)guest["AccountId"]));
                if (character == null || character.PrivateKey != ParseId((string)guest["PrivateKey"]) || string.IsNullOrEmpty(userId))
                    return new ConnectResponse { Status = ConnectResponse.ConnectStatus.Unauthorized };
                var linked = state.Characters.Values.FirstOrDefault(c => (facebook ? c.SocialId : c.NativeId) == userId);
                var status = linked == character ? ConnectResponse.ConnectStatus.AlreadyConnected : ConnectResponse.ConnectStatus.Connected;
                if (linked != null && linked != character && !(bool)request["Override"])
                    return new ConnectResponse { Status = ConnectResponse.ConnectStatus.UsedByAnother, AccountId = linked.AccountId, PrivateKey = linked.PrivateKey, CharacterId = linked.Id };
                if (linked != null && facebook)
                    linked.SocialId = null;
                else if (linked != null)
                    linked.NativeId = null;
                if (facebook)
                    character.SocialId = userId;
                else
                    character.NativeId = userId;
                return new ConnectResponse
                {
                    Status = status, AccountId = character.AccountId, PrivateKey = character.PrivateKey, CharacterId = character.Id,
                    RewardForConnection = facebook && !character.Profile.FbConnectRewardCollected
                };
            }
        }

        private object Statistics(string path, string body)
        {
            var state = _server.State;
            var parts = path.Split('/');
            var last = parts[parts.Length - 1];
            var characters = state.Characters.Values.OrderByDescending(c => c.Profile.Pvp.Score).ToList();
            if (parts[0] == "character")
            {
                var character = state.FindCharacter(ParseId(last));
                return character == null ? null : new CharacterInfo
                {
                    Id = character.Id, Name = character.Profile.Name, Level = character.Profile.Level.CurrentLevel,
                    Gems = character.Profile.Gems, Score = character.Profile.Pvp.Score, LastLoginDate = DateTime.UtcNow
                };
            }
            if (parts[0] == "clan" && parts.Length == 3 && parts[1] == "recommended")
                return state.Clans.Values.Where(c => c.EntryType != Motor.Shared.Enums.ClanEntry.Closed).Select(ClanInfoOf).ToList();
            if (parts[0] == "clan" && parts.Length == 3 && parts[1] == "members")
            {
                Clan clan;
                return !state.Clans.TryGetValue(ParseId(last), out clan) ? null : clan.Members.Select(m =>
                {
                    var member = state.FindCharacter(m.Key);
                    return new ClanMemberInfo
                    {
                        CharacterId = m.Key, Name = member.Profile.Name, Level = member.Profile.Level.CurrentLevel, Rights = m.Value,
                        PvpScore = member.Profile.Pvp.Score, LastLoginDate = DateTime.UtcNow, Online = true, BossGivenDamage = new Dictionary<int, int>()
                    };
                }).ToList();
            }
            if (parts[0] == "clan" && parts.Length == 2)
            {
                Clan clan;
                if (state.Clans.TryGetValue(ParseId(last), out clan))
                    return ClanInfoOf(clan);
                return state.Clans.Values.Where(c => c.Title.IndexOf(last, StringComparison.OrdinalIgnoreCase) >= 0 || c.Tag.ToString() == last).Select(ClanInfoOf).ToList();
            }
            if (path.StartsWith("leaderboard/global/pvp/league/"))
            {
                var me = state.FindCharacter(ParseId(last));
                var leagues = state.Design.PvpLeagues;
                var at = me == null ? -1 : leagues.FindIndex(l => me.Profile.Pvp.Score >= l.MinScore && me.Profile.Pvp.Score <= l.MaxScore);
                // The player's league with the leagues just below and above it.
                var near = leagues.Where((l, i) => at < 0 || Math.Abs(i - at) <= 1).ToList();
                return Leaderboard(characters.Where(c => near.Any(l => c.Profile.Pvp.Score >= l.MinScore && c.Profile.Pvp.Score <= l.MaxScore)), c => c.Profile.Pvp.Score);
            }
            if (path.StartsWith("leaderboard/global/pvp/friends"))
            {
                var ids = string.IsNullOrEmpty(body) ? new List<ObjectId>() : JsonConvert.DeserializeObject<List<ObjectId>>(body) ?? new List<ObjectId>();
                return Leaderboard(characters.Where(c => ids.Contains(c.Id)), c => c.Profile.Pvp.Score);
            }
            if (path.StartsWith("leaderboard/global/pvp/top"))
                return Leaderboard(characters, c => c.Profile.Pvp.Score);
            if (path.StartsWith("leaderboard/boss/top"))
                return Leaderboard(characters.OrderByDescending(c => c.Profile.Boss.TotalDamage), c => c.Profile.Boss.TotalDamage);
            if (path.StartsWith("leaderboard/boss/reward"))
                return state.Design.BossSettings.DefeatRewards.Select(r => new BossRewardRankItem { LeagueId = r.Id, MinTotalDamage = r.MinTotalDamage }).ToList();
            if (path.StartsWith("facebook/users/"))
            {
                // "fb": the players of these Facebook ids; "ch": these characters; only Facebook-linked ones.
                var ids = string.IsNullOrEmpty(body) ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(body) ?? new List<string>();
                return state.Characters.Values.Where(c => c.SocialId != null && ids.Contains(last == "ch" ? c.Id.ToString() : c.SocialId))
                    .Select(c => FacebookUser.New(c.Id, c.SocialId)).ToList();
            }
            return null;
        }

        private static List<LeaderboardItem> Leaderboard(IEnumerable<Character> characters, Func<Character, int> score)
        {
            return characters.Select((c, i) => new LeaderboardItem
            {
                Id = c.Id, Name = c.Profile.Name, Level = c.Profile.Level.CurrentLevel, Score = score(c), Rank = i + 1
            }).ToList();
        }

        private static ClanInfo ClanInfoOf(Clan clan)
        {
            return new ClanInfo
            {
                Id = clan.Id, Tag = clan.Tag, Title = clan.Title, Description = clan.Description, MinEntryLevel = clan.MinEntryLevel,
                Rank = 1, Score = 0, Logo = clan.Logo, EntryType = clan.EntryType, MembersCount = clan.Members.Count
            };
        }

        /// <summary>The bundles the client asks for, named from the design model; each is served as an empty placeholder.</summary>
        private IEnumerable<string> AssetBundleNames()
        {
            var design = _server.State.Design;
            var names = new List<string> { "ui", "common", "worldmap", "tutorial", "bossfight", "clanbadges", "ea_resurrection", "defaultresources", "audio", "resurrection", "ea_common", "ea_dies", "ea_aura", "standart", "christmas" };
            names.AddRange(new[] { "dmg", "hp", "atk", "reduce_atk", "command", "deflect", "shield", "freeze", "10_S_E_T1" }.Select(a => "ea_" + a));
            names.AddRange(design.Campaigns.Values.Select(c => "campaign_" + c.Identifier));
            names.AddRange(design.Campaigns.Values.Select(c => c.Identifier));
            names.AddRange(design.Champions.Values.SelectMany(c => new[] { "ci_" + c.Identifier, "ca_" + c.Identifier }));
            names.AddRange(design.Units.Values.SelectMany(u => u.Evolves.SelectMany(e => new[] { "ui_" + u.Identifier + "-" + e.Order, "ua_" + u.Identifier + "-" + e.Order })));
            names.AddRange(design.Spells.SelectMany(s => s.Evolves.Select(e => "si_" + e.Identifier).Concat(new[] { s.Identifier, "ea_" + s.CommonAnimationId })));
            names.AddRange(design.Artifacts.Select(a => a.Identifier));
            return names.Select(n => n.ToLowerInvariant()).Distinct();
        }

        private static string Hash(string name)
        {
            return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(name)).Select(b => b.ToString("x2")));
        }

        private static string Resx(string file)
        {
            var text = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<root>\n");
            foreach (var line in File.ReadAllLines(file).Where(l => l.Contains('=') && !l.StartsWith("#")))
            {
                var at = line.IndexOf('=');
                text.AppendFormat("  <data name=\"{0}\" xml:space=\"preserve\">\n    <value>{1}</value>\n  </data>\n",
                    SecurityElement.Escape(line.Substring(0, at).Trim()), SecurityElement.Escape(line.Substring(at + 1).Trim()));
            }
            return text.Append("</root>\n").ToString();
        }

        private static byte[] Zip(string entryName, string text)
        {
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                using (var writer = new StreamWriter(zip.CreateEntry(entryName).Open(), new UTF8Encoding(false)))
                    writer.Write(text);
                return memory.ToArray();
            }
        }

        private static byte[] Json(object value)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
        }

        public static ObjectId ParseId(string text)
        {
            Guid guid;
            return text != null && Guid.TryParse(text, out guid) ? new ObjectId(guid) : ObjectId.Empty;
        }
    }
}
