/*
 * Credit-feature tests run end to end, mostly by sending player commands to a GameRun and then
 * reading what its `show` commands printed and the JSON saves it left behind. A few tests instead
 * step EngineLoop in-process and call singletons directly. Each test starts and ends with
 * EngineLoop.Reset and gets a new Guid-named persistentDataPath under the temp folder. The "game"
 * collection keeps xUnit from running these tests in parallel with each other. Txt, Shows and
 * Count pull values out of printed output, Saved and EditSave check and rewrite save files, and
 * Settle and Find follow the player's own frame loop and path lookup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("game")]
    public class CreditTests : IDisposable
    {
        /// <summary>
        /// Panel prefixes as `show` prints them, so M + "TxtTokens" reads the line for
        /// CreditMainPanel_Blue/TxtTokens.
        /// </summary>
        const string M = "CreditMainPanel_Blue/", WH = "CreditWheelPanel_Blue/", JP = "CreditJackpotPanel_Blue/", WD = "CreditWithdrawPanel_Blue/";
        /// <summary>
        /// AD_SHOWN is the line the ad stub prints for "[Ad] show " + placement + " " + tag, so
        /// counting it counts the bonus ads that actually played rather than the clicks.
        /// </summary>
        const string ENTER = "click CreditTopEntryPanel_Blue/BtnEnter", AD = "click " + M + "BtnMoreAd", AD_SHOWN = "[Ad] show MainReward CreditBonusReward";

        public CreditTests()
        {
            // Each test gets its own data folder through the Guid, so anything saved under
            // persistentDataPath in-process is never read back by another test.
            EngineLoop.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "credit_" + Guid.NewGuid().ToString("N"));
        }

        public void Dispose()
        {
            EngineLoop.Reset();
        }

        // The text that a `show` printed for PATH.
        static string Txt(string screen, string path)
        {
            // Takes the quoted text after "PATH: " at its first match. A missing path gives "",
            // and a text holding a quote is cut at that quote because [^"]* stops there; line
            // breaks appear as \n since ShowObject escapes them.
            return Regex.Match(screen, Regex.Escape(path) + ": \"([^\"]*)\"").Groups[1].Value;
        }

        // The output from each `show` on.
        static string[] Shows(GameRun run)
        {
            // Splitting on the echoed "> show" and dropping the first piece leaves one element per
            // show. Each element runs up to the next show, so it also holds what later commands
            // printed, which is why shows[3] can contain the WeChat login.
            return run.output.Split("> show").Skip(1).ToArray();
        }

        static int Count(string text, string part)
        {
            // Regex.Escape makes PART literal, so the brackets in "[Ad] show ..." are matched as
            // text.
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        static void Saved(string json, string key, string value)
        {
            // Any whitespace may stand around the colon, so compact and indented JSON both match;
            // KEY and VALUE are inserted as regex text, not escaped.
            Assert.Matches("\"" + key + "\"\\s*:\\s*" + value, json);
        }

        static void EditSave(GameRun run, string name, string pattern, Func<string, string> value)
        {
            string path = Path.Combine(run.dir, name + ".json");
            // PATTERN must capture the text to keep in group 1 and the old value in group 2. Each
            // match becomes group 1 followed by VALUE of group 2, e.g. a saved lastAttTime date
            // moved back two days.
            File.WriteAllText(path, Regex.Replace(File.ReadAllText(path), pattern, m => m.Groups[1].Value + value(m.Groups[2].Value)));
        }

        // Frames, and more while HTTP requests are in flight, as the player runs them.
        static void Settle()
        {
            // Each round sleeps 5 ms, so request threads get to finish, then steps three frames.
            // Rounds repeat while any request is pending, for about 10 s at most, and at least one
            // round always runs.
            var clock = Stopwatch.StartNew();
            do
            {
                Thread.Sleep(5);
                for (int i = 0; i < 3; i++)
                    EngineLoop.Step();
            } while (Proyecto26.RestClient.pending > 0 && clock.ElapsedMilliseconds < 10000);
        }

        // An open panel's object by the path that `show` prints.
        static Transform Find(string path)
        {
            // A count of 2 keeps all of PATH after the first slash for Transform.Find, so
            // "CreditWithdrawPanel_Blue/Cashes/Toggle1" looks up Cashes/Toggle1 under the panel.
            // PATH must hold a slash, and unlike the player's Find this does not prefer active
            // children.
            string[] names = path.Split('/', 2);
            GameObject panel = GameRun.OpenPanel(names[0]);
            return panel == null ? null : panel.transform.Find(names[1]);
        }

        static void Click(string path)
        {
            // Calls the listeners directly, with none of the player's checks for an active or
            // interactable button.
            Find(path).GetComponent<Button>().onClick.Invoke();
        }

        [Fact]
        public void EntryOpensMainWithPointsAndGuestAsUser_BackCloses()
        {
            var run = new GameRun().Play(ENTER, "show", "click " + M + "BtnBack", "show");
            string nick = Regex.Unescape(Regex.Match(run.Save("CreditLocalData"), "\"nickname\"\\s*:\\s*\"([^\"]+)\"").Groups[1].Value);
            Assert.StartsWith("游客", nick);
            string main = Shows(run)[0];
            Assert.Equal(nick.Replace("游客", "用户"), Txt(main, M + "TxtName"));
            Assert.Equal("0", Txt(main, M + "TxtTokens"));
            Assert.DoesNotContain("[CreditMainPanel_Blue]", run.LastShow());
        }

        [Fact]
        public void ShareMarksTheDayAndShowsTheServersCoins()
        {
            var run = new GameRun().Play(ENTER, "click " + M + "BtnShare", "show");
            // The share stub prints title | description | link, so this checks exactly what the
            // game passed to the share call.
            Assert.Contains("[Share] Let's play! | Such a Funny Game! | https://play.google.com/", run.output);
            Assert.Equal("100", Txt(run.LastShow(), M + "TxtTokens"));
            Saved(run.Save("CreditLocalData"), "isShared", "true");
        }

        [Fact]
        public void AdsLowerTheDaysBonusAndSubmit_NoneLeftWarns()
        {
            // Six bonus-ad clicks but only five ads played: the sixth finds no bonus left and
            // brings the float message, and the saved bonusCount ends at 0.
            var run = new GameRun().Play(ENTER, AD, AD, AD, AD, AD, AD, "show");
            Assert.Equal(5, Count(run.output, AD_SHOWN));
            Assert.Equal("250", Txt(run.LastShow(), M + "TxtTokens"));
            Assert.Contains("[FloatMessage] No more today, come back tomorrow", run.output);
            Saved(run.Save("CreditLocalData"), "bonusCount", "0");
        }

        [Fact]
        public void SpinTakesAChanceTurns4_5sPaysTheRow_BackRefusedWhileTurning()
        {
            var cmds = new System.Collections.Generic.List<string> { ENTER, "click " + M + "BtnWheel", "show" };
            // Each round starts a spin and waits 4.2 s, so the wheel is still turning, then tries
            // Back and a second spin. The next show is expected to read the round's starting count
            // and points, which proves both tries changed nothing. A further 0.2 s, plus the
            // frames every command settles for, lets the spin end before the second show.
            for (int i = 0; i < 5; i++)
                cmds.AddRange(new[] { "click " + WH + "BtnWheel", "wait 4.2", "click " + WH + "BtnBack", "click " + WH + "BtnWheel", "show", "wait 0.2", "show" });
            // A sixth spin with no chances left, then 5 s, closes the commands; only five slice
            // picks may appear in the log.
            var run = new GameRun().Play(cmds.Concat(new[] { "click " + WH + "BtnWheel", "wait 5", "show" }).ToArray());

            string[] shows = Shows(run);
            // Slice prizes from the first wheel show, in slice order. A TxtDes with no leading
            // digits counts as 0, so amounts[id] is what slice id pays.
            int[] amounts = Regex.Matches(shows[0], "Slice\\(Clone\\)/TxtDes: \"(\\d*)").Select(m => m.Groups[1].Value == "" ? 0 : int.Parse(m.Groups[1].Value)).ToArray();
            // The test reads the log's "[I] n" lines, each a single digit, as the slices picked,
            // in spin order.
            int[] ids = Regex.Matches(run.log, "^\\[I\\] (\\d)$", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            Assert.Equal(5, ids.Length);
            int pts = 0;
            for (int i = 0; i < 5; i++)
            {
                // After shows[0], shows alternate between turning and done, so round i reads
                // shows[1 + 2i] and shows[2 + 2i], e.g. round 2 reads shows 5 and 6.
                string turning = shows[1 + 2 * i], done = shows[2 + 2 * i];
                Assert.Equal((4 - i).ToString(), Txt(turning, WH + "TxtWheelCount"));
                // "\\n" is a literal backslash and n, which is how Escape prints a line break;
                // while turning, the points must still equal the total of earlier rounds.
                Assert.Equal("Your points:\\n" + pts, Txt(turning, WH + "TxtPts"));
                pts += amounts[ids[i]];
                Assert.Equal("Your points:\\n" + pts, Txt(done, WH + "TxtPts"));
            }
            // One interstitial is expected per spin whose slice pays more than 0, so a blank slice
            // plays no ad.
            Assert.Equal(ids.Count(id => amounts[id] > 0), Count(run.output, "[Ad] show MainInter CreditWheelInter"));
        }

        [Fact]
        public void JackpotTasksMakeAnAttender_LaterDayPaysCappedShareOnClose()
        {
            // The rule panel opens and closes, then the player attends and watches three ads. The
            // waits add up to 55, 65 and 305 s, which are expected to read as 0, 1 and 5 of the 5
            // play minutes.
            var run = new GameRun().Play(ENTER, "click " + M + "BtnJackpot", "show",
                "click " + JP + "BtnRule", "show", "click CreditJackpotRulePanel_Blue/BtnBack",
                "click " + JP + "BtnAttend", "show", "click CreditCommonPopPanel_Blue/BtnBack",
                AD, AD, AD, "wait 55", "show", "wait 10", "show", "wait 240", "show");
            string[] shows = Shows(run);
            int players = int.Parse(Txt(shows[0], JP + "TxtAttenders").Replace("Players:", ""));
            // The prize pool is 30 per player, e.g. "Players:4" must show 120.
            Assert.Equal((30 * players).ToString(), Txt(shows[0], JP + "TxtPrizeTokens"));
            Assert.Equal(DateTime.Today.ToShortDateString(), Txt(shows[0], JP + "TxtTime"));
            Assert.Contains("[CreditJackpotRulePanel_Blue]", shows[1]);
            Assert.DoesNotContain("[CreditJackpotRulePanel_Blue]", shows[2]);
            Assert.Contains("[Ad] show MainReward CreditJackpotReward", run.output);
            Assert.Contains(JP + "Attended", shows[2]);
            Assert.Contains("TxtDesc: \"1.Watch ads 3/3\"", shows[3]);
            Assert.Contains("TxtDesc: \"2.Play 0/5 minutes\"", shows[3]);
            Assert.Contains("TxtDesc: \"2.Play 1/5 minutes\"", shows[4]);
            Assert.Contains("TxtDesc: \"2.Play 5/5 minutes\"", shows[5]);
            Saved(run.Save("CreditLocalData"), "isAttender", "true");

            // Moving lastAttTime back two days makes the next run a later day for this attender,
            // so opening the jackpot brings up the pay pop. The date is read with DateTime.Parse
            // and written back with ToString, both in the current culture.
            EditSave(run, "CreditLocalData", "(\"lastAttTime\"\\s*:\\s*\")([^\"]+)", t => DateTime.Parse(t).AddDays(-2).ToString());
            run.Play(ENTER, "click " + M + "BtnJackpot", "show", "click CreditJackpotPopPanel_Blue/BtnBack", "show");
            string pop = Shows(run)[0];
            int pt = int.Parse(Txt(pop, "CreditJackpotPopPanel_Blue/TxtPt")), man = int.Parse(Txt(pop, "CreditJackpotPopPanel_Blue/TxtMan"));
            int reward = int.Parse(Txt(pop, "CreditJackpotPopPanel_Blue/TxtReward"));
            // The pay is points over players, capped at 1000 and truncated to int, e.g. 5000 pt
            // and 3 players give 1666.67, which becomes 1000.
            Assert.Equal((int)Math.Min(1000f, pt * 1f / man), reward);
            Assert.InRange(reward, 1, 1000);
            // Closing the pop adds the pay to the 150 tokens that the first run left.
            Assert.Equal((150 + reward).ToString(), Txt(run.LastShow(), M + "TxtTokens"));
        }

        [Fact]
        public void WithdrawWarnsSignsInTimesOutWhenRefusedSucceedsWithNameAndId()
        {
            const string W = "click " + WD + "BtnWithdraw", C = "CreditWithdrawConfirmPanel_Blue/";
            // The server stand-in runs in this process and logs each request's method and path.
            TextWriter stdout = Console.Out;
            var server = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(server));
            // Share and four ads bring the tokens to the 300 that Toggle1 costs, while Toggle10
            // still shows the shortfall. With enough points the first withdraw signs in with
            // WeChat, and the second opens the confirm panel. An ID alone leaves the
            // server-connect panel up until the request times out after the 9 + 1.5 s waits; then
            // a name and a comment get the withdrawal requested, which spends all 300.
            var run = new GameRun().Play(ENTER, "click " + M + "BtnWithdraw", "show", W, "show", "wait 2", "show",
                "click " + WD + "BtnBack", "click " + M + "BtnShare", AD, AD, AD, AD,
                "click " + M + "BtnWithdraw", "toggle " + WD + "Cashes/Toggle10 on", W, "show",
                "toggle " + WD + "Cashes/Toggle1 on", W, "show", W,
                "type " + C + "InputID 110101199001011234", "click " + C + "BtnWithdraw", "show", "wait 9", "show", "wait 1.5",
                "type " + C + "InputName Zhang", "type " + C + "InputComment hi", "click " + C + "BtnWithdraw", "show");
            Console.SetOut(stdout);
            // The name and the ID card are sent in a POST body, not in a GET's URL.
            Assert.Contains("[server] POST /withdraw/api/v1/request_withdraw", server.ToString());
            string[] shows = Shows(run);
            Assert.Equal("300 pts", Txt(shows[0], "Cashes/Toggle1/Item/TxtPt"));
            // The shortfall note shows at alpha 0 until a withdraw is refused, then at full alpha,
            // which prints no alpha suffix, so the line ends right after the quote.
            string faded = "TxtNotEnough: \"积分不足\" (alpha 0.00)", full = "TxtNotEnough: \"积分不足\"\n";
            Assert.Contains(faded, shows[0]);
            Assert.Contains(full, shows[1]);
            Assert.Contains(faded, shows[2]);
            Assert.Contains(full, shows[3]);
            Assert.Contains("[WeChat] login", shows[3]);
            Assert.DoesNotContain("[" + C.TrimEnd('/') + "]", shows[4]);
            Assert.Contains("[CreditServerConnectPanel]", shows[5]);
            Assert.Matches("(?s)wait 1.5\n\\[FloatMessage\\] Withdrawal timed out, try again later\n.*\\[FloatMessage\\] Withdrawal requested", shows[6]);
            Assert.Equal("0", Txt(run.LastShow(), WD + "TxtTokens"));
        }
        [Fact]
        public async Task AchievementsMoveAndSubmitAtGoal_ServerSetsPointsAndCompletions_PanelLists()
        {
            // Only two frames run before the click, so the main panel opens while the guest's
            // register request is still in flight.
            new GameObject("GameRoot").AddComponent<SydaTia.Game.GameStart>();
            EngineLoop.Step();
            EngineLoop.Step();
            // Opened while the guest's register is under way: the name follows when it comes.
            Click("CreditTopEntryPanel_Blue/BtnEnter");
            Text name = Find(M + "TxtName").GetComponent<Text>();
            Assert.Equal("", name.text);
            Settle();
            Assert.StartsWith("用户", name.text);

            // Reaching 10 merges completes the first achievement, and Settle waits for its submit
            // so the 50 tokens arrive from the server.
            TMonoSingleton<CreditMgr>.S.UpdateAchieveData(1, 10);
            Settle();
            Text tokens = Find(M + "TxtTokens").GetComponent<Text>();
            Assert.Equal("50", tokens.text);

            // A global mission done elsewhere: the next fetch of the user's info completes it here.
            using (var http = new HttpClient())
                await http.GetStringAsync(CreditHttpConfig.baseUrl + "/mission/api/v1/submit?mission_id=global_level_8&user_id=" + DataClassHandler<CreditLocalData>.data.userId);
            TSingleton<CreditServerMgr>.S.GetUserInfo();
            Settle();
            // 50 plus 500 for the level-8 mission; the server also sets achievement 2's ptNum to
            // 200.
            Assert.Equal("550", tokens.text);
            Assert.Equal(200, DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveRecorder(2).ptNum);

            Click(M + "BtnAchieve");
            Settle();
            var items = Find("CreditAchievementPanel_Blue/Scroll/Content").GetComponentsInChildren<CreditAchieveItemBase>();
            // Reads the Text of the named child of each listed item, in list order.
            Func<string, string[]> texts = child => items.Select(i => i.transform.Find(child).GetComponent<Text>().text).ToArray();
            Assert.Equal(new[] { "Merge 10/10 times", "Merge 10/100 times", "Buy 0/50 planes", "Reach level 8/8" }, texts("TxtDes"));
            Assert.Equal(new[] { "50pts", "200pts", "300pts", "500pts" }, texts("TxtPt"));
            Assert.Equal(new[] { "ganjun_04", "ganjun_03", "ganjun_02", "ganjun_01" }, items.Select(i => i.transform.Find("ImgIcon").GetComponent<Image>().sprite.name));
            // ImgBg is expected active on just the two goals already reached, Merge 10/10 and
            // Reach level 8/8.
            Assert.Equal(new[] { true, false, false, true }, items.Select(i => i.transform.Find("ImgBg").gameObject.activeSelf));
        }

        [Fact]
        public void MissionCountAndWechatBindCheckHandTheServersAnswerOn()
        {
            new GameObject("GameRoot").AddComponent<SydaTia.Game.GameStart>();
            EngineLoop.Step();
            EngineLoop.Step();
            // The first Settle waits for the guest's register, so userId is set before the share
            // and the queries use it.
            Settle();
            TMonoSingleton<CreditMgr>.S.DoShare();
            Settle();
            string id = DataClassHandler<CreditLocalData>.data.userId;
            CreditHttpPortData.Mission_Count.DataReceive count = null;
            CreditHttpPortData.Bind_Social_Check.DataReceive check = null;
            var http = new CreditHttpHandler();
            // The callbacks only store the answers; the Settle after them runs the frames that
            // deliver both.
            http.QueryMissionFinishCount(id, "daily_share", 1, r => count = r);
            http.BindSocialCheck_Wechat("app", id, "unbound_code", "wechat", r => check = r);
            Settle();
            Assert.Equal(1, count.data.count);
            Assert.Equal(id, check.data.id);
        }

        [Fact]
        public void SavedOnFocusLossAndQuitReadBack_NewDayResetsDailyCounts()
        {
            var run = new GameRun();
            string atBlur;
            // The player runs as its own process, so the saves written on focus loss and on quit
            // are real file writes. GAME_DATA_DIR points it at run.dir, where run.Save reads.
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            info.Environment["GAME_DATA_DIR"] = run.dir;
            using (Process p = Process.Start(info))
            {
                // Stderr, which the analytics stub writes to, is drained in the background so a
                // full pipe cannot stall the player.
                p.BeginErrorReadLine();
                p.StandardInput.Write(string.Join("\n", ENTER, "click " + M + "BtnShare", AD, "blur", "wait 0") + "\n");
                p.StandardInput.Flush();
                string line;
                // Program echoes each command before running it and handles lines in order, so
                // seeing "> wait 0" means the blur and its Settle are done. The save read next is
                // the one made on focus loss; a wait of 0 runs no frames.
                while ((line = p.StandardOutput.ReadLine()) != null && line != "> wait 0")
                {
                }
                atBlur = run.Save("CreditLocalData");
                p.StandardInput.Write(string.Join("\n", "click " + M + "BtnWheel", "click " + WH + "BtnWheel", "wait 5",
                    "click " + M + "BtnJackpot", "click " + JP + "BtnAttend", AD, AD, AD, AD) + "\n");
                // Closing stdin ends the player's read loop so it runs EngineLoop.Quit, and
                // reading to the end keeps a full stdout pipe from blocking the exit.
                p.StandardInput.Close();
                p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
            }
            Saved(atBlur, "isShared", "true");
            // One ad out of the day's five leaves 4 at blur; four more ads after it bring the
            // count saved on quit to 0.
            Saved(atBlur, "bonusCount", "4");
            Saved(run.Save("CreditLocalData"), "bonusCount", "0");

            // Still the same day: no bonus ad plays, one of the five spins is already used, and
            // the four ads after attending cap the watch task at 3/3.
            string[] day = { ENTER, AD, "click " + M + "BtnWheel", "click " + M + "BtnJackpot", "show" };
            run.Play(day);
            Assert.DoesNotContain(AD_SHOWN, run.output);
            Assert.Equal("4", Txt(run.LastShow(), WH + "TxtWheelCount"));
            Assert.Contains("TxtDesc: \"1.Watch ads 3/3\"", run.LastShow());

            // Moving the start date back one day, written as yyyy-MM-dd, makes this run a new day:
            // the bonus ad plays again, and spins, the ad task, attending and sharing start over.
            EditSave(run, "PlayerPrefs", "(\"Creditest_StartDate\"\\s*:\\s*\")([^\"]+)", d => DateTime.Parse(d).AddDays(-1).ToString("yyyy-MM-dd"));
            run.Play(day);
            Assert.Contains(AD_SHOWN, run.output);
            Assert.Equal("5", Txt(run.LastShow(), WH + "TxtWheelCount"));
            Assert.Contains("TxtDesc: \"1.Watch ads 0/3\"", run.LastShow());
            Assert.Contains(JP + "BtnAttend [button]", run.LastShow());
            Saved(run.Save("CreditLocalData"), "isShared", "false");
            Saved(run.Save("CreditLocalData"), "bonusCount", "4");
        }
    }
}
