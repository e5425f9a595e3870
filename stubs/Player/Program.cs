// Console player: stands in for the engine's player/runtime: it creates the root object, runs the frames and passes typed input to the UI.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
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
        const int SETTLE_FRAMES = 3;
        const int HTTP_WAIT_MS = 10000;

        static Stopwatch m_HttpClock = new Stopwatch();

        public static int Main(string[] args)
        {
            Console.InputEncoding = Encoding.UTF8;
            Console.OutputEncoding = Encoding.UTF8;
            Run(() =>
            {
                new GameObject("GameRoot").AddComponent<SydaTia.Game.GameStart>();
                EngineLoop.Step();
                Show();
            });
            Run(Settle);

            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                if (line == "quit")
                    break;
                // Frames run only in the Settle after each command and in wait, not continuously
                // as in a Unity player, so no game time passes while the player waits for input.
                Run(() => Execute(line));
                Run(Settle);
            }
            Run(EngineLoop.Quit);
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
                Console.WriteLine("! error: " + e.Message);
                Console.Error.WriteLine(e);
            }
            Console.Out.Flush();
        }

        static void Execute(string line)
        {
            string rest;
            string cmd = Head(line, out rest);
            rest = rest.Trim();
            switch (cmd)
            {
                case "show": Show(); break;
                case "click": Click(rest); break;
                case "toggle": SetToggle(rest); break;
                case "type": TypeText(rest); break;
                case "drag": Drag(rest); break;
                case "wait": Wait(rest); break;
                case "pause": EngineLoop.Pause(true); break;
                case "resume": EngineLoop.Pause(false); break;
                case "blur": EngineLoop.Focus(false); break;
                case "focus": EngineLoop.Focus(true); break;
                default: Console.WriteLine("! unknown command"); break;
            }
        }

        // Runs frames, and more while HTTP requests are in flight (HTTP_WAIT_MS at most).
        static void Settle()
        {
            m_HttpClock.Restart();
            while (true)
            {
                for (int i = 0; i < SETTLE_FRAMES; i++)
                    EngineLoop.Step();
                if (!WaitingForHttp())
                    return;
                while (WaitingForHttp())
                {
                    Thread.Sleep(5);
                    EngineLoop.Step();
                }
            }
        }

        static bool WaitingForHttp()
        {
            return Proyecto26.RestClient.pending > 0 && m_HttpClock.ElapsedMilliseconds < HTTP_WAIT_MS;
        }

        static void Wait(string arg)
        {
            float seconds;
            if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
            {
                Console.WriteLine("! usage");
                return;
            }
            // Game time passes in whole frames of Time.deltaTime, run as fast as the loop allows
            // rather than in real time, except while HTTP is awaited. At a deltaTime of 0.02, wait
            // 4.2 is 210 frames.
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            m_HttpClock.Restart();
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Step();
                while (WaitingForHttp())
                    Thread.Sleep(1);
            }
        }

        static List<GameObject> Children(GameObject go)
        {
            List<GameObject> children = new List<GameObject>();
            for (int i = 0; i < go.transform.childCount; i++)
                children.Add(go.transform.GetChild(i).gameObject);
            return children;
        }

        // Every active object holding a panel, depth-first in child order.
        static List<GameObject> OpenPanels(List<GameObject> objects, List<GameObject> panels)
        {
            foreach (GameObject go in objects)
            {
                if (!go.activeSelf)
                    continue;
                if (go.GetComponent<AbstractPanel>() != null)
                    panels.Add(go);
                OpenPanels(Children(go), panels);
            }
            return panels;
        }

        // An open panel's name, then child names: the first active child of that name, else the first.
        static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            GameObject current = FindByName(OpenPanels(EngineLoop.Roots, new List<GameObject>()), names[0]);
            for (int i = 1; i < names.Length && current != null; i++)
                current = FindByName(Children(current), names[i]);
            return current;
        }

        static GameObject FindByName(List<GameObject> list, string name)
        {
            GameObject found = list.Find(go => go.name == name && go.activeSelf);
            return found ?? list.Find(go => go.name == name);
        }

        static T FindComponent<T>(string path, string error) where T : Component
        {
            GameObject go = path.Length > 0 ? Find(path) : null;
            T component = go != null ? go.GetComponent<T>() : null;
            if (go == null)
                Console.WriteLine("! not found: " + path);
            else if (component == null || !go.activeInHierarchy)
                Console.WriteLine("! " + error + ": " + path);
            else
                return component;
            return null;
        }

        // Object names hold no spaces.
        static string Head(string rest, out string tail)
        {
            int space = rest.IndexOf(' ');
            tail = space < 0 ? "" : rest.Substring(space + 1);
            return space < 0 ? rest : rest.Substring(0, space);
        }

        static void Show()
        {
            foreach (GameObject panel in OpenPanels(EngineLoop.Roots, new List<GameObject>()))
            {
                Console.WriteLine("[" + panel.name + "]");
                ShowObject(panel, panel.name);
            }
        }

        static void ShowObject(GameObject go, string path)
        {
            Text text = go.GetComponent<Text>();
            if (text != null)
                Console.WriteLine($"  {path}: \"{Escape(text.text)}\"" + (text.color.a < 1f ? " (alpha " + text.color.a.ToString("0.00", CultureInfo.InvariantCulture) + ")" : ""));
            InputField input = go.GetComponent<InputField>();
            if (input != null)
                Console.WriteLine($"  {path} [input]: \"{Escape(input.text)}\"");
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
                Console.WriteLine($"  {path} [toggle {(toggle.isOn ? "on" : "off")}]");
            if (go.GetComponent<Button>() != null)
                Console.WriteLine($"  {path} [button]");
            foreach (GameObject child in Children(go))
            {
                if (child.activeSelf && child.GetComponent<AbstractPanel>() == null)
                    ShowObject(child, path + "/" + child.name);
            }
        }

        static string Escape(string s)
        {
            return s == null ? "" : s.Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }

        static void Click(string path)
        {
            Button button = FindComponent<Button>(path, "not clickable");
            if (button != null && !button.IsInteractable())
                Console.WriteLine("! not clickable: " + path);
            else if (button != null)
                button.onClick.Invoke();
        }

        static void SetToggle(string rest)
        {
            string state;
            string path = Head(rest, out state);
            if (state != "on" && state != "off")
            {
                Console.WriteLine("! usage");
                return;
            }
            Toggle toggle = FindComponent<Toggle>(path, "not a toggle");
            if (toggle != null && !toggle.IsInteractable())
                Console.WriteLine("! not interactable: " + path);
            else if (toggle != null)
                toggle.isOn = state == "on";
        }

        static void TypeText(string rest)
        {
            string text;
            string path = Head(rest, out text);
            InputField input = FindComponent<InputField>(path, "not an input");
            if (input == null)
                return;
            input.text = text;
            // In Unity, setting text does not end an edit, so the end-edit listeners are called
            // here as if a player had finished typing.
            input.onEndEdit.Invoke(text);
        }

        // Drags the drag handler of FROM or its parents over TO.
        static void Drag(string rest)
        {
            string to;
            Transform t = FindComponent<Transform>(Head(rest, out to), "not found");
            Transform target = t != null ? FindComponent<Transform>(to.Trim(), "not found") : null;
            if (target == null)
                return;
            while (t != null && t.gameObject.GetComponent<IBeginDragHandler>() == null)
                t = t.parent;
            if (t == null)
            {
                Console.WriteLine("! no drag handler");
                return;
            }
            GameObject handler = t.gameObject;
            PointerEventData data = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            // Begin, drag and end all reach the handler in one call, with the target as the
            // raycast hit and no pointer positions; a Unity drag sends its drag events over the
            // frames the pointer moves.
            data.pointerCurrentRaycast = new RaycastResult { gameObject = target.gameObject };
            data.pointerEnter = target.gameObject;
            ExecuteEvents.Execute<IBeginDragHandler>(handler, data, ExecuteEvents.beginDragHandler);
            ExecuteEvents.Execute<IDragHandler>(handler, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute<IEndDragHandler>(handler, data, ExecuteEvents.endDragHandler);
        }
    }
}
