using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Runs a test body as a fresh start of the program: in its own AppDomain (the game's singletons
/// are statics), with the working directory on a scratch copy of Assets (the game rewrites
/// Options.xml and tipsConfig.xml) and with the command line the lobby would give.
/// The body must be a lambda that captures nothing; pass values through AppDomain data.
/// </summary>
public static class Isolated
{
    [DllImport("__Internal")]
    static extern int mono_runtime_set_main_args(int argc, string[] argv);

    public static readonly string RepoRoot = findRoot();

    public static void Run(Action body, params string[] args)
    {
        string[] commandLine = new string[args.Length + 1];
        commandLine[0] = "game.exe";
        args.CopyTo(commandLine, 1);
        mono_runtime_set_main_args(commandLine.Length, commandLine);

        string work = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        copyTree(Path.Combine(RepoRoot, "Assets"), Path.Combine(work, "Assets"));
        copyTree(Path.Combine(RepoRoot, "inventory"), Path.Combine(work, "inventory"));
        string oldDir = Environment.CurrentDirectory;
        Environment.CurrentDirectory = work;
        AppDomain domain = AppDomain.CreateDomain("game", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.SetData("body", body);
            domain.DoCallBack(runBody);
        }
        finally
        {
            domain.DoCallBack(TestScene.Shutdown);
            AppDomain.Unload(domain);
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(work, true);
        }
    }

    /// <summary>A failed assert leaves the game's AppDomain as a plain exception with its message and stack.</summary>
    static void runBody()
    {
        try
        {
            ((Action)AppDomain.CurrentDomain.GetData("body"))();
        }
        catch (Exception e)
        {
            throw new Exception(e.ToString());
        }
    }

    /// <summary>The 9 arguments of a lobby start, with names unique to this run.</summary>
    public static string[] LobbyArgs()
    {
        string id = Guid.NewGuid().ToString("N").Substring(0, 8);
        return new string[] { "w2p_mutex" + id, "w2p_event" + id, "w2p_map" + id,
            "p2w_mutex" + id, "p2w_event" + id, "p2w_map" + id, "65536", "lobby" + id };
    }

    static string findRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "Assets")))
        {
            dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        }
        return dir;
    }

    static void copyTree(string from, string to)
    {
        if (!Directory.Exists(from))
        {
            return;
        }
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
        {
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }
        foreach (string dir in Directory.GetDirectories(from))
        {
            copyTree(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
