/*
 * Drives the whole game, either as a separate Player process through GameRun or in this process by
 * adding GameStart to a root object and stepping the engine loop by hand. Tests in the "game"
 * collection share the credit server fixture; the constructor resets the loop, clears the
 * EventSystem singleton's static field by reflection and gives persistentDataPath a new folder,
 * and Dispose lets pending credit requests finish before resetting. StartGame, Answered and Frames
 * advance time in frames, Text and Board read what panels show, and Now gives UTC Unix
 * milliseconds, the form of the saved lastPlayTimeString.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>A price that the first commit's handlers never give (their price is always 0).</summary>
    class PricedHandler : UpgradeHandler
    {
        readonly string m_Set;

        public PricedHandler(string price)
        {
            m_Set = price;
        }

        /// <summary>
        /// Sets m_Price to the string given at construction instead of computing it, so tests can
        /// price a purchase above, at, or below the player's coins.
        /// </summary>
        protected override void CalculatePrice()
        {
            m_Price = m_Set;
        }
    }

    [Collection("game")]
    public class GameScreenTests : IDisposable
    {
        public GameScreenTests()
        {
            EngineLoop.Reset();
            // Handlers of the games that earlier tests started must not hear this test's events.
            typeof(TSingleton<EventSystem>).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Each test saves into a folder of its own.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "screen_" + Guid.NewGuid().ToString("N"));
        }

        public void Dispose()
        {
            // Lets requests still pending from this test be answered before the loop is reset.
            Answered();
            EngineLoop.Reset();
        }

        // In-process start as the player does it.
        static void StartGame()
        {
            // Adding GameStart starts the game; a tenth of a second of frames lets its start-up
            // run, then Answered waits for the credit module's requests.
            new GameObject("GameRoot").AddComponent<GameStart>();
            Frames(0.1f);
            Answered();
        }

        // Frames until the credit module's requests are answered.
        static void Answered()
        {
            // Bounded at 5000 steps; the 2 ms sleep between steps gives the requests' answers time
            // to arrive while RestClient reports any pending.
            for (int i = 0; i < 5000 && Proyecto26.RestClient.pending > 0; i++)
            {
                Thread.Sleep(2);
                EngineLoop.Step();
            }
        }

        static void Frames(float seconds)
        {
            // Rounds the time to whole frames; if deltaTime were 0.02, 0.1 s would be 5 steps.
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
                EngineLoop.Step();
        }

        static string Text(string panel, string path)
        {
            GameObject go = GameRun.OpenPanel(panel);
            // Null when no active panel has that name.
            return go == null ? null : go.transform.Find(path).GetComponent<Text>().text;
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        static string Board(string screen)
        {
            // Keeps only the trimmed lines naming board items, so the comparison ignores the rest
            // of the show output and its indentation.
            return string.Join("\n", screen.Split('\n').Where(l => l.Contains("/Item:")).Select(l => l.Trim()));
        }

        [Fact]
        public void Board_BuyPlacesAndDragMovesMergesSwaps_EachSavedAndBackOnNextStart()
        {
            const string buy = "click MainPanel/BtnUpgrade";
            var run = new GameRun().Play(buy, buy, buy,
                "drag GamingPanel/Board/Slot0/Item GamingPanel/Board/Slot1",
                "drag GamingPanel/Board/Slot1/Item GamingPanel/Board/Slot5",
                "drag GamingPanel/Board/Slot5/Item GamingPanel/Board/Slot2",
                buy, "show");
            string board = Board(run.LastShow());
            // Bought Lv1 on 0,1,2; 0 onto 1 merged to Lv2; 1 moved to 5; 5 swapped with 2; the
            // merged-away piece came back from the pool for the fourth buy on slot 0.
            Assert.Equal("GamingPanel/Board/Slot0/Item: \"Lv1\"\nGamingPanel/Board/Slot2/Item: \"Lv2\"\nGamingPanel/Board/Slot5/Item: \"Lv1\"", board);
            // Whitespace is stripped so the match holds however the JSON is indented; the list
            // order follows the board's changes, with the fourth buy's piece on slot 0 last.
            string slots = Regex.Replace(run.Save("GameData"), "\\s", "");
            Assert.Contains("\"lstSlotItems\":[{\"slotIndex\":2,\"lvlId\":2},{\"slotIndex\":5,\"lvlId\":1},{\"slotIndex\":0,\"lvlId\":1}]", slots);

            // A second process on the same folder must show the same board, read back from the
            // save.
            Assert.Equal(board, Board(run.Play("show").LastShow()));
        }

        [Fact]
        public void Coins_GrowEverySecondByTheProfitOfEachLevelOnTheBoard()
        {
            // Two buys, a merge of slot 0 onto slot 1 into Lv2, and a third buy leave one Lv2 and
            // one Lv1 on the board.
            var run = new GameRun().Play("click MainPanel/BtnUpgrade", "click MainPanel/BtnUpgrade",
                "drag GamingPanel/Board/Slot0/Item GamingPanel/Board/Slot1", "click MainPanel/BtnUpgrade",
                "show", "wait 10", "show");
            Func<string, int> coins = s => int.Parse(Regex.Match(s, "MainPanel/TxtCoins: \"(\\d+)\"").Groups[1].Value);
            // Coins shown by the first show, taken from the output before the wait.
            int before = coins(run.output.Substring(0, run.output.LastIndexOf("> wait")));
            // Lv2 (row 2: 3) + Lv1 (row 1: 1) a second for 10 s, 11 ticks when a tick falls in the settling frames.
            Assert.Contains(coins(run.LastShow()) - before, new[] { 40, 44 });
            Assert.Contains("MainPanel/BtnUpgrade/TxtPrice: \"0\"", run.LastShow());
        }

        [Fact]
        public void UpgradeButton_FailuresReachMainPanelsMessage_NegativePriceShowsMax()
        {
            StartGame();
            // The test puts its own handlers on the main panel's upgrade button and clicks it,
            // reading the float message text after each click.
            UpgradeButton button = GameRun.OpenPanel("MainPanel").GetComponentInChildren<UpgradeButton>();
            UpgradeItemData item = PlayerInfoMgr.GetItemData(1);
            Func<UpgradeHandler, string> click = handler =>
            {
                handler.SetData(item.GetData(), item);
                button.SetHandler(handler, 1);
                button.btnAction.onClick.Invoke();
                return Text("FloatMessagePanel", "TxtMsg");
            };

            Assert.Equal("The board is full", click(new BigIntUpgradeHandler()));
            // A spend above the coins changes nothing; one of exactly all the coins is allowed.
            long coins = long.Parse(PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal("Not enough coins", click(new PricedHandler((coins + 1).ToString())));
            Assert.Equal(coins.ToString(), Text("MainPanel", "TxtCoins"));
            // The refused spend placed no item on the board.
            Assert.Null(GameRun.OpenPanel("GamingPanel").GetComponentInChildren<DragnDropItem>());
            // Paying exactly all the coins goes through, leaving 0 coins and a Lv1 on slot 0.
            click(new PricedHandler(PlayerInfoMgr.playerCoins.ToString()));
            Assert.Equal("0", PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal("Lv1", Text("GamingPanel", "Board/Slot0/Item"));

            // A negative price makes the price label read Max.
            click(new PricedHandler("-1"));
            Assert.Equal("Max", Text("MainPanel", "BtnUpgrade/TxtPrice"));
        }

        [Fact]
        public void SavedGame_SavedAtOnceEvery60sAndOnFocusLoss_ReloadsKeepEveryUpgradeEntry()
        {
            StartGame();
            string file = Path.Combine(Application.persistentDataPath, "GameData.json");
            // Reads lastPlayTimeString from the file, not from memory, so it changes only when the
            // game writes the file.
            Func<long> savedStamp = () => long.Parse(Regex.Match(File.ReadAllText(file), "\"lastPlayTimeString\"\\s*:\\s*\"(\\d+)\"").Groups[1].Value);
            // Starting the game saves at once with a current stamp.
            Assert.InRange(savedStamp(), Now() - 5000, Now());

            // A marker in memory: only the timed save and focus loss write a fresh stamp. The first
            // timed save falls 60 s after the start, the next 60 s after that.
            GameData data = DataClassHandler<GameData>.data;
            data.lastPlayTimeString = "1";
            // Steps, bounded at 3100 frames, until the first timed save replaces the marker.
            for (int i = 0; i < 3100 && data.lastPlayTimeString == "1"; i++)
                EngineLoop.Step();
            // The marker is set again right after a timed save; 59.9 s later, gaining focus must
            // not save, so the marker survives.
            data.lastPlayTimeString = "1";
            Frames(59.9f);
            EngineLoop.Focus(true);
            Assert.Equal("1", data.lastPlayTimeString);
            // 0.2 s more passes the 60 s mark, and the timed save writes a fresh stamp.
            Frames(0.2f);
            Assert.InRange(savedStamp(), Now() - 5000, Now());
            data.lastPlayTimeString = "1";
            // Losing focus saves at once with a fresh stamp.
            EngineLoop.Focus(false);
            Assert.InRange(savedStamp(), Now() - 5000, Now());

            // A save with no slot list still loads and gets every upgrade entry.
            File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "\"lstSlotItems\"\\s*:\\s*\\[[^\\]]*\\],", ""));
            // Two loads by constructing PlayerInfoMgr: the first reads the save without a slot
            // list, the second reads what the first load saved back.
            for (int load = 2; load <= 3; load++)
            {
                new PlayerInfoMgr();
                // Entry ids must be exactly 1 to the table's row count, none missing or repeated,
                // and each must have a handler.
                Assert.Equal(Enumerable.Range(1, TDUpgradeItemTable.count), DataClassHandler<GameData>.data.lstUpgradeItemDatas.Select(d => d.id).OrderBy(i => i));
                Assert.All(DataClassHandler<GameData>.data.lstUpgradeItemDatas, d => Assert.NotNull(d.GetHandler()));
                DataClassHandler<GameData>.Save();
            }
        }

        [Fact]
        public void Offline_AfterARestartMoreThan120sAwayShowsTheSeconds()
        {
            // An empty session just creates the save folder and its file.
            var run = new GameRun().Play();
            // Rewrites only the saved stamp, to the given number of seconds before now.
            Action<int> awaySince = seconds => File.WriteAllText(Path.Combine(run.dir, "GameData.json"),
                Regex.Replace(run.Save("GameData"), "(\"lastPlayTimeString\"\\s*:\\s*\")\\d+", "${1}" + (Now() - seconds * 1000)));

            awaySince(130);
            string shown = run.Play("show").LastShow();
            // 13\d allows a few seconds between the rewrite and the check.
            Assert.Matches("OfflinePanel/TxtTime: \"You were away for 13\\d seconds\"", shown);
            // Opened on top before the board: it stays above the board's panels.
            Assert.Matches("(?s)\\[GamingPanel\\].*\\[MainPanel\\].*\\[OfflinePanel\\]", shown);
            // 100 s away is below the 120 s boundary, so no offline panel opens.
            awaySince(100);
            Assert.DoesNotContain("[OfflinePanel]", run.Play("show").LastShow());
        }

        [Fact]
        public void Offline_ResumeAfterAPauseChecksThe120sBoundary_InAnyTimeZone()
        {
            StartGame();
            // The saved stamp is UTC: a local clock ahead of UTC must not count as time away.
            string zone = Environment.GetEnvironmentVariable("TZ");
            // On Unix the runtime reads TZ for local time; ClearCachedData makes the change take
            // effect here and again when it is restored.
            Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // 120 s away must not open the panel, checked at the start of the next pass; 121 s
                // must, checked after the loop.
                foreach (int away in new[] { 120, 121 })
                {
                    Assert.Null(GameRun.OpenPanel("OfflinePanel"));
                    DataClassHandler<GameData>.data.lastPlayTimeString = (Now() - away * 1000).ToString();
                    // A pause followed by a resume triggers the away check.
                    EngineLoop.Pause(true);
                    EngineLoop.Pause(false);
                    Frames(0.1f);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
            Assert.Equal("You were away for 121 seconds", Text("OfflinePanel", "TxtTime"));
            // Closing the panel and letting frames pass leaves it closed.
            GameRun.OpenPanel("OfflinePanel").transform.Find("BtnClose").GetComponent<Button>().onClick.Invoke();
            Frames(0.1f);
            Assert.Null(GameRun.OpenPanel("OfflinePanel"));
        }

        [Fact]
        public void Settings_OpenTogglesKeptPrivacyAndCloseAfterTheAnimation()
        {
            // One process opens settings, turns both toggles off, opens privacy, closes, and shows
            // the screen before and after a 0.3 s wait.
            var run = new GameRun().Play("click MainPanel/BtnSetting", "toggle SettingPanel/TogSound off",
                "toggle SettingPanel/TogShake off", "click SettingPanel/BtnPrivacy", "click SettingPanel/BtnClose",
                "show", "wait 0.3", "show", "click MainPanel/BtnUpgrade");
            Assert.Contains("[OpenURL] https://privacy.example/", run.output);
            // The show right after the close still lists the setting panel, since it closes after
            // its animation; the show after the wait no longer does.
            string closing = run.output.Substring(run.output.LastIndexOf("> click SettingPanel/BtnClose"));
            Assert.Contains("[SettingPanel]", closing.Substring(0, closing.IndexOf("> wait")));
            Assert.DoesNotContain("[SettingPanel]", run.LastShow());
            // Sound off goes through AudioMgr: the purchase plays nothing.
            Assert.DoesNotContain("Sound: buy", run.log);
            // Accepts either key order in the saved PlayerPrefs.
            Assert.Matches("\"Sound_State\":0.*\"Buzz_State\":0|\"Buzz_State\":0.*\"Sound_State\":0", run.Save("PlayerPrefs"));

            // A new process on the same folder reopens settings with both toggles still off.
            string kept = run.Play("click MainPanel/BtnSetting", "show").LastShow();
            Assert.Contains("SettingPanel/TogSound [toggle off]", kept);
            Assert.Contains("SettingPanel/TogShake [toggle off]", kept);
        }
    }
}
