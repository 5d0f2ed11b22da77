// Stand-in for the game's server, on 127.0.0.1 with all state in memory: the JSON actions of
// OnlineController on port 9814, the replay upload on 8666 and the replay download on 8664. The
// events file lists the ranked events (begin and end in ms since 1970 UTC, prizes in awardList, AI
// opponents in ai), the blocked user ids and the pay channels that support SMS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace GameServer
{
    public static class Server
    {
        private const string RecordFields = "name icon skill=skillPoint cid t n2o crash";
        private static readonly object sync = new object();
        private static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };
        private static readonly Dictionary<string, Func<JsonObject, object>> actions = new Dictionary<string, Func<JsonObject, object>>
        {
            { "user", User }, { "userQuery", UserQuery }, { "record", Record }, { "recordQuery", RecordQuery },
            { "update", Update }, { "match", Match }, { "matchNewUser", MatchNewUser }, { "matchStart", MatchStart },
            { "matchFinish", MatchFinish }, { "getAward", GetAward }, { "matchRank", MatchRank }, { "smsSupport", SmsSupport }
        };

        private static HttpListener listener;
        private static JsonNode config;
        private static Dictionary<int, JsonObject> users;
        private static Dictionary<string, Dictionary<int, JsonObject>> boards;
        private static Dictionary<string, JsonObject> claims;
        private static Dictionary<string, byte[]> replays;

        /// <summary>
        /// Stops a running server, then listens with empty state and returns; requests are handled on
        /// background threads.
        /// </summary>
        public static void Start(string eventsFile)
        {
            Stop();
            lock (sync)
            {
                config = JsonNode.Parse(File.ReadAllText(eventsFile));
                users = new Dictionary<int, JsonObject>();
                boards = new Dictionary<string, Dictionary<int, JsonObject>>();
                claims = new Dictionary<string, JsonObject>();
                replays = new Dictionary<string, byte[]>();
            }
            HttpListener current = listener = new HttpListener();
            foreach (int port in new[] { 9814, 8666, 8664 })
            {
                current.Prefixes.Add("http://127.0.0.1:" + port + "/");
            }
            current.Start();
            Accept(current);
        }

        /// <summary>Takes the next request; a closed listener ends the chain.</summary>
        private static void Accept(HttpListener current)
        {
            try
            {
                current.BeginGetContext(r =>
                {
                    try
                    {
                        HttpListenerContext c = current.EndGetContext(r);
                        Accept(current);
                        Answer(c);
                    }
                    catch (Exception)
                    {
                    }
                }, null);
            }
            catch (Exception)
            {
            }
        }

        public static void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        private static void Answer(HttpListenerContext c)
        {
            byte[] data;
            try
            {
                MemoryStream body = new MemoryStream();
                c.Request.InputStream.CopyTo(body);
                lock (sync)
                {
                    data = Route(c.Request, c.Response, body.ToArray());
                }
            }
            catch (Exception e)
            {
                c.Response.StatusCode = e is JsonException || e is InvalidOperationException || e is FormatException ? 400 : 500;
                data = Encoding.UTF8.GetBytes(e.Message);
            }
            try
            {
                c.Response.ContentLength64 = data.Length;
                c.Response.OutputStream.Write(data);
                c.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        private static byte[] Route(HttpListenerRequest q, HttpListenerResponse r, byte[] body)
        {
            string path = Uri.UnescapeDataString(q.Url.AbsolutePath), post = q.HttpMethod + q.LocalEndPoint.Port;
            Func<JsonObject, object> action;
            byte[] data = null;
            if (post == "POST9814" && path.StartsWith("/d2/") && actions.TryGetValue(path.Substring(4), out action))
            {
                r.ContentType = "application/json; charset=utf-8";
                object answer = action(JsonNode.Parse(body) as JsonObject ?? throw new FormatException("A JSON object is expected."));
                return JsonSerializer.SerializeToUtf8Bytes(answer, json);
            }
            if (post == "POST8666" && path == "/D2-replay_fo/replay")
            {
                string match = q.QueryString["matchId"], file = q.QueryString["fileName"];
                data = FormField(q.ContentType, body, "recode");
                r.StatusCode = data == null || match == null || file == null ? 400 : 200;
                if (r.StatusCode == 200)
                {
                    replays[match + "/" + file] = data;
                }
                return new byte[0];
            }
            r.StatusCode = post == "GET8664" && path.StartsWith("/replay_fo/") && replays.TryGetValue(path.Substring(11), out data) ? 200 : 404;
            return data ?? new byte[0];
        }

        private static byte[] FormField(string contentType, byte[] body, string field)
        {
            string boundary = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
            if (boundary == "")
            {
                return null;
            }
            foreach (string part in Encoding.Latin1.GetString(body).Split("--" + boundary))
            {
                int head = part.IndexOf("\r\n\r\n");
                if (head >= 0 && Regex.IsMatch(part.Substring(0, head), "[;\\s]name=\"?" + field + "\"?(;|\\s|$)"))
                {
                    return Encoding.Latin1.GetBytes(part.Substring(head + 4, part.Length - head - 6));
                }
            }
            return null;
        }

        private static int? Int(JsonNode o, string key)
        {
            JsonNode v = o?[key];
            return v == null ? null : v.GetValue<int>();
        }

        private static int Need(JsonNode o, string key) { return Int(o, key) ?? throw new FormatException(key + " is missing."); }

        private static IEnumerable<JsonNode> List(JsonNode o, string key) { return o[key] as JsonArray ?? new JsonArray(); }

        private static bool Listed(string list, int? value) { return List(config, list).Any(n => n?.GetValue<int>() == value); }

        private static bool Known(int? user) { return user != null && users.ContainsKey(user.Value); }

        private static JsonNode Event(int? id) { return List(config, "events").FirstOrDefault(e => id != null && Int(e, "matchId") == id); }

        private static JsonNode Prize(JsonNode e, int place) { return List(e, "awardList").FirstOrDefault(p => Int(p, "matchNo") == place); }

        /// <summary>
        /// The fields named ("name", or "name=field" to rename) taken from the first source that has them.
        /// </summary>
        private static JsonObject Pick(string names, params JsonNode[] from)
        {
            JsonObject o = new JsonObject();
            foreach (string[] n in names.Split(' ').Select(n => n.Split('=')))
            {
                JsonNode v = from.Select(f => f?[n[^1]]).FirstOrDefault(v => v != null);
                if (v != null)
                {
                    o[n[0]] = v.DeepClone();
                }
            }
            return o;
        }

        /// <summary>
        /// 0 before the event, 1 while it runs, 3 in the day after it for claiming prizes, 4 after that.
        /// </summary>
        private static int State(JsonNode e)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), end = e["end"].GetValue<long>();
            return now < e["begin"].GetValue<long>() ? 0 : now <= end ? 1 : now <= end + 86400000 ? 3 : 4;
        }

        /// <summary>
        /// Keeps a user's entry on a board (a level or an event) when its time t beats the one kept.
        /// </summary>
        private static void Keep(string board, int user, JsonObject entry)
        {
            boards.TryAdd(board, new Dictionary<int, JsonObject>());
            if (Need(entry, "t") < (Int(boards[board].GetValueOrDefault(user), "t") ?? int.MaxValue))
            {
                boards[board][user] = entry;
            }
        }

        private static List<KeyValuePair<int, JsonObject>> Ranking(string board)
        {
            return boards.GetValueOrDefault(board, new Dictionary<int, JsonObject>()).OrderBy(p => Int(p.Value, "t")).ThenBy(p => p.Key).ToList();
        }

        private static int Place(string board, int user) { return Ranking(board).FindIndex(p => p.Key == user) + 1; }

        private static int? SaveUser(JsonNode q)
        {
            if (q == null)
            {
                return null;
            }
            int id = Int(q, "id") ?? users.Keys.DefaultIfEmpty().Max() + 1;
            users.TryAdd(id, new JsonObject());
            foreach (KeyValuePair<string, JsonNode> p in q.AsObject().Where(p => p.Value != null))
            {
                users[id][p.Key] = p.Value.DeepClone();
            }
            users[id]["id"] = id;
            return id;
        }

        private static object UserAnswer(int? id)
        {
            return id == null ? null : new { result = 0, userId = id, status = Listed("blocked", id) ? -1 : 0 };
        }

        private static object User(JsonObject q) { return UserAnswer(SaveUser(q)); }

        private static IEnumerable<T> Page<T>(IEnumerable<T> list, JsonObject q)
        {
            return list.Skip(Int(q, "pageOffset") ?? 0).Take(Int(q, "pageSize") ?? 8);
        }

        private static object UserQuery(JsonObject q)
        {
            IEnumerable<JsonObject> list = Page(users.Values.OrderByDescending(u => Int(u, "skillPoint") ?? 0), q);
            return new { result = 0, pageOffset = Int(q, "pageOffset") ?? 0, userList = list.Select(u => Pick("name icon skill=skillPoint", u)) };
        }

        private static object Record(JsonObject q)
        {
            int? user = Int(q, "userId"), level = Need(q, "levelId");
            if (!Known(user))
            {
                return new { result = -2, levelId = level };
            }
            Keep("level " + level, user.Value, Pick("t cid n2o crash", q));
            return new { result = 0, levelId = level, rank = Place("level " + level, user.Value) };
        }

        private static object RecordQuery(JsonObject q)
        {
            int? car = Int(q, "carId");
            IEnumerable<KeyValuePair<int, JsonObject>> list = Ranking("level " + Need(q, "levelId")).Where(p => car == null || Int(p.Value, "cid") == car);
            IEnumerable<JsonObject> page = Page(list, q).Select(p => Pick(RecordFields, p.Value, users[p.Key]));
            return new { result = 0, pageOffset = Int(q, "pageOffset") ?? 0, recordList = page };
        }

        private static object Update(JsonObject q)
        {
            int? id = SaveUser(q["user"]);
            List<JsonObject> records = q["records"]?.AsArray().Select(r => r.AsObject()).ToList();
            records?.ForEach(r => r["userId"] ??= id);
            return new { user = UserAnswer(id), records = records?.Select(Record) };
        }

        private static object Match(JsonObject q)
        {
            int? user = Int(q, "userId");
            List<JsonObject> list = new List<JsonObject>();
            foreach (JsonNode e in List(config, "events"))
            {
                JsonObject a = e.DeepClone().AsObject();
                int place = Known(user) ? Place("match " + Int(e, "matchId"), user.Value) : 0;
                a.Remove("ai");
                a["state"] = State(e);
                if (place > 0)
                {
                    JsonObject mine = Prize(e, place)?.DeepClone().AsObject() ?? new JsonObject { ["awardType"] = 0 };
                    mine["isUser"] = true;
                    mine["matchNo"] = place;
                    (a["awardList"] ??= new JsonArray()).AsArray().Add(mine);
                }
                list.Add(a);
            }
            return new { result = 0, matchList = list };
        }

        private static object MatchNewUser(JsonObject q)
        {
            int? id = SaveUser(q["userUpdateReq"]);
            JsonObject match = q["matchQueryReq"]?.AsObject() ?? new JsonObject();
            match["userId"] ??= id;
            return new { result = 0, matchQueryResp = Match(match), userUpdateResp = UserAnswer(id) };
        }

        private static object MatchStart(JsonObject q)
        {
            int? id = Int(q, "matchId"), user = Int(q, "userId");
            JsonNode e = Event(id);
            if (e == null)
            {
                return new { result = -5 };
            }
            List<JsonNode> list = Ranking("match " + id).Where(p => p.Key != user).Take(3).Select(p => (JsonNode)Pick(
                "aiName=name aiIcon=icon carId=cid carLevel carPaint n2oCount=n2o crashCount=crash skillPoint", p.Value, users[p.Key])).ToList();
            list.AddRange(List(e, "ai").Take(3 - list.Count));
            return new { result = 0, aiList = list };
        }

        private static object MatchFinish(JsonObject q)
        {
            int? id = Int(q, "matchId"), user = Int(q, "userId");
            JsonNode e = Event(id);
            int result = e == null ? -5 : !Known(user) ? -2 : State(e) != 1 ? -4 : 0;
            if (result != 0)
            {
                return new { result };
            }
            Keep("match " + id, user.Value, Pick("t=matchTime cid=carId carLevel carPaint n2o=n2oCount crash=crashCount phoneNum realName", q));
            return new { result, matchNo = Place("match " + id, user.Value) };
        }

        private static object GetAward(JsonObject q)
        {
            int? id = Int(q, "matchId"), user = Int(q, "userId");
            JsonNode e = Event(id);
            string claim = id + " " + user;
            int result = id == null ? -3 : e == null ? -5 : !Known(user) ? -2 : State(e) != 3 ? -4
                : Prize(e, Place("match " + id, user.Value)) == null ? -5 : claims.ContainsKey(claim) ? -6 : 0;
            if (result == 0)
            {
                claims[claim] = Pick("phoneNum realName", q);
            }
            return new { result };
        }

        private static object MatchRank(JsonObject q)
        {
            int? id = Int(q, "matchId");
            if (Event(id) == null)
            {
                return new { result = -5 };
            }
            return new { result = 0, recordList = Ranking("match " + id).Select(p => Pick(RecordFields, p.Value, users[p.Key])) };
        }

        private static object SmsSupport(JsonObject q) { return new { result = 0, support = Listed("smsChannels", Int(q, "wmChannel")) ? 1 : 0 }; }
    }
}
