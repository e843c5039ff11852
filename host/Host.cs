using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays Unity's part: starts the lobby stand-in when given the lobby's 8 arguments, puts the start
/// component on "StartupGlobalObject" and runs frames, feeding the scenario's input.
///   Host.exe [--start Type[,Type...]] [--frames N] [--scenario FILE] [8 lobby arguments]
/// </summary>
public static class Host
{
    [DllImport("__Internal")]
    static extern int mono_runtime_set_main_args(int argc, string[] argv);

    private static int s_debugMsgShown;

    /// <summary>The game's debug window messages go to the log too.</summary>
    private static void echoDebugMsg()
    {
        string text = DebugMsg.instance.getMessage();
        if (text.Length < s_debugMsgShown)
        {
            s_debugMsgShown = 0;
        }
        foreach (string msg in text.Substring(s_debugMsgShown).Split(new string[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
        {
            Console.WriteLine("[DebugMsg] " + msg);
        }
        s_debugMsgShown = text.Length;
    }

    public static int Main(string[] args)
    {
        string startType = "StartupEntryImpl_mono";
        int frames = int.MaxValue;
        string scenario = null;
        List<string> gameArgs = new List<string>();
        gameArgs.Add(Environment.GetCommandLineArgs()[0]);
        for (int i = 0; i < args.Length; ++i)
        {
            if (args[i] == "--start") startType = args[++i];
            else if (args[i] == "--frames") frames = int.Parse(args[++i]);
            else if (args[i] == "--scenario") scenario = args[++i];
            else gameArgs.Add(args[i]);
        }
        // The game reads its command line itself: it sees only the lobby's arguments.
        mono_runtime_set_main_args(gameArgs.Count, gameArgs.ToArray());
        // Configs are parsed with the current culture, as on the machines the game was made for.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        if (gameArgs.Count >= 9)
        {
            Lobby lobby = new Lobby();
            lobby.Start(gameArgs.ToArray());
            // Unless a proxy is set, the game's web requests go to the lobby's pages.
            if (Environment.GetEnvironmentVariable("UNITY_WWW_PROXY") == null)
            {
                Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", lobby.web.proxyAddress);
            }
        }
        GameObject startup = new GameObject(GameResourceDef.Name_startupGlobalObj);
        foreach (string name in startType.Split(','))
        {
            Type type = typeof(StartupEntryBase_mono).Assembly.GetType(name);
            if (type == null)
            {
                Console.WriteLine("no MonoBehaviour named " + name);
                return 2;
            }
            startup.AddComponent(type);
        }

        Scenario input = new Scenario(scenario);
        for (int frame = 0; frame < frames && !Engine.QuitRequested; ++frame)
        {
            input.apply(frame);
            Engine.Step();
            input.framesRun = frame + 1;
            echoDebugMsg();
        }
        Console.WriteLine("[Host] stopped after " + input.framesRun + " frames");
        // The game leaves foreground threads running (its shared-memory reader, the lobby watch).
        Environment.Exit(0);
        return 0;
    }
}
