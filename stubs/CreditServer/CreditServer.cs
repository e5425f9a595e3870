// Credit server stand-in: answers CreditHttpHandler's paths; state in memory and optionally in a file (the real server is not rebuilt).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace CreditServerStandIn
{
    public class CreditServer
    {
        // Refusal texts are CreditDefine's CODE_ values.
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

        private const int EXCHANGE_RATE = 1000;

        private static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, IncludeFields = true };

        private class User
        {
            public string id, name, device_id, wechat_openid = "", wechat_appid = "", wechat_bound_at = "", installed_at, invitation_code;
            public int coin;
            public double cash;
            public bool has_withdrawn;
            public Dictionary<string, string> store = new Dictionary<string, string>();
        }

        private class Record
        {
            public string id, user_id, mission_id;
            public double bonus;
            public int multiply, cost;
            public DateTime executed;
            public DateTime? multiplied;
        }

        private class Withdrawal
        {
            public string id, user_id, mission_id, pay_remark, requested_day, withdraw_channel;
            public double amount;
            public int coin, status;
        }

        // What the data file holds.
        private class State
        {
            public Dictionary<string, User> users = new Dictionary<string, User>();
            public List<Record> records = new List<Record>();
            public List<Withdrawal> withdrawals = new List<Withdrawal>();
            public int nextUser = 1;
            public int nextRecord = 1;
        }

        private class Mission
        {
            public string id, name, limit_type, bonus_type = "coin", cost_type = "coin";
            public int limit, max_multiply = 1;
            public double bonus, bonus_max, cost;
            public double? daily_bonus_limit;
            public bool support_multiply, support_client_control;
        }

        private class WithdrawMission
        {
            public string id, text, description;
            public double amount;
            public int limit;
        }

        private delegate Reply Handler(NameValueCollection q, User user);

        private class Reply
        {
            public int status = 200;
            public object json;
            public string text;
            public string note;
            public string user;
        }

        private readonly Dictionary<string, Handler> m_Routes = new Dictionary<string, Handler>();
        private readonly List<Mission> m_Missions = new List<Mission>();
        private readonly List<WithdrawMission> m_WithdrawMissions = new List<WithdrawMission>();
        private readonly string m_DataFile;
        private State m_State = new State();
        private string m_Saved;
        private HttpListener m_Listener;

        // Usage: CreditServer [--data FILE]; runs until SIGINT or SIGTERM.
        public static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            string config = File.ReadAllText(FindUp("Resources/Config/CreditHttpConfig.asset"));
            var server = new CreditServer(null, args.Length == 2 && args[0] == "--data" ? args[1] : null);
            using (var doc = JsonDocument.Parse(config))
                server.Start(new Uri(doc.RootElement.GetProperty("fields").GetProperty("m_BaseUrl").GetString()).Port);
            var done = new ManualResetEventSlim(false);
            Action<PosixSignalContext> stop = ctx =>
            {
                ctx.Cancel = true;
                done.Set();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, stop))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop))
                done.Wait();
            server.Stop();
        }

        // dataFile keeps the state across runs: loaded here, written after each request that changes it.
        public CreditServer(string achievementTable = null, string dataFile = null)
        {
            Route("/common/api/v1/health_check", (q, none) => Text(DateTimeOffset.Now.ToUnixTimeSeconds().ToString()), false);
            Route("/app_login/api/v1/register", (q, none) => UserReply(NewUser(q), true, "new guest"), false);
            Route("/app_login/api/v1/register_by_sns", RegisterBySns, false);
            Route("/app_login/api/v1/user_info", (q, user) => UserReply(user, false, "user"));
            Route("/app_login/api/v1/bind", Bind);
            Route("/app_login/api/v1/bind_check", BindCheck, false);
            Route("/app_login/api/v1/store_data", StoreData);
            Route("/app_login/api/v1/retrieve_data", RetrieveData);
            Route("/mission/api/v1/get_info", (q, user) => Ok(m_Missions, m_Missions.Count + " missions"));
            Route("/mission/api/v1/submit", Submit);
            Route("/mission/api/v1/multiply", Multiply);
            Route("/mission/api/v1/query", Query);
            Route("/mission/api/v1/count", Count);
            Route("/withdraw/api/v1/get_info", WithdrawInfo);
            Route("/withdraw/api/v1/request_withdraw", RequestWithdraw);
            BuildMissions(achievementTable ?? FindUp("Resources/Table/creditAchievement.txt"));
            if (dataFile != null)
            {
                m_DataFile = Path.GetFullPath(dataFile);
                if (File.Exists(m_DataFile))
                {
                    m_State = JsonSerializer.Deserialize<State>(File.ReadAllText(m_DataFile), s_Json);
                    Console.WriteLine("[server] {0} users from {1}", m_State.users.Count, m_DataFile);
                }
                m_Saved = JsonSerializer.Serialize(m_State, s_Json);
            }
        }

        // needsUser: refuses when user_id names no user.
        private void Route(string path, Handler handler, bool needsUser = true)
        {
            m_Routes[path] = (q, user) => needsUser && user == null ? Fail(CODE_ERR_PARAM) : handler(q, user);
        }

        public void Start(int port)
        {
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            m_Listener.Start();
            var listener = m_Listener;
            new Thread(() => Serve(listener)) { IsBackground = true }.Start();
            Console.WriteLine("[server] listening on http://127.0.0.1:{0}/ ({1} missions, {2} withdraw missions)", port, m_Missions.Count, m_WithdrawMissions.Count);
        }

        public void Stop()
        {
            if (m_Listener == null)
                return;
            m_Listener.Close();
            m_Listener = null;
            Console.WriteLine("[server] stopped");
        }

        // The path under the program's folder or a parent.
        private static string FindUp(string relative)
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, relative)))
                    return Path.Combine(dir.FullName, relative);
            }
            return null;
        }

        // Daily missions, a global one per achievement row, withdraw missions.
        private void BuildMissions(string achievementTable)
        {
            m_Missions.Add(new Mission { id = "daily_bigbonus", name = "每日大奖", limit_type = "daily", limit = 1, bonus_max = 100000, support_client_control = true });
            m_Missions.Add(new Mission { id = "daily_share", name = "每日分享", limit_type = "daily", limit = 1, bonus = 100, bonus_max = 100 });
            m_Missions.Add(new Mission { id = "daily_videoreward", name = "看视频奖励", limit_type = "daily", limit = 10, bonus = 50, bonus_max = 50, support_multiply = true, max_multiply = 2 });
            m_Missions.Add(new Mission { id = "daily_roulette", name = "幸运转盘", limit_type = "daily", limit = 10, bonus_max = 1000, support_client_control = true, support_multiply = true, max_multiply = 2 });
            string[] lines = achievementTable != null ? File.ReadAllLines(achievementTable) : new string[0];
            string[] head = lines.Length > 0 ? lines[0].Split('\t') : lines;
            int id = Array.IndexOf(head, "serverId"), pt = Array.IndexOf(head, "ptNum");
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split('\t');
                double bonus;
                if (id >= 0 && pt >= 0 && cells.Length > Math.Max(id, pt) && double.TryParse(cells[pt], NumberStyles.Float, CultureInfo.InvariantCulture, out bonus))
                    m_Missions.Add(new Mission { id = cells[id], name = cells[id], limit_type = "global", limit = 1, bonus = bonus, bonus_max = bonus });
            }
            foreach (var (amount, limit) in new[] { (0.3, 1), (10.0, 3), (50.0, 3), (100.0, 5) })
            {
                m_WithdrawMissions.Add(new WithdrawMission
                {
                    id = "withdraw_" + Math.Ceiling(amount), amount = amount, limit = limit,
                    text = amount.ToString(CultureInfo.InvariantCulture) + "元", description = (limit == 1 ? "新人专享," : "") + "限" + limit + "次",
                });
            }
        }

        private static string Fmt(DateTime t, string format = "yyyy-MM-dd HH:mm:ss")
        {
            return t.ToString(format, CultureInfo.InvariantCulture);
        }

        // One request at a time: the handlers need no lock.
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
            string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
            var q = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
            // A POST sends its values as a JSON object of strings in the body.
            if (ctx.Request.HasEntityBody)
            {
                using (var reader = new StreamReader(ctx.Request.InputStream))
                using (var body = JsonDocument.Parse(reader.ReadToEnd()))
                {
                    foreach (var p in body.RootElement.EnumerateObject())
                        q[p.Name] = p.Value.GetString();
                }
            }
            Handler route;
            Reply reply;
            try
            {
                User user;
                m_State.users.TryGetValue(Get(q, "user_id"), out user);
                reply = m_Routes.TryGetValue(path, out route) ? route(q, user) : new Reply { status = 404, text = "not found", note = "404" };
                Save();
            }
            catch (Exception e)
            {
                reply = Fail(CODE_ERR_SERVER);
                reply.status = 500;
                reply.note = "500 " + e.Message;
            }
            string user_id = reply.user ?? Get(q, "user_id");
            Console.WriteLine("[server] {0} {1} user={2} -> {3}", ctx.Request.HttpMethod, path, user_id.Length > 0 ? user_id : "-", reply.note);
            try
            {
                ctx.Response.StatusCode = reply.status;
                ctx.Response.ContentType = (reply.json != null ? "application/json" : "text/plain") + "; charset=utf-8";
                ctx.Response.Close(Encoding.UTF8.GetBytes(reply.json != null ? JsonSerializer.Serialize(reply.json, s_Json) : reply.text), false);
            }
            catch (Exception)
            {
            }
        }

        // Writes the data file when the state changed.
        private void Save()
        {
            string json = m_DataFile != null ? JsonSerializer.Serialize(m_State, s_Json) : m_Saved;
            if (json == m_Saved)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(m_DataFile));
            File.WriteAllText(m_DataFile + ".tmp", json);
            File.Move(m_DataFile + ".tmp", m_DataFile, true);
            m_Saved = json;
        }

        private static string Get(NameValueCollection q, string key)
        {
            return q[key] ?? "";
        }

        // The default when absent, null when not a number.
        private static int? GetInt(NameValueCollection q, string key, int def)
        {
            string v = Get(q, key).Trim();
            int n;
            if (v.Length == 0)
                return def;
            return int.TryParse(v, out n) ? n : (int?)null;
        }

        private static Reply Text(string text)
        {
            return new Reply { text = text, note = text };
        }

        private static Reply Fail(string msg)
        {
            return new Reply { json = new { code = s_Codes[msg], msg }, note = msg };
        }

        private static Reply Ok(object data, string note)
        {
            return new Reply { json = new { code = 0, msg = CODE_OK, data }, note = note };
        }

        private static Dictionary<string, object> CoinData(User u, int delta, double cashDelta, Record record = null)
        {
            var data = new Dictionary<string, object> { { "coin_delta", delta }, { "cash_delta", cashDelta }, { "current_coin", u.coin }, { "current_cash", u.cash } };
            if (record != null)
                data["record"] = RecordJson(record);
            return data;
        }

        private static Reply UserReply(User u, bool isNew, string note)
        {
            var data = new
            {
                u.id, u.name, avatar = "", u.device_id, u.wechat_openid, u.wechat_appid, u.wechat_bound_at, u.coin, u.cash,
                u.has_withdrawn, u.installed_at, inviter_id = "", u.invitation_code, is_new = isNew,
            };
            var reply = Ok(data, string.Format("{0} coin={1}", note, u.coin));
            reply.user = u.id;
            return reply;
        }

        private User FindSns(NameValueCollection q)
        {
            string code = Get(q, "bind_code");
            return code.Length > 0 ? m_State.users.Values.FirstOrDefault(u => u.wechat_openid == code) : null;
        }

        private static void SetSns(User user, NameValueCollection q)
        {
            user.wechat_openid = Get(q, "bind_code");
            user.wechat_appid = Get(q, "app_id");
            user.wechat_bound_at = Fmt(DateTime.Now);
        }

        // A guest with 0 coins.
        private User NewUser(NameValueCollection q)
        {
            int num = m_State.nextUser++;
            long ms;
            var user = new User
            {
                id = (100000 + num).ToString(),
                name = "游客" + num,
                device_id = Get(q, "device_id"),
                invitation_code = (0x10000 + num * 7919).ToString("X"),
                installed_at = Fmt(long.TryParse(Get(q, "installed_ts"), out ms) && ms > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime : DateTime.Now),
            };
            m_State.users[user.id] = user;
            return user;
        }

        // The user that holds bind_code, else a new user holding it.
        private Reply RegisterBySns(NameValueCollection q, User none)
        {
            var user = FindSns(q);
            if (Get(q, "bind_code").Length == 0)
                return Fail(CODE_ERR_PARAM);
            if (user != null)
                return UserReply(user, false, "sns login");
            user = NewUser(q);
            SetSns(user, q);
            return UserReply(user, true, "new sns user");
        }

        private Reply Bind(NameValueCollection q, User user)
        {
            var holder = FindSns(q);
            if (Get(q, "bind_code").Length == 0)
                return Fail(CODE_ERR_PARAM);
            if (holder != null && holder != user)
                return Fail(CODE_ERR);
            SetSns(user, q);
            return UserReply(user, false, "bound " + user.wechat_openid);
        }

        // The user that holds bind_code, else the asking user.
        private Reply BindCheck(NameValueCollection q, User user)
        {
            var holder = FindSns(q);
            if ((holder ?? user) == null)
                return Fail(CODE_ERR_PARAM);
            return UserReply(holder ?? user, false, holder != null ? "bound to " + holder.id : "not bound");
        }

        private Reply StoreData(NameValueCollection q, User user)
        {
            string key = Get(q, "key");
            if (key.Length == 0)
                return Fail(CODE_ERR_PARAM);
            bool overwritten = user.store.ContainsKey(key);
            user.store[key] = Get(q, "value");
            return new Reply { json = new { code = 0, msg = CODE_OK, overwritten }, note = "stored " + key };
        }

        private Reply RetrieveData(NameValueCollection q, User user)
        {
            string key = Get(q, "key");
            string value;
            if (key.Length == 0)
                return Fail(CODE_ERR_PARAM);
            user.store.TryGetValue(key, out value);
            return Ok(new { key, value }, (value == null ? "no " : "found ") + key);
        }

        private Mission FindMission(string id)
        {
            return m_Missions.FirstOrDefault(m => m.id == id);
        }

        private static object RecordJson(Record r)
        {
            return new
            {
                r.id, r.user_id, r.mission_id, bonus_type = "coin", r.bonus, r.multiply, cost_type = "coin", r.cost, time = Fmt(r.executed),
                executed_at = Fmt(r.executed), multiply_at = r.multiplied.HasValue ? Fmt(r.multiplied.Value) : null,
            };
        }

        // Adds the mission's bonus (or the sent one where the client sets it) times multiple.
        private Reply Submit(NameValueCollection q, User user)
        {
            var m = FindMission(Get(q, "mission_id"));
            int? sent = GetInt(q, "bonus", 0), multiple = GetInt(q, "multiple", 1);
            if (m == null || sent == null || sent < 0 || multiple == null || multiple < 1)
                return Fail(CODE_ERR_PARAM);
            double bonus = m.support_client_control ? sent.Value : m.bonus;
            if (bonus > m.bonus_max)
                return Fail(CODE_MISSION_BONUS_MAX);
            if (multiple > 1 && !m.support_multiply)
                return Fail(CODE_MULTIPLY_UNSUPPORTED);
            if (multiple > m.max_multiply)
                return Fail(CODE_MULTIPLY_TOO_BIG);
            // Today's records for a daily mission, all for a global one.
            int used = m_State.records.Count(r => r.user_id == user.id && r.mission_id == m.id && (m.limit_type != "daily" || r.executed.Date == DateTime.Today));
            if (used >= m.limit)
                return Fail(m.limit_type == "daily" ? CODE_MISSION_DAILY_COUNT : CODE_MISSION_GLOBAL_COUNT);
            var record = new Record
            {
                id = "r" + m_State.nextRecord++, user_id = user.id, mission_id = m.id, bonus = bonus, multiply = multiple.Value,
                executed = DateTime.Now, multiplied = multiple > 1 ? DateTime.Now : (DateTime?)null,
            };
            m_State.records.Add(record);
            int delta = (int)Math.Round(bonus * record.multiply);
            user.coin += delta;
            var data = CoinData(user, delta, 0, record);
            data["rest_count"] = m.limit - used - 1;
            return Ok(data, string.Format("{0} {1} +{2} coin={3}", m.id, record.id, delta, user.coin));
        }

        private Reply Multiply(NameValueCollection q, User user)
        {
            string recordId = Get(q, "record_id"), missionId = Get(q, "mission_id");
            var record = m_State.records.FirstOrDefault(r => r.id == recordId);
            int? multiple = GetInt(q, "multiple", 2);
            if (record == null || record.user_id != user.id || multiple == null || (missionId.Length > 0 && missionId != record.mission_id))
                return Fail(CODE_ERR_PARAM);
            var m = FindMission(record.mission_id);
            if (!m.support_multiply)
                return Fail(CODE_MULTIPLY_UNSUPPORTED);
            if (record.multiply > 1)
                return Fail(CODE_MULTIPLY_TWICE);
            if (multiple < 2 || multiple > m.max_multiply)
                return Fail(CODE_MULTIPLY_TOO_BIG);
            if (record.bonus <= 0)
                return Fail(CODE_MULTIPLY_ZERO_BONUS);
            int delta = (int)Math.Round(record.bonus * (multiple.Value - 1));
            record.multiply = multiple.Value;
            record.multiplied = DateTime.Now;
            user.coin += delta;
            return Ok(CoinData(user, delta, 0, record), string.Format("{0} x{1} +{2} coin={3}", record.id, multiple, delta, user.coin));
        }

        // Newest first, since `days` days before today (days 1 on 1.2: 1.1 and 1.2); days <= 0: all.
        private List<Record> RecordsInDays(User user, string missionId, int days)
        {
            DateTime begin = days > 0 ? DateTime.Today.AddDays(-days) : DateTime.MinValue;
            return m_State.records.Where(r => r.user_id == user.id && (missionId.Length == 0 || r.mission_id == missionId) && r.executed >= begin)
                .OrderByDescending(r => r.executed).ToList();
        }

        private Reply Query(NameValueCollection q, User user)
        {
            int? days = GetInt(q, "days", 1), size = GetInt(q, "page_size", 30), index = GetInt(q, "page_index", 1);
            if (days == null || size == null || index == null || size < 1 || index < 1)
                return Fail(CODE_ERR_PARAM);
            var all = RecordsInDays(user, Get(q, "mission_id"), days.Value);
            var page = all.Skip((index.Value - 1) * size.Value).Take(size.Value).Select(RecordJson).ToList();
            var data = new
            {
                records = page, total = all.Count, page_index = index, page_size = size,
                begin = days > 0 ? Fmt(DateTime.Today.AddDays(-days.Value), "yyyy-MM-dd") : user.installed_at.Substring(0, 10),
                end = Fmt(DateTime.Today, "yyyy-MM-dd"),
            };
            return Ok(data, string.Format("{0} of {1} records", page.Count, all.Count));
        }

        private Reply Count(NameValueCollection q, User user)
        {
            string missionId = Get(q, "mission_id");
            int? days = GetInt(q, "days", 1);
            if (FindMission(missionId) == null || days == null)
                return Fail(CODE_ERR_PARAM);
            int count = RecordsInDays(user, missionId, days.Value).Count;
            return Ok(new { mission_id = missionId, days, count }, missionId + " count=" + count);
        }

        private Reply WithdrawInfo(NameValueCollection q, User user)
        {
            var records = m_State.withdrawals.Where(w => w.user_id == user.id).ToList();
            var data = new { records, missions = m_WithdrawMissions, today_exchange_rate = EXCHANGE_RATE };
            return Ok(data, string.Format("{0} withdrawals, rate {1}", records.Count, EXCHANGE_RATE));
        }

        // Exchanges amount * rate coins into cash; status 0: requested.
        private Reply RequestWithdraw(NameValueCollection q, User user)
        {
            var w = m_WithdrawMissions.FirstOrDefault(x => x.id == Get(q, "mission_id"));
            if (w == null || Get(q, "real_name").Trim().Length == 0 || Get(q, "id_card").Trim().Length == 0)
                return Fail(CODE_ERR_PARAM);
            if (m_State.withdrawals.Count(x => x.user_id == user.id && x.mission_id == w.id) >= w.limit)
                return Fail(CODE_MISSION_GLOBAL_COUNT);
            int need = (int)Math.Round(EXCHANGE_RATE * w.amount);
            if (user.coin < need)
                return Fail(CODE_ERR);
            user.coin -= need;
            user.cash = Math.Round(user.cash + w.amount, 2);
            user.has_withdrawn = true;
            m_State.withdrawals.Add(new Withdrawal
            {
                id = "w" + m_State.nextRecord++, user_id = user.id, mission_id = w.id, amount = w.amount, coin = need,
                pay_remark = Get(q, "pay_remark"), withdraw_channel = Get(q, "channel"), requested_day = Fmt(DateTime.Today, "yyyy-MM-dd"),
            });
            return Ok(CoinData(user, -need, w.amount), string.Format("{0} -{1} coin={2} cash={3}", w.id, need, user.coin, user.cash));
        }
    }
}
