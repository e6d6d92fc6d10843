using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game as the start runs it, in its own load context so that several games (each with the
/// engine's and the scripts' statics) share the test process; the clock runs faster than real time.
/// </summary>
public sealed class Player
{
    static readonly string[] own = { "example", "Game", "UnityEngine", "Photon", "Common" };
    readonly AssemblyLoadContext context = new Context();
    readonly object game;
    public readonly string Folder;

    class Context : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name) =>
            own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
    }

    /// <summary>The lobby's app check asks a server on the internet; in tests it goes through a dead proxy and fails.</summary>
    static Player() => System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("http://127.0.0.1:9", true);

    public Player(int port, string folder = null, string scene = "StartScene")
    {
        Folder = folder ?? Directory.CreateTempSubdirectory().FullName;
        Type type = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "example.dll")).GetType("Example.Game");
        game = Activator.CreateInstance(type, "127.0.0.1:" + port, Folder, scene, false, false);
    }

    readonly System.Text.StringBuilder printed = new System.Text.StringBuilder();

    public string Do(params string[] commands)
    {
        string lines = string.Join("\n", commands.Select(c => (string)game.GetType().GetMethod("Do").Invoke(game, new object[] { c })));
        printed.Append(lines).Append('\n');
        return lines;
    }

    /// <summary>Calls a static method of a stand-in class in this game's engine and returns what it printed.</summary>
    public string Call(string type, string method, params object[] args)
    {
        Assembly engine = context.Assemblies.First(a => a.GetName().Name == "UnityEngine");
        var log = (System.Collections.Generic.List<string>)engine.GetType("UnityEngine.Engine").GetField("Log").GetValue(null);
        int from = log.Count;
        engine.GetType(type).GetMethod(method).Invoke(null, args);
        return string.Join("\n", log.Skip(from));
    }

    /// <summary>From the start to the lobby with a name registered and logged in.</summary>
    public Player Register(string name)
    {
        Look("[RegisterBtn]");
        // The connection takes real time; a login sent before it is lost.
        for (int i = 0; i < 600 && !printed.ToString().Split('\n').Contains("Connect"); i++) Do("wait 0.1");
        Do("type Username " + name, "tap RegisterBtn");
        Look("LabbyUIForm/Hint: ");
        return this;
    }

    /// <summary>Runs the game until the marker is printed, as network replies take real time.</summary>
    public string Until(string marker, double seconds = 60)
    {
        string log = "";
        for (double t = 0; t < seconds && !log.Contains(marker); t += 0.1) log += Do("wait 0.1") + "\n";
        return log;
    }

    /// <summary>Looks until the screen shows the expected text, as server replies take real time.</summary>
    public string Look(string expected, double seconds = 30)
    {
        string look = Do("look");
        for (double t = 0; t < seconds && !look.Contains(expected); t += 0.1) look = Do("wait 0.1", "look");
        return look;
    }

    /// <summary>Runs several games side by side for the given seconds.</summary>
    public static void Wait(double seconds, params Player[] players)
    {
        for (double t = 0; t < seconds - 1e-6; t += 0.1) foreach (Player p in players) p.Do("wait 0.1");
    }
}

/// <summary>The server stand-in on a free port, for one test.</summary>
public sealed class Server : IDisposable
{
    readonly ChairServer.Server server;
    public int Port => server.Port;

    public Server(int roomSize = 1, string version = null)
    {
        server = new ChairServer.Server(0, roomSize, version);
        server.RunInBackground();
    }

    public void Dispose() => server.Stop();
}
