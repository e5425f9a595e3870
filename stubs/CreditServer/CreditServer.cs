// Credit server stand-in: a small in-memory server answering CreditHttpHandler's paths (the real credit server is not rebuilt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace CreditServerStandIn
{
    public class CreditServer
    {
        // Codes and texts of refusals; the texts are CreditDefine's CODE_ values.
        public const string CODE_OK = "操作成功";
        public const string CODE_ERR = "操作失败";
        public const string CODE_ERR_PARAM = "参数错误";
        public const string CODE_ERR_SERVER = "服务器错误";
        public const string CODE_MISSION_GLOBAL_COUNT = "超出全局次数限制";
        public const string CODE_MISSION_DAILY_COUNT = "超出每日次数限制";
        public const string CODE_MISSION_BONUS_MAX = "超出任务单次奖励限制";
        public const string CODE_MULTIPLY_TWICE = "已经翻倍过了";
        public const string CODE_MULTIPLY_UNSUPPORTED = "奖励不支持翻倍";
        public const string CODE_MULTIPLY_TOO_BIG = "翻倍倍数异常";
        public const string CODE_MULTIPLY_ZERO_BONUS = "奖励为0,不可翻倍";

        private static readonly Dictionary<string, int> s_Codes = new Dictionary<string, int>
        {
            { CODE_ERR, 1 }, { CODE_ERR_PARAM, 2 }, { CODE_ERR_SERVER, 4 },
            { CODE_MISSION_GLOBAL_COUNT, 1001 }, { CODE_MISSION_DAILY_COUNT, 1002 }, { CODE_MISSION_BONUS_MAX, 1006 },
            { CODE_MULTIPLY_TWICE, 1101 }, { CODE_MULTIPLY_UNSUPPORTED, 1103 }, { CODE_MULTIPLY_TOO_BIG, 1104 },
            { CODE_MULTIPLY_ZERO_BONUS, 1105 },
        };

        public const int EXCHANGE_RATE = 1000;
        private const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        private class User
        {
            public string id, name, device_id, wechat_openid = "", wechat_appid = "", wechat_bound_at = "", installed_at, invitation_code;
            public int coin;
            public double cash;
            public bool has_withdrawn;
            public Dictionary<string, string> store = new Dictionary<string, string>();
        }

        private class Mission
        {
            public string id, name, limit_type;
            public int limit, max_multiply = 1;
            public double bonus, bonus_max, cost;
            public bool support_multiply, support_client_control;
        }

        private class Record
        {
            public string id, user_id, mission_id;
            public double bonus;
            public int multiply, cost;
            public DateTime executed;
            public DateTime? multiplied;
        }

        private class WithdrawMission
        {
            public string id, text, description;
            public double amount;
            public int limit;
        }

        private class Withdrawal
        {
            public string id, user_id, mission_id, pay_remark, channel;
            public double amount;
            public int coin, status;
            public DateTime requested;
        }

        private class Reply
        {
            public int status = 200;
            public string text;
            public object json;
            public string note;
            public string user;
        }

        private readonly Dictionary<string, User> m_Users = new Dictionary<string, User>();
        private readonly List<Mission> m_Missions = new List<Mission>();
        private readonly List<WithdrawMission> m_WithdrawMissions = new List<WithdrawMission>();
        private readonly List<Record> m_Records = new List<Record>();
        private readonly List<Withdrawal> m_Withdrawals = new List<Withdrawal>();
        private readonly Dictionary<string, Func<Dictionary<string, string>, Reply>> m_Routes;
        private readonly string m_AchievementTable;
        private int m_NextUser = 1;
        private int m_NextRecord = 1;
        private HttpListener m_Listener;
        private Thread m_Thread;

        private static readonly object s_PrintLock = new object();
        private static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>achievementTable: path of creditAchievement.txt; null = look for Resources/Table/creditAchievement.txt upwards.</summary>
        public CreditServer(string achievementTable = null)
        {
            m_AchievementTable = achievementTable ?? FindUp(Path.Combine("Resources", "Table", "creditAchievement.txt"));
            m_Routes = new Dictionary<string, Func<Dictionary<string, string>, Reply>>
            {
                { "/common/api/v1/health_check", HealthCheck },
                { "/app_login/api/v1/register", Register },
                { "/app_login/api/v1/register_by_sns", RegisterBySns },
                { "/app_login/api/v1/user_info", UserInfo },
                { "/app_login/api/v1/bind", Bind },
                { "/app_login/api/v1/bind_check", BindCheck },
                { "/app_login/api/v1/store_data", StoreData },
                { "/app_login/api/v1/retrieve_data", RetrieveData },
                { "/mission/api/v1/get_info", MissionInfo },
                { "/mission/api/v1/submit", Submit },
                { "/mission/api/v1/multiply", Multiply },
                { "/mission/api/v1/query", Query },
                { "/mission/api/v1/count", Count },
                { "/withdraw/api/v1/get_info", WithdrawInfo },
                { "/withdraw/api/v1/request_withdraw", RequestWithdraw },
            };
            BuildMissions();
        }

        public int port { get; private set; }

        public void Start(int port)
        {
            this.port = port;
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            m_Listener.Start();
            var listener = m_Listener;
            m_Thread = new Thread(() => Serve(listener)) { IsBackground = true, Name = "CreditServer" };
            m_Thread.Start();
            Print(string.Format("[server] listening on http://127.0.0.1:{0}/ ({1} missions, {2} withdraw missions)",
                port, m_Missions.Count, m_WithdrawMissions.Count));
        }

        public void Stop()
        {
            if (m_Listener == null)
                return;
            m_Listener.Close();
            m_Listener = null;
            m_Thread.Join(2000);
            Print("[server] stopped");
        }

        public static string FindUp(string relative)
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string path = Path.Combine(dir.FullName, relative);
                    if (File.Exists(path))
                        return path;
                }
            }
            return null;
        }

        private static void Print(string line)
        {
            lock (s_PrintLock)
            {
                Console.Out.WriteLine(line);
                Console.Out.Flush();
            }
        }

        // ---------------------------------------------------------------- missions

        private void BuildMissions()
        {
            m_Missions.Add(new Mission { id = "daily_bigbonus", name = "每日大奖", limit_type = "daily", limit = 1, bonus = 0, bonus_max = 100000, support_client_control = true });
            m_Missions.Add(new Mission { id = "daily_share", name = "每日分享", limit_type = "daily", limit = 1, bonus = 100, bonus_max = 100 });
            m_Missions.Add(new Mission { id = "daily_videoreward", name = "看视频奖励", limit_type = "daily", limit = 10, bonus = 50, bonus_max = 50, support_multiply = true, max_multiply = 2 });
            m_Missions.Add(new Mission { id = "daily_roulette", name = "幸运转盘", limit_type = "daily", limit = 10, bonus = 0, bonus_max = 1000, support_client_control = true, support_multiply = true, max_multiply = 2 });
            if (m_AchievementTable != null && File.Exists(m_AchievementTable))
            {
                var lines = File.ReadAllLines(m_AchievementTable, Encoding.UTF8).Where(l => l.Trim().Length > 0).ToList();
                var head = lines.Count > 0 ? lines[0].TrimStart('\uFEFF').TrimEnd('\r').Split('\t').Select(h => h.Trim()).ToList() : new List<string>();
                int idCol = head.IndexOf("serverId"), ptCol = head.IndexOf("ptNum"), titleCol = head.IndexOf("title");
                for (int i = 1; i < lines.Count && idCol >= 0 && ptCol >= 0; i++)
                {
                    var cells = lines[i].TrimEnd('\r').Split('\t');
                    double pt;
                    if (cells.Length <= Math.Max(idCol, ptCol) || cells[idCol].Trim().Length == 0
                        || !double.TryParse(cells[ptCol].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out pt))
                    {
                        continue;
                    }
                    string id = cells[idCol].Trim();
                    string name = titleCol >= 0 && titleCol < cells.Length ? cells[titleCol].Trim() : id;
                    m_Missions.Add(new Mission { id = id, name = name, limit_type = "global", limit = 1, bonus = pt, bonus_max = pt });
                }
            }
            m_WithdrawMissions.Add(new WithdrawMission { id = "withdraw_1", amount = 0.3, limit = 1, text = "0.3元", description = "新人专享,限1次" });
            m_WithdrawMissions.Add(new WithdrawMission { id = "withdraw_10", amount = 10, limit = 3, text = "10元", description = "限3次" });
            m_WithdrawMissions.Add(new WithdrawMission { id = "withdraw_50", amount = 50, limit = 3, text = "50元", description = "限3次" });
            m_WithdrawMissions.Add(new WithdrawMission { id = "withdraw_100", amount = 100, limit = 5, text = "100元", description = "限5次" });
        }

        // ---------------------------------------------------------------- time

        /// <summary>The server's clock: local time plus CREDIT_SERVER_DAY_OFFSET days (for tests).</summary>
        public static DateTime Now
        {
            get
            {
                int offset;
                int.TryParse(Environment.GetEnvironmentVariable("CREDIT_SERVER_DAY_OFFSET"), out offset);
                return DateTime.Now.AddDays(offset);
            }
        }

        private static string Fmt(DateTime t)
        {
            return t.ToString(TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        // ---------------------------------------------------------------- http

        /// <summary>Answers one request at a time, so the handlers need no lock.</summary>
        private void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(ctx);
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            string raw = ctx.Request.RawUrl ?? "/";
            int qm = raw.IndexOf('?');
            string path = Uri.UnescapeDataString(qm >= 0 ? raw.Substring(0, qm) : raw).TrimEnd('/');
            var q = ParseQuery(qm >= 0 ? raw.Substring(qm + 1) : "");
            Reply reply;
            Func<Dictionary<string, string>, Reply> route;
            try
            {
                reply = m_Routes.TryGetValue(path, out route) ? route(q) : new Reply { status = 404, text = "not found", note = "404" };
            }
            catch (Exception e)
            {
                reply = Fail(CODE_ERR_SERVER);
                reply.status = 500;
                reply.note = "500 " + e.Message;
            }
            string body = reply.json != null ? JsonSerializer.Serialize(reply.json, s_Json) : reply.text ?? "";
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            string user = reply.user ?? Get(q, "user_id");
            Print(string.Format("[server] {0} {1} user={2} -> {3}", ctx.Request.HttpMethod, path, user.Length > 0 ? user : "-", reply.note));
            try
            {
                ctx.Response.StatusCode = reply.status;
                ctx.Response.ContentType = reply.json != null ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception)
            {
            }
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var q = new Dictionary<string, string>();
            foreach (var pair in query.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString((eq >= 0 ? pair.Substring(0, eq) : pair).Replace('+', ' '));
                q[key] = eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' ')) : "";
            }
            return q;
        }

        private static string Get(Dictionary<string, string> q, string key)
        {
            string v;
            return q.TryGetValue(key, out v) && v != null ? v : "";
        }

        /// <summary>Reads an int parameter: the default when absent, null when not a number.</summary>
        private static int? GetInt(Dictionary<string, string> q, string key, int def)
        {
            string v = Get(q, key).Trim();
            int n;
            if (v.Length == 0)
                return def;
            return int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : (int?)null;
        }

        private static Reply Fail(string msg)
        {
            return new Reply { json = new Dictionary<string, object> { { "code", s_Codes[msg] }, { "msg", msg } }, note = msg };
        }

        private static Reply Ok(object data, string note)
        {
            return new Reply { json = new Dictionary<string, object> { { "code", 0 }, { "msg", CODE_OK }, { "data", data } }, note = note };
        }

        private User FindUser(Dictionary<string, string> q)
        {
            User user;
            return m_Users.TryGetValue(Get(q, "user_id"), out user) ? user : null;
        }

        // ---------------------------------------------------------------- users

        private static Dictionary<string, object> UserJson(User u, bool isNew)
        {
            return new Dictionary<string, object>
            {
                { "id", u.id }, { "name", u.name }, { "avatar", "" }, { "device_id", u.device_id },
                { "wechat_openid", u.wechat_openid }, { "wechat_appid", u.wechat_appid }, { "wechat_bound_at", u.wechat_bound_at },
                { "coin", u.coin }, { "cash", u.cash }, { "has_withdrawn", u.has_withdrawn }, { "installed_at", u.installed_at },
                { "inviter_id", "" }, { "invitation_code", u.invitation_code }, { "is_new", isNew },
            };
        }

        private Reply UserReply(User u, bool isNew, string note)
        {
            var reply = Ok(UserJson(u, isNew), string.Format("{0} coin={1}", note, u.coin));
            reply.user = u.id;
            return reply;
        }

        private User NewUser(Dictionary<string, string> q)
        {
            int num = m_NextUser++;
            var user = new User
            {
                id = (100000 + num).ToString(CultureInfo.InvariantCulture),
                name = "游客" + num,
                device_id = Get(q, "device_id"),
                invitation_code = (0x10000 + num * 7919).ToString("X", CultureInfo.InvariantCulture),
                installed_at = Fmt(Now),
            };
            long ms;
            if (long.TryParse(Get(q, "installed_ts"), out ms) && ms > 0)
            {
                user.installed_at = Fmt(DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime);
            }
            m_Users[user.id] = user;
            return user;
        }

        private Reply HealthCheck(Dictionary<string, string> q)
        {
            string stamp = new DateTimeOffset(Now).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
            return new Reply { text = stamp, note = stamp };
        }

        private Reply Register(Dictionary<string, string> q)
        {
            return UserReply(NewUser(q), true, "new guest");
        }

        private Reply RegisterBySns(Dictionary<string, string> q)
        {
            string code = Get(q, "bind_code");
            if (code.Length == 0)
                return Fail(CODE_ERR_PARAM);
            var old = m_Users.Values.FirstOrDefault(u => u.wechat_openid == code);
            if (old != null)
                return UserReply(old, false, "sns login");
            var user = NewUser(q);
            user.wechat_openid = code;
            user.wechat_appid = Get(q, "app_id");
            user.wechat_bound_at = Fmt(Now);
            return UserReply(user, true, "new sns user");
        }

        private Reply UserInfo(Dictionary<string, string> q)
        {
            var user = FindUser(q);
            return user == null ? Fail(CODE_ERR_PARAM) : UserReply(user, false, "user");
        }

        private Reply Bind(Dictionary<string, string> q)
        {
            var user = FindUser(q);
            string code = Get(q, "bind_code");
            if (user == null || code.Length == 0)
                return Fail(CODE_ERR_PARAM);
            if (m_Users.Values.Any(u => u != user && u.wechat_openid == code))
            {
                return Fail(CODE_ERR);
            }
            user.wechat_openid = code;
            user.wechat_appid = Get(q, "app_id");
            user.wechat_bound_at = Fmt(Now);
            return UserReply(user, false, "bound " + code);
        }

        /// <summary>Answers the user that holds bind_code when there is one, else the asking user.</summary>
        private Reply BindCheck(Dictionary<string, string> q)
        {
            string code = Get(q, "bind_code");
            var holder = code.Length > 0 ? m_Users.Values.FirstOrDefault(u => u.wechat_openid == code) : null;
            var user = holder ?? FindUser(q);
            return user == null ? Fail(CODE_ERR_PARAM) : UserReply(user, false, holder != null ? "bound to " + holder.id : "not bound");
        }

        private Reply StoreData(Dictionary<string, string> q)
        {
            var user = FindUser(q);
            string key = Get(q, "key");
            if (user == null || key.Length == 0)
                return Fail(CODE_ERR_PARAM);
            bool overwritten = user.store.ContainsKey(key);
            user.store[key] = Get(q, "value");
            return new Reply
            {
                json = new Dictionary<string, object> { { "code", 0 }, { "msg", CODE_OK }, { "overwritten", overwritten } },
                note = "stored " + key,
            };
        }

        private Reply RetrieveData(Dictionary<string, string> q)
        {
            var user = FindUser(q);
            string key = Get(q, "key");
            if (user == null || key.Length == 0)
                return Fail(CODE_ERR_PARAM);
            string value;
            user.store.TryGetValue(key, out value);
            return Ok(new Dictionary<string, object> { { "key", key }, { "value", value } }, value == null ? "no " + key : "found " + key);
        }

        // ---------------------------------------------------------------- missions

        private Mission FindMission(string id)
        {
            return m_Missions.FirstOrDefault(m => m.id == id);
        }

        private Reply MissionInfo(Dictionary<string, string> q)
        {
            if (FindUser(q) == null)
                return Fail(CODE_ERR_PARAM);
            var list = m_Missions.Select(m => new Dictionary<string, object>
            {
                { "id", m.id }, { "name", m.name }, { "limit_type", m.limit_type }, { "limit", m.limit },
                { "bonus_type", "coin" }, { "bonus", m.bonus }, { "bonus_max", m.bonus_max }, { "daily_bonus_limit", null },
                { "cost_type", "coin" }, { "cost", m.cost }, { "support_multiply", m.support_multiply },
                { "support_client_control", m.support_client_control }, { "max_multiply", m.max_multiply },
            }).ToList();
            return Ok(list, list.Count + " missions");
        }

        /// <summary>The user's records of a mission: today's for a daily mission, all for a global one.</summary>
        private int UsedCount(User user, Mission m)
        {
            DateTime today = Now.Date;
            return m_Records.Count(r => r.user_id == user.id && r.mission_id == m.id && (m.limit_type != "daily" || r.executed.Date == today));
        }

        private static Dictionary<string, object> RecordJson(Record r)
        {
            return new Dictionary<string, object>
            {
                { "id", r.id }, { "user_id", r.user_id }, { "mission_id", r.mission_id }, { "bonus_type", "coin" },
                { "bonus", r.bonus }, { "multiply", r.multiply }, { "cost_type", "coin" }, { "cost", r.cost },
                { "executed_at", Fmt(r.executed) }, { "multiply_at", r.multiplied.HasValue ? Fmt(r.multiplied.Value) : null },
            };
        }

        private static Dictionary<string, object> DeltaJson(User user, int coinDelta, double cashDelta)
        {
            return new Dictionary<string, object>
            {
                { "coin_delta", coinDelta }, { "cash_delta", cashDelta }, { "current_coin", user.coin }, { "current_cash", user.cash },
            };
        }

        private Reply Submit(Dictionary<string, string> q)
        {
            var user = FindUser(q);
            var m = FindMission(Get(q, "mission_id"));
            int? sent = GetInt(q, "bonus", 0);
            int? multiple = GetInt(q, "multiple", 1);
            if (user == null || m == null || sent == null || sent < 0 || multiple == null || multiple < 1)
                return Fail(CODE_ERR_PARAM);
            double bonus = m.support_client_control ? sent.Value : m.bonus;
            if (bonus > m.bonus_max)
                return Fail(CODE_MISSION_BONUS_MAX);
            if (multiple > 1 && !m.support_multiply)
            {
                return Fail(CODE_MULTIPLY_UNSUPPORTED);
            }
            if (multiple > m.max_multiply)
                return Fail(CODE_MULTIPLY_TOO_BIG);
            int used = UsedCount(user, m);
            if (used >= m.limit)
                return Fail(m.limit_type == "daily" ? CODE_MISSION_DAILY_COUNT : CODE_MISSION_GLOBAL_COUNT);
            var now = Now;
            var record = new Record
            {
                id = "r" + m_NextRecord++, user_id = user.id, mission_id = m.id, bonus = bonus, multiply = multiple.Value,
                cost = (int)m.cost, executed = now, multiplied = multiple > 1 ? now : (DateTime?)null,
            };
            m_Records.Add(record);
            int delta = (int)Math.Round(bonus * record.multiply);
            user.coin += delta;
            var data = DeltaJson(user, delta, 0);
            data["record"] = RecordJson(record);
            data["rest_count"] = m.limit - used - 1;
            return Ok(data, string.Format("{0} {1} +{2} coin={3}", m.id, record.id, delta, user.coin));
        }

        private Reply Multiply(Dictionary<string, string> q)
        {
            var user = FindUser(q);
            string recordId = Get(q, "record_id");
            var record = m_Records.FirstOrDefault(r => r.id == recordId);
            int? multiple = GetInt(q, "multiple", 2);
            if (user == null || record == null || record.user_id != user.id || multiple == null
                || (Get(q, "mission_id").Length > 0 && Get(q, "mission_id") != record.mission_id))
            {
                return Fail(CODE_ERR_PARAM);
            }
            var m = FindMission(record.mission_id);
            if (!m.support_multiply)
                return Fail(CODE_MULTIPLY_UNSUPPORTED);
            if (record.multiply > 1)
            {
                return Fail(CODE_MULTIPLY_TWICE);
            }
            if (multiple < 2 || multiple > m.max_multiply)
                return Fail(CODE_MULTIPLY_TOO_BIG);
            if (record.bonus <= 0)
            {
                return Fail(CODE_MULTIPLY_ZERO_BONUS);
            }
            int delta = (int)Math.Round(record.bonus * (multiple.Value - 1));
            record.multiply = multiple.Value;
            record.multiplied = Now;
            user.coin += delta;
            var data = DeltaJson(user, delta, 0);
            data["record"] = RecordJson(record);
            return Ok(data, string.Format("{0} x{1} +{2} coin={3}", record.id, multiple, delta, user.coin));
        }

        /// <summary>
        /// The user's records within the days: days N covers today and the N days before it
        /// (CreditHttpHandler: on 1.2, days 1 gives 1.1 and 1.2); days &lt;= 0 means all time.
        /// </summary>
        private List<Record> RecordsInDays(User user, string missionId, int days, out DateTime begin)
        {
            DateTime today = Now.Date;
            begin = days > 0 ? today.AddDays(-days) : DateTime.MinValue;
            DateTime from = begin;
            return m_Records.Where(r => r.user_id == user.id && (missionId.Length == 0 || r.mission_id == missionId) && r.executed >= from)
                .OrderByDescending(r => r.executed).ToList();
        }

        private Reply Query(Dictionary<string, string> q)
        {
            var user = FindUser(q);
            int? days = GetInt(q, "days", 1), size = GetInt(q, "page_size", 30), index = GetInt(q, "page_index", 1);
            if (user == null || days == null || size == null || index == null || size < 1 || index < 1)
                return Fail(CODE_ERR_PARAM);
            DateTime begin;
            var all = RecordsInDays(user, Get(q, "mission_id"), days.Value, out begin);
            var page = all.Skip((index.Value - 1) * size.Value).Take(size.Value).Select(r => new Dictionary<string, object>
            {
                { "id", r.id }, { "mission_id", r.mission_id }, { "bonus_type", "coin" }, { "bonus", r.bonus },
                { "multiply", r.multiply }, { "cost_type", "coin" }, { "cost", (double)r.cost }, { "time", Fmt(r.executed) },
            }).ToList();
            var data = new Dictionary<string, object>
            {
                { "records", page }, { "total", all.Count }, { "page_index", index.Value }, { "page_size", size.Value },
                { "begin", days > 0 ? begin.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : user.installed_at.Substring(0, 10) },
                { "end", Now.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) },
            };
            return Ok(data, string.Format("{0} of {1} records", page.Count, all.Count));
        }

        private Reply Count(Dictionary<string, string> q)
        {
            var user = FindUser(q);
            string missionId = Get(q, "mission_id");
            int? days = GetInt(q, "days", 1);
            if (user == null || FindMission(missionId) == null || days == null)
                return Fail(CODE_ERR_PARAM);
            DateTime begin;
            int count = RecordsInDays(user, missionId, days.Value, out begin).Count;
            return Ok(new Dictionary<string, object> { { "mission_id", missionId }, { "days", days.Value }, { "count", count } },
                missionId + " count=" + count);
        }

        // ---------------------------------------------------------------- withdraw

        private static int NeedCoins(WithdrawMission w)
        {
            return (int)Math.Round(EXCHANGE_RATE * w.amount);
        }

        private Reply WithdrawInfo(Dictionary<string, string> q)
        {
            var user = FindUser(q);
            if (user == null)
                return Fail(CODE_ERR_PARAM);
            var records = m_Withdrawals.Where(w => w.user_id == user.id).Select(w => new Dictionary<string, object>
            {
                { "id", w.id }, { "user_id", w.user_id }, { "amount", w.amount }, { "coin", w.coin }, { "pay_remark", w.pay_remark },
                { "requested_day", w.requested.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) },
                { "withdraw_channel", w.channel }, { "status", w.status },
            }).ToList();
            var missions = m_WithdrawMissions.Select(w => new Dictionary<string, object>
            {
                { "id", w.id }, { "amount", w.amount }, { "limit", w.limit }, { "text", w.text }, { "description", w.description },
            }).ToList();
            var data = new Dictionary<string, object> { { "records", records }, { "missions", missions }, { "today_exchange_rate", EXCHANGE_RATE } };
            return Ok(data, string.Format("{0} withdrawals, rate {1}", records.Count, EXCHANGE_RATE));
        }

        /// <summary>Exchanges amount * rate coins into cash and records the withdrawal (status 0: requested).</summary>
        private Reply RequestWithdraw(Dictionary<string, string> q)
        {
            var user = FindUser(q);
            string missionId = Get(q, "mission_id");
            var w = m_WithdrawMissions.FirstOrDefault(x => x.id == missionId);
            if (user == null || w == null || Get(q, "real_name").Trim().Length == 0 || Get(q, "id_card").Trim().Length == 0)
                return Fail(CODE_ERR_PARAM);
            if (m_Withdrawals.Count(x => x.user_id == user.id && x.mission_id == w.id) >= w.limit)
            {
                return Fail(CODE_MISSION_GLOBAL_COUNT);
            }
            int need = NeedCoins(w);
            if (user.coin < need)
                return Fail(CODE_ERR);
            user.coin -= need;
            user.cash = Math.Round(user.cash + w.amount, 2);
            user.has_withdrawn = true;
            m_Withdrawals.Add(new Withdrawal
            {
                id = "w" + m_NextRecord++, user_id = user.id, mission_id = w.id, amount = w.amount, coin = need,
                pay_remark = Get(q, "pay_remark"), channel = Get(q, "channel"), requested = Now, status = 0,
            });
            return Ok(DeltaJson(user, -need, w.amount), string.Format("{0} -{1} coin={2} cash={3}", w.id, need, user.coin, user.cash));
        }
    }
}
