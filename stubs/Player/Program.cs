// Console player: stands in for the engine's player/runtime: it creates the root object, runs the frames and passes typed input to the UI.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        // Frames run after every command so that posted callbacks get their turn.
        const int SETTLE_FRAMES = 3;
        // Longest real time spent waiting on HTTP requests for one command.
        const int HTTP_WAIT_MS = 10000;

        static Stopwatch m_HttpClock = new Stopwatch();

        public static int Main(string[] args)
        {
            try
            {
                Console.InputEncoding = new UTF8Encoding(false);
                Console.OutputEncoding = new UTF8Encoding(false);
            }
            catch (Exception)
            {
            }

            Run(() =>
            {
                GameObject root = new GameObject("GameRoot");
                root.AddComponent<SydaTia.Game.GameStart>();
                EngineLoop.Step();
                Show();
            });
            Run(Settle);
            Console.Out.Flush();

            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;

                Console.WriteLine("> " + line);
                if (line == "quit")
                    break;

                Run(() => Execute(line));
                Run(Settle);
                Console.Out.Flush();
            }

            Run(EngineLoop.Quit);
            Console.Out.Flush();
            return 0;
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Console.WriteLine("! error: " + e.Message);
                Console.Error.WriteLine(e);
            }
        }

        static void Execute(string line)
        {
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();

            switch (cmd)
            {
                case "show":
                    Show();
                    break;
                case "click":
                    Click(rest);
                    break;
                case "toggle":
                    SetToggle(rest);
                    break;
                case "type":
                    TypeText(rest);
                    break;
                case "drag":
                    Drag(rest);
                    break;
                case "wait":
                    Wait(rest);
                    break;
                case "pause":
                    EngineLoop.Pause(true);
                    break;
                case "resume":
                    EngineLoop.Pause(false);
                    break;
                case "blur":
                    EngineLoop.Focus(false);
                    break;
                case "focus":
                    EngineLoop.Focus(true);
                    break;
                default:
                    Console.WriteLine("! unknown command");
                    break;
            }
        }

        #region Frames

        // Runs a few frames, then keeps stepping while HTTP requests are in flight (capped in real time).
        static void Settle()
        {
            m_HttpClock.Restart();
            while (true)
            {
                for (int i = 0; i < SETTLE_FRAMES; i++)
                    EngineLoop.Step();

                if (Proyecto26.RestClient.pending <= 0 || m_HttpClock.ElapsedMilliseconds >= HTTP_WAIT_MS)
                    return;

                while (Proyecto26.RestClient.pending > 0 && m_HttpClock.ElapsedMilliseconds < HTTP_WAIT_MS)
                {
                    Thread.Sleep(5);
                    EngineLoop.Step();
                }
            }
        }

        static void Wait(string arg)
        {
            float seconds;
            if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
            {
                Console.WriteLine("! usage: wait SECONDS");
                return;
            }

            int frames = (int)Math.Round(seconds / Time.deltaTime);
            m_HttpClock.Restart();
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Step();
                while (Proyecto26.RestClient.pending > 0 && m_HttpClock.ElapsedMilliseconds < HTTP_WAIT_MS)
                    Thread.Sleep(1);
            }
        }

        #endregion

        #region Scene

        static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in EngineLoop.Roots)
            {
                if (go != null)
                    roots.Add(go);
            }
            return roots;
        }

        static List<GameObject> Children(GameObject go)
        {
            List<GameObject> children = new List<GameObject>();
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child != null && child.gameObject != null)
                    children.Add(child.gameObject);
            }
            return children;
        }

        // Every active object holding a panel, depth-first in child order.
        static List<GameObject> OpenPanels()
        {
            List<GameObject> panels = new List<GameObject>();
            foreach (GameObject root in Roots())
                CollectPanels(root, panels);
            return panels;
        }

        static void CollectPanels(GameObject go, List<GameObject> panels)
        {
            if (!go.activeSelf)
                return;
            if (go.GetComponent<AbstractPanel>() != null)
                panels.Add(go);
            foreach (GameObject child in Children(go))
                CollectPanels(child, panels);
        }

        static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            GameObject current = null;
            foreach (GameObject panel in OpenPanels())
            {
                if (panel.name == names[0])
                {
                    current = panel;
                    break;
                }
            }
            if (current == null)
                current = FindByName(Roots(), names[0]);

            for (int i = 1; i < names.Length && current != null; i++)
                current = FindByName(Children(current), names[i]);
            return current;
        }

        // The first active object of that name, else the first of that name.
        static GameObject FindByName(List<GameObject> list, string name)
        {
            GameObject found = null;
            foreach (GameObject go in list)
            {
                if (go.name != name)
                    continue;
                if (go.activeSelf)
                    return go;
                if (found == null)
                    found = go;
            }
            return found;
        }

        // Finds the object at PATH or prints that nothing is there.
        static GameObject FindOrSay(string path)
        {
            GameObject go = path.Length > 0 ? Find(path) : null;
            if (go == null)
                Console.WriteLine("! not found: " + path);
            return go;
        }

        // Splits "A B" where A is a path that may hold spaces: the first split whose head finds an object.
        static void SplitPath(string rest, out string head, out string tail)
        {
            int space = rest.IndexOf(' ');
            while (space >= 0)
            {
                if (Find(rest.Substring(0, space)) != null)
                    break;
                space = rest.IndexOf(' ', space + 1);
            }
            if (space < 0)
                space = rest.IndexOf(' ');

            head = space < 0 ? rest : rest.Substring(0, space);
            tail = space < 0 ? "" : rest.Substring(space + 1);
        }

        #endregion

        #region Commands

        static void Show()
        {
            foreach (GameObject panel in OpenPanels())
            {
                Console.WriteLine("[" + panel.name + "]");
                ShowObject(panel, panel.name, true);
            }
        }

        static void ShowObject(GameObject go, string path, bool isPanelRoot)
        {
            if (!go.activeSelf)
                return;
            if (!isPanelRoot && go.GetComponent<AbstractPanel>() != null)
                return;

            Text text = go.GetComponent<Text>();
            if (text != null)
                Console.WriteLine("  " + path + ": \"" + Escape(text.text) + "\"");
            InputField input = go.GetComponent<InputField>();
            if (input != null)
                Console.WriteLine("  " + path + " [input]: \"" + Escape(input.text) + "\"");
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
                Console.WriteLine("  " + path + " [toggle " + (toggle.isOn ? "on" : "off") + "]");
            Button button = go.GetComponent<Button>();
            if (button != null)
                Console.WriteLine("  " + path + " [button]");

            foreach (GameObject child in Children(go))
                ShowObject(child, path + "/" + child.name, false);
        }

        static string Escape(string s)
        {
            if (s == null)
                return "";
            return s.Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }

        static void Click(string path)
        {
            GameObject go = FindOrSay(path);
            if (go == null)
                return;

            Button button = go.GetComponent<Button>();
            if (button == null || !go.activeInHierarchy || !button.interactable)
            {
                Console.WriteLine("! not clickable: " + path);
                return;
            }
            button.onClick.Invoke();
        }

        static void SetToggle(string rest)
        {
            int space = rest.LastIndexOf(' ');
            string state = space < 0 ? "" : rest.Substring(space + 1);
            if (state != "on" && state != "off")
            {
                Console.WriteLine("! usage: toggle PATH on|off");
                return;
            }

            string path = rest.Substring(0, space).Trim();
            GameObject go = FindOrSay(path);
            if (go == null)
                return;

            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle == null || !go.activeInHierarchy)
            {
                Console.WriteLine("! not a toggle: " + path);
                return;
            }
            toggle.isOn = state == "on";
        }

        static void TypeText(string rest)
        {
            string path, text;
            SplitPath(rest, out path, out text);
            GameObject go = FindOrSay(path);
            if (go == null)
                return;

            InputField input = go.GetComponent<InputField>();
            if (input == null || !go.activeInHierarchy)
            {
                Console.WriteLine("! not an input: " + path);
                return;
            }
            input.text = text;
            if (input.onEndEdit != null)
                input.onEndEdit.Invoke(text);
        }

        static void Drag(string rest)
        {
            string from, to;
            SplitPath(rest, out from, out to);
            to = to.Trim();
            GameObject fromGo = FindOrSay(from);
            if (fromGo == null)
                return;
            GameObject toGo = FindOrSay(to);
            if (toGo == null)
                return;

            GameObject handler = null;
            for (Transform t = fromGo.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponent<IBeginDragHandler>() != null)
                {
                    handler = t.gameObject;
                    break;
                }
            }
            if (handler == null)
            {
                Console.WriteLine("! no drag handler");
                return;
            }

            PointerEventData data = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            RaycastResult hit = new RaycastResult();
            hit.gameObject = toGo;
            data.pointerCurrentRaycast = hit;
            data.pointerEnter = toGo;
            data.pointerDrag = handler;

            ExecuteEvents.Execute<IBeginDragHandler>(handler, data, ExecuteEvents.beginDragHandler);
            ExecuteEvents.Execute<IDragHandler>(handler, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute<IEndDragHandler>(handler, data, ExecuteEvents.endDragHandler);
        }

        #endregion
    }
}
