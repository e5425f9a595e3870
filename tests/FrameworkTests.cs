/*
 * Tests the framework's save handler, event system, tab-separated table reader, timer and
 * big-integer type, each against a reset engine loop. The constructor resets the loop and points
 * persistentDataPath at a new temporary folder, so each test saves and loads in a folder of its
 * own, and Dispose resets the loop again. SampleSave records its lifecycle callbacks in a static
 * list, which the save test clears before each load. Parallel tests are turned off for the
 * assembly because the tests share static state such as the loop, the handler's data and that
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class SampleSave : IDataClass
    {
        /// <summary>
        /// Static, so it is shared by every instance and test; the save test clears it before each
        /// Load so its assertions see only that load's callbacks.
        /// </summary>
        internal static List<string> calls = new List<string>();

        public string name = "none";
        public EInt count = 0;
        public List<SlotItemData> slots;

        /// <summary>
        /// Gives slots a list so a fresh save has a collection to add to; the save test shows this
        /// runs only on the load that finds no saved file.
        /// </summary>
        public override void InitWithEmptyData()
        {
            calls.Add("empty");
            slots = new List<SlotItemData>();
        }

        public override void OnDataLoadFinish()
        {
            calls.Add("finish");
        }
    }

    /// <summary>
    /// First and Other both have the value 0, so the event test can check that keys of different
    /// enum types stay apart even when their numbers match.
    /// </summary>
    enum KeysA { First = 0, Second }
    enum KeysB { Other = 0 }

    public class FrameworkTests : IDisposable
    {
        public FrameworkTests()
        {
            EngineLoop.Reset();
            // A new folder per test instance keeps files saved by other tests from being read
            // back.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "fw_" + Guid.NewGuid().ToString("N"));
        }

        public void Dispose()
        {
            EngineLoop.Reset();
        }

        [Fact]
        public void SaveIsWrittenAndReadBack_FreshSaveIsInitedThenFinished()
        {
            SampleSave.calls.Clear();
            // The folder is new, so this load finds no save and calls InitWithEmptyData before
            // OnDataLoadFinish.
            DataClassHandler<SampleSave>.Load();
            Assert.Equal(new[] { "empty", "finish" }, SampleSave.calls);

            DataClassHandler<SampleSave>.data.name = "kept";
            DataClassHandler<SampleSave>.data.count = 7;
            DataClassHandler<SampleSave>.data.slots.Add(new SlotItemData { slotIndex = 3, lvlId = 2 });
            DataClassHandler<SampleSave>.Save();

            SampleSave.calls.Clear();
            // This load reads the file just saved, so only the finish callback runs, and the
            // string, the EInt and the slot list come back with the values set above.
            DataClassHandler<SampleSave>.Load();
            Assert.Equal(new[] { "finish" }, SampleSave.calls);
            Assert.Equal("kept", DataClassHandler<SampleSave>.data.name);
            Assert.Equal(7, (int)DataClassHandler<SampleSave>.data.count);
            Assert.Equal(2, DataClassHandler<SampleSave>.data.slots[0].lvlId);
            Assert.Equal(3, DataClassHandler<SampleSave>.data.slots[0].slotIndex);
        }

        [Fact]
        public void EventKeysOfTwoEnumsStayApart_AndUnregisterStopsDelivery()
        {
            var events = new EventSystem();
            var got = new List<object>();
            // Records the first argument, or the key itself when no argument is sent.
            OnEvent handler = (key, args) => got.Add(args.Length > 0 ? args[0] : key);
            events.Register(KeysA.First, handler);

            // Other shares the number 0 with First but is of another enum, and Second is the same
            // enum with another value; neither may reach the handler.
            events.Send(KeysB.Other, "wrong enum");
            events.Send(KeysA.Second, "wrong key");
            events.Send(KeysA.First, "right");
            Assert.Equal(new object[] { "right" }, got);

            events.UnRegister(KeysA.First, handler);
            events.Send(KeysA.First, "after");
            // got still holds only the earlier "right".
            Assert.Single(got);
        }

        [Fact]
        public void TableReaderSkipsAnExtraColumn()
        {
            // Extra sits between Id and Level and one of its cells holds a space; the blank line
            // is skipped, and the second row with Id 2 repeats a key, so the count stays 2 and
            // GetData(2) keeps the first such row, level 2 and profit 8.
            string text = "Id\tExtra\tLevel\tProfit\n1\tx y\t1\t5\n\n2\tz\t2\t8\n2\tdup\t9\t9\n";
            TDUpgradeItemTable.Parse(Encoding.UTF8.GetBytes(text));

            Assert.Equal(2, TDUpgradeItemTable.count);
            Assert.Equal("1", TDUpgradeItemTable.GetData(1).level);
            Assert.Equal("8", TDUpgradeItemTable.GetData(2).profit);
            Assert.Equal("2", TDUpgradeItemTable.GetData(2).level);
            Assert.Null(TDUpgradeItemTable.GetData(3));
        }

        [Fact]
        public void TimerRepeatsAndCancels_WithIdsAboveZero()
        {
            var ticks = new List<int>();
            int once = TMonoSingleton<Timer>.S.Post2Scale(c => ticks.Add(c), 1f, 3);
            // Declared before the post so the callback can capture it and cancel its own timer.
            int forever = -1;
            int foreverTicks = 0;
            // A repeat count of -1 runs until cancelled; the callback cancels itself on its second
            // tick, so foreverTicks stops at 2 though five seconds would allow more half-second
            // ticks.
            forever = TMonoSingleton<Timer>.S.Post2Really(c =>
            {
                foreverTicks = c;
                if (c == 2)
                    TMonoSingleton<Timer>.S.Cancel(forever);
            }, 0.5f, -1);

            Assert.True(once > 0);
            Assert.True(forever > 0);
            Assert.NotEqual(once, forever);

            // Five seconds covers all three one-second ticks of the first timer, which pass the
            // counts 1, 2, 3.
            EngineLoop.Run(5f);
            Assert.Equal(new[] { 1, 2, 3 }, ticks);
            Assert.Equal(2, foreverTicks);
        }

        [Fact]
        public void BigIntegerParsesAddsAndCompares()
        {
            // Longer than long can hold; adding 1 changes only the last digit.
            var big = new BigInteger("123456789012345678901234567890");
            Assert.Equal("123456789012345678901234567891", (big + 1).ToString());
            Assert.Equal("-5", (new BigInteger(10) - 15).ToString());
            Assert.Equal("0", new BigInteger("").ToString());
            Assert.True(big > new BigInteger(long.MaxValue));
            Assert.True(new BigInteger(-3) < 0);
            Assert.True(new BigInteger("42") == new BigInteger(42));
            Assert.True(new BigInteger(2) >= 2 && new BigInteger(2) <= 2);
        }
    }
}
