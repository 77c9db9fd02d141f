// Stand-in for the engine's player input and display: runs the commands a person (or a test) gives
// (click, type, key, load, wait, screen, account, send, quit) between frames, and prints the active screen as text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class PlayerHost
{
    // Frames run after each command so that replies (SDK, server) arrive before the next one.
    public static int SettleFrames = 5;

    public static GameServer.Server Server;

    // Starts the game server stand-in on loopback (on the SDK's configured port, or the one given; 0
    // takes a free one), points the SDK's settings at it and it at the SDK's CDN, registers the scene
    // builders and loads scene 0.
    public static void Start(int port = -1)
    {
        Server = new GameServer.Server();
        Server.Start(port >= 0 ? port : Convert.ToInt32(StoveSDK.Settings["server_port"]));
        StoveSDK.Settings["server_port"] = (long)Server.Port;
        Server.Account["cdn"] = (string)StoveSDK.Settings["cdn_aos"];
        Scenes.Register();
        Engine.LoadFirstScene();
    }

    public static void Stop() { Server.Stop(); }

    // Runs the commands in order; returns what they printed.
    public static string Run(IEnumerable<string> commands)
    {
        StringWriter sw = new StringWriter();
        Run(commands, sw);
        return sw.ToString();
    }

    public static void Run(IEnumerable<string> commands, TextWriter output)
    {
        foreach (string line in commands)
            if (!Execute(line, output)) return;
    }

    // Frames keep running while the person types.
    public static void RunInteractive(TextReader input, TextWriter output)
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() => { string l; while ((l = input.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); });
        reader.IsBackground = true;
        reader.Start();
        while (!Engine.QuitRequested)
        {
            if (lines.TryTake(out string line)) { if (!Execute(line, output)) return; }
            else if (lines.IsCompleted) return;
            else Engine.Step();
        }
    }

    // One command; false once the run should end (quit, or the game asked to quit).
    public static bool Execute(string line, TextWriter output)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        List<CPacket> waiting = PacketManager.Instance ? new List<CPacket>(PacketManager.Instance._recvWaitPacketSeq) : new List<CPacket>();
        try
        {
            switch (words[0])
            {
                case "click":
                    {
                        // "Type.Method [n]" when Type is a component type (nested: Outer+Inner), else a path [n] (names may hold spaces; n: the n-th object there).
                        Match m = Regex.Match(arg, @"^([\w+]+)\.(\w+)(?:\s+(\d+))?$");
                        if (m.Success && FindType(m.Groups[1].Value) != null) Call(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 1);
                        else
                        {
                            Match p = Regex.Match(arg, @"^(.+?)(?:\s+(\d+))?$");
                            UICamera.Click(FindPath(p.Groups[1].Value, p.Groups[2].Success ? int.Parse(p.Groups[2].Value) : 1));
                        }
                        break;
                    }
                case "type":
                    {
                        string[] tf = arg.Split(' ', 2);
                        int dot = tf[0].LastIndexOf('.');
                        Component c = Instance(tf[0].Substring(0, dot), 1);
                        UIInput input = (UIInput)c.GetType().GetField(tf[0].Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c);
                        input.value = tf.Length > 1 ? tf[1] : "";
                        input.Submit();
                        break;
                    }
                case "key":
                    Input.SimulateKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    break;
                case "load":
                    // As a developer opening a scene in the editor: "load TestScene".
                    Application.LoadLevel(arg);
                    break;
                case "wait":
                    Engine.RunFor(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    output.Write(Screen());
                    output.Flush();
                    break;
                case "account":
                    {
                        // As the server's operator would: "account user.nickname \"\"" sets an entry of the account (JSON value).
                        string[] kv = arg.Split(' ', 2);
                        int dot = kv[0].LastIndexOf('.');
                        lock (Server.Account)
                        {
                            JObject parent = dot < 0 ? Server.Account.Data : (JObject)Server.Account.Data.SelectToken(kv[0].Substring(0, dot));
                            parent[kv[0].Substring(dot + 1)] = JToken.Parse(kv[1]);
                        }
                        break;
                    }
                case "send":
                    {
                        // A packet the server sends on its own: "send Kick {\"result\":0}".
                        string[] tb = arg.Split(' ', 2);
                        Server.Send(Enum.Parse<PacketType>(tb[0]), JObject.Parse(tb[1]));
                        break;
                    }
                case "quit":
                    return false;
                default:
                    throw new ArgumentException("unknown command");
            }
        }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.Error.WriteLine("error: " + line + ": " + e.Message);
        }
        for (int i = 0; i < SettleFrames && !Engine.QuitRequested; ++i) Engine.Step();
        // and the requests the command sent (not those already waiting) have their replies.
        Engine.RunUntil(() => !PacketManager.Instance || PacketManager.Instance._recvWaitPacketSeq.All(waiting.Contains), 10);
        return !Engine.QuitRequested;
    }

    static Type FindType(string name)
    {
        return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
    }

    // The n-th (1-based) instance of the type on an active object.
    static Component Instance(string typeName, int n)
    {
        Type t = FindType(typeName) ?? throw new ArgumentException("no type " + typeName);
        Component[] found = UnityEngine.Object.FindObjectsOfType(t).Cast<Component>().Where(c => c.gameObject.activeInHierarchy).ToArray();
        if (found.Length < n) throw new ArgumentException("no active " + typeName + " #" + n);
        return found[n - 1];
    }

    // As a scene-wired NGUI button does: the public handler, without arguments.
    static void Call(string typeName, string method, int n)
    {
        Component c = Instance(typeName, n);
        MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null)
            ?? throw new ArgumentException("no public handler " + typeName + "." + method);
        m.Invoke(c, null);
    }

    // The n-th active object at that path from a root object ("Root/child/grandchild"; clones share a name).
    static GameObject FindPath(string path, int n)
    {
        List<Transform> found = Engine.RootObjects.Select(g => g.transform).ToList();
        string[] parts = path.Split('/');
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            found = found.Where(t => t.name == part && t.gameObject.activeInHierarchy).ToList();
            if (i < parts.Length - 1) found = found.SelectMany(t => t.Cast<Transform>()).ToList();
        }
        if (found.Count < n) throw new ArgumentException("no active object " + path + " #" + n);
        return found[n - 1].gameObject;
    }

    // Every active object that carries a widget, by path, with what it shows.
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Engine.RootObjects)
            if (root.activeInHierarchy) Print(root.transform, root.name, sb);
        return sb.ToString();
    }

    static void Print(Transform t, string path, StringBuilder sb)
    {
        List<string> parts = new List<string>();
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is Behaviour b && !b.enabled) continue;
            if (c is UILabel l) parts.Add("\"" + (l.text ?? "").Replace("\n", "\\n") + "\"");
            else if (c is UISprite s) parts.Add("sprite=" + s.spriteName);
            else if (c is UIToggle tg) parts.Add("toggle=" + (tg.value ? "on" : "off"));
            else if (c is UIInput i) parts.Add("input=\"" + i.value + "\"");
            else if (c is UIButton bt) parts.Add(bt.isEnabled ? "button" : "button(disabled)");
            else if (c is UIProgressBar p) parts.Add("value=" + p.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
        }
        if (parts.Count > 0) sb.Append(path).Append(": ").Append(string.Join(" ", parts)).Append('\n');
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf) Print(child, path + "/" + child.name, sb);
        }
    }
}
