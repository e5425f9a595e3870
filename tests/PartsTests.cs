/*
 * Tests single parts of the game in this process, each from a reset engine loop and a new
 * persistentDataPath folder, with time advanced by Run, which runs the loop for the given seconds.
 * Small subclasses before the tests record what the framework calls on them: drag events, ticks,
 * state runs, creations, or a fixed node to find. Helpers set non-public fields by reflection,
 * capture console output, and compare vectors within a tolerance. Several tests check pooling:
 * what finishes or is recycled goes back to its pool and is handed out again by the next request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DoozyUI;
using EZCameraShake;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DragProbe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public List<string> got = new List<string>();
        public void OnBeginDrag(PointerEventData e) => got.Add("begin");
        public void OnDrag(PointerEventData e) => got.Add("drag");
        public void OnEndDrag(PointerEventData e) => got.Add("end");
    }

    class Finder : IUINodeFinder
    {
        public Transform node;
        /// <summary>
        /// Returns the set node whatever the flag; with none set it returns null, which the test
        /// uses for a drag command with no target.
        /// </summary>
        public Transform FindNode(bool search) => node;
    }

    class Counter : BaseComponent
    {
        public float ticked;
        public bool gone;
        /// <summary>
        /// Adds up each tick's dt; gone turns true once the entity is unregistered.
        /// </summary>
        public override void Tick(float dt) => ticked += dt;
        public override void OnDestory() => gone = true;
    }

    class CountState : FSMState<EntityBase>
    {
        public float ran;
        public override void Execute(EntityBase owner, float dt) => ran += dt;
    }

    class Creater : TimeCreater
    {
        public int made;
        /// <summary>
        /// Counts down from 10 s; Create runs when the countdown ends.
        /// </summary>
        public Creater() : base(10f) { }
        public override void Create() => made++;
    }

    public class PartsTests : IDisposable
    {
        public PartsTests()
        {
            EngineLoop.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "parts_" + Guid.NewGuid().ToString("N"));
        }

        public void Dispose() => EngineLoop.Reset();

        static void Run(float seconds) => EngineLoop.Run(seconds);

        static void Set(object o, string field, object value)
        {
            FieldInfo f = null;
            // Walks from the runtime type up through its base types, so non-public fields declared
            // in a base class are found too.
            for (Type t = o.GetType(); f == null; t = t.BaseType)
                f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            f.SetValue(o, value);
        }

        // What the action prints to stdout and stderr.
        static string Out(Action act)
        {
            // Both streams go to one writer, so the result holds stdout and stderr in call order;
            // the finally restores them even when the action throws.
            TextWriter stdout = Console.Out, stderr = Console.Error;
            var w = new StringWriter();
            Console.SetOut(w);
            Console.SetError(w);
            try { act(); }
            finally { Console.SetOut(stdout); Console.SetError(stderr); }
            return w.ToString();
        }

        static void Near(Vector3 want, Vector3 got)
        {
            // Sums the absolute differences on the three axes; under 0.001 passes, otherwise the
            // message shows the actual vector.
            Assert.True(Math.Abs(want.x - got.x) + Math.Abs(want.y - got.y) + Math.Abs(want.z - got.z) < 1e-3f, $"got {got.x} {got.y} {got.z}");
        }

        static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

        /// <summary>
        /// The most recently added child, where a newly placed effect or coin is expected.
        /// </summary>
        static Transform Last(Transform t) => t.GetChild(t.childCount - 1);

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        [Fact]
        public void EffectsArePlacedByNameAtTheirSpot_AMissingNameReturnsQuietly()
        {
            var root = new GameObject("EffectRoot").transform;
            // PlayEff places under the gameplay manager's effect root; the other effects go under
            // EffectControl's own transform.
            TMonoSingleton<GameplayMgr>.S.trsRootEffect = root;
            EffectControl fx = TMonoSingleton<EffectControl>.S;
            Transform at = fx.transform;

            fx.PlayEff(V(1, 2, 3), "p_boom");
            Near(V(1, 2, 3), Last(root).position);
            fx.PlayHitEffect(V(4, 5, 6));
            Near(V(4, 5, 6), Last(at).position);
            // The splash does not sit at the given point: for (2, 3, 4) it lands at (2, -7, 0).
            fx.PlaySplashEffect(V(2, 3, 4), "p_boom");
            Near(V(2, -7, 0), Last(at).position);
            fx.PlayBingoEffect(V(0, 1, 0));
            Near(V(0, 1, 0), Last(at).position);

            // The word effect needs a pool named after the word; for (1, 0, 0) it lands at (1, 2,
            // -1.5).
            GameObjectPoolMgr.S.CreatePool("p_eff_Great", Resources.Load<GameObject>("Effects/p_Correct"), 5, 0);
            fx.PlayWordEffect("Great", V(1, 0, 0));
            Near(V(1, 2, -1.5f), Last(at).position);

            var panel = new GameObject("Panel");
            panel.transform.position = V(5, 5, 0);
            UIElement element = panel.AddComponent<UIElement>();
            fx.PlayUiEffect("p_boom", panel.transform, element);
            Transform ui = Last(panel.transform);
            // Layer 5 is Unity's UI layer; the effect sits at the panel's position, scaled by 50.
            Assert.Equal(5, ui.gameObject.layer);
            Near(V(5, 5, 0), ui.position);
            Near(Vector3.one * 50, ui.localScale);

            // Names with no pool or resource add no child anywhere, and PlayBingoEffect returns
            // null.
            int count = at.childCount + panel.transform.childCount;
            fx.PlayUiEffect("p_none", panel.transform, element);
            fx.PlayWordEffect("None", Vector3.zero);
            Assert.Null(fx.PlayBingoEffect(Vector3.zero, "p_none"));
            Assert.Equal(count, at.childCount + panel.transform.childCount);
        }

        [Fact]
        public void PlayedEffectGoesBackToItsPool_CallbackKeptPerPlay_CoinsFlyThenCallBack()
        {
            EffectControl fx = TMonoSingleton<EffectControl>.S;
            int overs = 0;
            // The callback fires once as the effect ends, between 1.9 and 2.1 s after the play.
            ParticleCtrller first = fx.PlayBingoEffect(Vector3.zero, "p_boom", () => overs++);
            Run(1.9f);
            Assert.Equal(0, overs);
            Run(0.2f);
            Assert.Equal(1, overs);
            // The ended effect went back to its pool, so the next play gets the same object; this
            // play passes no callback, so overs stays 1.
            Assert.Same(first, fx.PlayBingoEffect(Vector3.zero));
            Run(2.1f);
            Assert.Equal(1, overs);

            var coins = new GameObject("Coins");
            coins.transform.position = V(100, 0, 0);
            GameObject button = Child(coins, "Button");
            int arrived = 0;
            // The coin starts at the given world position, arrives at local (3, 0, 0) at half
            // scale with its callback between 2.9 and 3.1 s, and is inactive about 2 s after that.
            fx.PlayGetBigCoinsEffect(button.transform, V(1, 1, 0), V(3, 0, 0), () => arrived++, 2.5f);
            Transform coin = Last(coins.transform);
            Near(V(1, 1, 0), coin.position);
            Run(2.9f);
            Assert.Equal(0, arrived);
            Run(0.2f);
            Assert.Equal(1, arrived);
            Near(V(3, 0, 0), coin.localPosition);
            Near(Vector3.one * 0.5f, coin.localScale);
            Run(2.1f);
            Assert.False(coin.gameObject.activeSelf);

            // A pool with no prefab: no coin can be made, yet the callback still runs at once.
            GameObjectPoolMgr.S.CreatePool("Eff_DiamondBigGet", null, 1, 0);
            fx.PlayGetBigCoinsEffect(button.transform, Vector3.zero, Vector3.zero, () => arrived++);
            Assert.Equal(2, arrived);
        }

        [Fact]
        public void CameraFollowsResetsShakesAndZooms()
        {
            var rig = new GameObject("GameCam");
            rig.transform.position = V(0, 1, -10);
            rig.transform.eulerAngles = V(30, 0, 0);
            GameObject lens = Child(rig, "Camera");
            Camera camera = lens.AddComponent<Camera>();
            camera.orthographicSize = 10;
            lens.AddComponent<CameraShaker>();
            // The manager sits on the rig; the lens child holds the Camera and the shaker.
            rig.AddComponent<GameCamMgr>();
            GameCamMgr cam = TMonoSingleton<GameCamMgr>.S;
            Vector3 rest = lens.transform.localPosition;

            var target = new GameObject("Target").transform;
            target.position = V(3, 5, 4);
            cam.SetTargeter(target);
            // One frame of following moves camPosition to (3, 0.5, 2) for a target at (3, 5, 4).
            cam.SetFollowState(true);
            Run(0.02f);
            Near(V(3, 0.5f, 2), cam.camPosition);
            rig.transform.eulerAngles = Vector3.zero;
            // ResetCam restores the rig's starting position and its 30-degree tilt.
            cam.ResetCam();
            Near(V(0, 1, -10), cam.camPosition);
            Near(V(30, 0, 0), rig.transform.eulerAngles);

            cam.CheckDeviceAspect();
            Assert.Equal(1920f / 1080f / 0.23834077f, camera.orthographicSize, 3);
            // After SmoothCam(0.5) and 0.4 s the size has eased to 5.
            cam.SmoothCam(0.5f);
            Run(0.4f);
            Assert.Equal(5f, camera.orthographicSize, 3);

            // The shake instance is private; read by reflection to check that a second start
            // reuses it.
            FieldInfo field = typeof(GameCamMgr).GetField("m_ShakeInstance", BindingFlags.Instance | BindingFlags.NonPublic);
            cam.StartShakeCam(0.5f);
            var shake = (CameraShakeInstance)field.GetValue(cam);
            Run(0.5f);
            Assert.NotEqual(rest, lens.transform.localPosition);
            cam.StopShakeCam();
            Run(0.5f);
            // After a stop the lens settles back to its rest position within 0.5 s.
            Near(rest, lens.transform.localPosition);
            cam.StartShakeCam(0.3f, 2f);
            Assert.Same(shake, field.GetValue(cam));
            Run(0.2f);
            Assert.NotEqual(rest, lens.transform.localPosition);
            cam.StopShakeCam();
            Run(0.5f);

            // A one-off shake moves the lens and settles by itself, with no stop call.
            cam.ShakeExtraOnce(0.5f, 5f, 0.2f);
            Run(0.2f);
            Assert.NotEqual(rest, lens.transform.localPosition);
            Run(0.5f);
            Near(rest, lens.transform.localPosition);
        }

        [Fact]
        public void DragCommandTurnsPressHoldReleaseIntoDragsOnTheNode_WhileTheTopPanelWaits()
        {
            new GameObject("Modules").AddComponent<UIDataModule>();
            // Opens the setting panel on top so the command's effect on its buttons can be seen.
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.SettingPanel);
            Button top = GameRun.OpenPanel("SettingPanel").GetComponentInChildren<Button>();
            DragProbe probe = new GameObject("Node").AddComponent<DragProbe>();
            var cmd = new ButtonDragCommand();
            cmd.SetParam(new object[] { new Finder { node = probe.transform } });
            cmd.Start();
            // While the command runs, the top panel's buttons are not interactable.
            Assert.False(top.IsInteractable());
            Input.SetMouse(true);
            // Holding the mouse for 0.04 s and releasing yields begin, three drags and end on the
            // found node.
            Run(0.04f);
            Input.SetMouse(false);
            Run(0.04f);
            Assert.Equal(new[] { "begin", "drag", "drag", "drag", "end" }, probe.got);

            // Finishing gives interaction back and stops relaying presses to the node.
            cmd.Finish();
            Assert.True(top.IsInteractable());
            Input.SetMouse(true);
            Run(0.02f);
            Assert.Equal(5, probe.got.Count);

            var none = new ButtonDragCommand();
            // With no node the command starts without hiding the top panel, so its mask stays
            // None.
            none.SetParam(new object[] { new Finder() });
            none.Start();
            Assert.Equal(PanelHideMask.None, TMonoSingleton<UIMgr>.S.topPanelHideMask);

            // Runs with no parameters from start to finish; any exception would fail the test.
            var faster = new FasterBoxCommand();
            faster.SetParam(new object[0]);
            faster.Start();
            faster.Finish(true);
        }

        [Fact]
        public void GuideHandlerShowsAndHidesHandPointAndLine_PuttingTheHandBack()
        {
            var go = new GameObject("GuideHand");
            // Kept inactive while the hand, point and line fields are set, so they are in place
            // when it becomes active.
            go.SetActive(false);
            GuideHandler guide = go.AddComponent<GuideHandler>();
            ImageFrameAnim hand = Child(go, "Hand").AddComponent<ImageFrameAnim>();
            Set(guide, "m_Hand", hand);
            Set(guide, "m_Point", Child(go, "Point").AddComponent<Image>());
            Set(guide, "m_Line", Child(go, "Line").AddComponent<Image>());
            hand.transform.localPosition = V(0, 50, 0);
            go.SetActive(true);
            // Active state of the first three children, in the order hand, point, line.
            Func<bool[]> shown = () => Enumerable.Range(0, 3).Select(i => go.transform.GetChild(i).gameObject.activeSelf).ToArray();
            Assert.Equal(new[] { false, false, false }, shown());

            guide.Show();
            Assert.Equal(new[] { true, true, true }, shown());
            Run(1.5f);
            float y = hand.transform.localPosition.y;
            // Mid-loop the hand is somewhere between its start and its end.
            Assert.True(y > -199 && y < 50, "the hand loops from 50 to -200: " + y);

            guide.Hide();
            Assert.Equal(new[] { false, false, false }, shown());
            Run(0.5f);
            // Hide brings the hand back to its start within 0.5 s.
            Near(V(0, 50, 0), hand.transform.localPosition);
        }

        [Fact]
        public void EntityMgrTicksComponentsAndStatesUntilUnregistered()
        {
            var a = new EntityBase();
            var counter = new Counter();
            a.AddComponent(counter);
            var b = new EntityBase();
            var fsm = new EntityFSMCompo();
            b.AddComponent(fsm);
            var state = new CountState();
            // The factory makes state 1; once it is current, the FSM component runs its Execute on
            // each tick.
            fsm.fsmMachine.stateFactory.RegisterState(1, () => state);
            fsm.fsmMachine.SetCurrentStateByID(1);

            EntityMgr.S.RegisterEntity(a);
            EntityMgr.S.RegisterEntity(b);
            // IDs follow the order of registration.
            Assert.Equal(a.EntityID + 1, b.EntityID);
            EntityMgr.S.Tick(0.5f);
            Assert.Equal(0.5f, counter.ticked);
            Assert.Equal(0.5f, state.ran);

            // Unregistering a destroys its components and stops their ticks, while b keeps
            // ticking: 0.5 + 0.25 = 0.75.
            EntityMgr.S.UnRegisterEntity(a);
            Assert.True(counter.gone);
            EntityMgr.S.Tick(0.25f);
            Assert.Equal(0.5f, counter.ticked);
            Assert.Equal(0.75f, state.ran);
            EntityMgr.S.UnRegisterEntity(b);
        }

        [Fact]
        public void CreaterFiresOnEachCountdown_AutoRecycleFiresAfterItsLatestDelay()
        {
            for (int i = 0; i < 20; i++)
            {
                var c = new Creater();
                c.Tick(9.49f);
                Assert.Equal(0, c.made);
                c.Tick(1.02f);
                Assert.Equal(1, c.made);
                c.Tick(9.49f);
                Assert.Equal(1, c.made);
                // After Alloe a 0.1 s tick is enough for the next creation.
                c.Alloe();
                c.Tick(0.1f);
                Assert.Equal(2, c.made);
            }

            GameObject go = GameObjectPoolMgr.S.Allocate("p_Correct");
            var auto = go.AddComponent<AutoRecycleGameObject>();
            Run(0.5f);
            // Setting delayTime 0.5 s after adding restarts the wait: still active 1.9 s later,
            // recycled by 2.1 s, so 2 s from the latest setting.
            auto.delayTime = 2f;
            Run(1.9f);
            Assert.True(go.activeSelf);
            Run(0.2f);
            Assert.False(go.activeSelf);
            // The recycled object is what the next allocation hands back.
            Assert.Same(go, GameObjectPoolMgr.S.Allocate("p_Correct"));
        }

        [Fact]
        public void PlayAdCallsBackAfterAFinishedAd_MissesShowNoAdsThenTheWarning()
        {
            // The language table supplies the float messages' texts.
            TableModule.LoadTables(new[] { TDLanguageTable.metaData });
            new GameObject("Modules").AddComponent<UIDataModule>();
            int calls = 0;
            Action<bool> play = ready =>
            {
                // adReady is set for one PlayAd call only and put back to true after it.
                AdsMgr.S.adReady = ready;
                GameExtensions.PlayAd("tag", () => calls++);
                AdsMgr.S.adReady = true;
            };
            // A ready ad logs its show and calls back a frame later, not during the call.
            Assert.Contains("[Ad] show MainReward tag", Out(() => play(true)));
            Assert.Equal(0, calls);
            Run(0.02f);
            Assert.Equal(1, calls);
            string shown = Out(() =>
            {
                // Sixteen misses, then a ready ad, then one more miss; the ready ad adds no float
                // message and its callback comes on the next run.
                for (int i = 0; i < 16; i++)
                    play(false);
                play(true);
                play(false);
            });
            Run(0.02f);
            Assert.Equal(2, calls);
            var msgs = shown.Split('\n').Where(l => l.StartsWith("[FloatMessage]"));
            // N: NoAds, W: NoAdsWarning; a ready ad starts the count again.
            Assert.Equal(new string('N', 14) + "WWN", string.Concat(msgs.Select(m => m.Contains("No ad is ready") ? "N" : m.Contains("not watched") ? "W" : "?")));
        }

        [Fact]
        public void HelpersShareMeasureAnglesReduceFractionsAndCacheUpdaters()
        {
            // ShareGame prints its share line to the console.
            Assert.Contains("[Share] Let's play! | Such a Funny Game! | https://play.google.com/", Out(GameExtensions.ShareGame));
            // From the x axis to forward, around up, the signed angle is -90.
            Assert.Equal(-90f, GameExtensions.AngleSigned(V(1, 0, 0), Vector3.forward, Vector3.up), 3);
            // 0.75 reduces to 3/4; a whole number gets a denominator of 1.
            Assert.Equal(new[] { "3", "4" }, GameExtensions.dicimalToFraction(0.75f));
            Assert.Equal(new[] { "3", "1" }, GameExtensions.dicimalToFraction(3f));
            Assert.Equal("btn_h", GameExtensions.GetMaskImg("btn"));

            // Updaters are found by full type name and cached, so the second lookup returns the
            // same object.
            ButtonUpdater normal = ButtonUpdater.GetUpdater("SydaTia.Game.ButtonUpdate_Normal");
            Assert.IsType<ButtonUpdate_Normal>(normal);
            Assert.Same(normal, ButtonUpdater.GetUpdater("SydaTia.Game.ButtonUpdate_Normal"));
            // An unknown name returns null both times, yet the not-found line appears only once.
            string log = Out(() =>
            {
                Assert.Null(ButtonUpdater.GetUpdater("SydaTia.Game.NoSuchUpdater"));
                Assert.Null(ButtonUpdater.GetUpdater("SydaTia.Game.NoSuchUpdater"));
            });
            Assert.Single(log.Split('\n'), l => l.Contains("Not Find ButtonUpdater Class:SydaTia.Game.NoSuchUpdater"));
        }

        [Fact]
        public void CreditTranslationFillsItsTextOrLogsWithoutOne()
        {
            // The credit language table supplies the key's text.
            TableModule.LoadTables(new[] { TDCreditLanguageTable.GetLanguageMetaData() });
            var go = new GameObject("Label");
            go.SetActive(false);
            Text text = go.AddComponent<Text>();
            var tr = go.AddComponent<AutoTranslation_Creditest>();
            Set(tr, "m_Key", "ach_merge_10_des");
            Set(tr, "m_Value", new[] { "3", "10" });
            // Activating fills the Text with the two values, giving Merge 3/10 times.
            go.SetActive(true);
            // An object with no Text component only logs an error.
            new GameObject("Bare").AddComponent<AutoTranslation_Creditest>();
            string log = Out(() => Run(0.02f));
            Assert.Equal("Merge 3/10 times", text.text);
            Assert.Contains("[E] Not Find Text Componment On:Bare", log);
        }

        [Fact]
        public void GameTablesParse_ARepeatedKeyKeepsTheFirstRow_AMissingKeyWarns()
        {
            // Loads the three tables from their meta data, then checks rows read from them.
            TableModule.LoadTables(new[] { TDPlayerGradeTable.metaData, TDUnlockLevelTable.metaData, TDFreeUpgradeTable.metaData });
            TDPlayerGrade pilot = TDPlayerGradeTable.GetData(2);
            Assert.Equal("Pilot/1000/280", $"{pilot.gradeName}/{pilot.needExp}/{pilot.diamondTime}");
            Assert.Equal(1.2f, pilot.diamondRate);
            TDUnlockLevel unlock = TDUnlockLevelTable.GetData(6);
            Assert.Equal(new[] { 3, 2, 1 }, new[] { unlock.level_main, unlock.level_Buy_Cash, unlock.level_Buy_Star });
            TDFreeUpgrade free = TDFreeUpgradeTable.GetData(3);
            Assert.Equal(new[] { 3, 2, 20 }, new[] { free.minus_level, free.added_level, free.rate });

            // Each parse replaces the table's rows; these tables key on Id, Level_high and
            // Minus_level, and a repeated key keeps only its first row.
            TDPlayerGradeTable.Parse(Encoding.UTF8.GetBytes("Id\tGradeName\n1\tFirst\n1\tSecond\n"));
            TDUnlockLevelTable.Parse(Encoding.UTF8.GetBytes("Level_high\tLevel_main\n5\t1\n5\t2\n"));
            TDFreeUpgradeTable.Parse(Encoding.UTF8.GetBytes("Minus_level\tRate\n2\t10\n2\t90\n"));
            Assert.Equal("First", Assert.Single(TDPlayerGradeTable.dataList).gradeName);
            Assert.Equal(1, Assert.Single(TDUnlockLevelTable.dataList).level_main);
            Assert.Equal(10, Assert.Single(TDFreeUpgradeTable.dataList).rate);

            string log = Out(() =>
            {
                // A missing key returns null and logs a warning naming the key and the table.
                Assert.Null(TDPlayerGradeTable.GetData(9));
                Assert.Null(TDUnlockLevelTable.GetData(9));
                Assert.Null(TDFreeUpgradeTable.GetData(9));
            });
            foreach (string table in new[] { "TDPlayerGrade", "TDUnlockLevel", "TDFreeUpgrade" })
                Assert.Contains("[W] Can't find key 9 in " + table, log);
        }
    }
}
