using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game played through the host's scenes, against the metrics server stand-in on a free port:
/// its own copy of Resources (settings pointing at that server) and its own data directory.
/// Standard output (OpenURL) is captured in output.
/// </summary>
public sealed class TestGame : IDisposable
{
    public readonly string root = Directory.CreateTempSubdirectory("game-test").FullName;
    public readonly string resources;
    public readonly StringWriter output = new StringWriter();
    public MetricsServer server;
    private readonly int port;
    private readonly TextWriter consoleOut = Console.Out;

    public TestGame(string supportEmail = "", string surveyUrl = "", RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        resources = Path.Combine(root, "Resources");
        string source = Path.Combine(AppContext.BaseDirectory, "Resources");
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(resources, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        File.WriteAllText(Path.Combine(resources, "Settings.json"), "{\"serverUrl\": \"http://localhost:" + port +
            "/\", \"levels\": [\"focus_group\", \"identity\"], \"supportEmail\": \"" + supportEmail +
            "\", \"surveyUrl\": \"" + surveyUrl + "\"}");
        EngineHost.resourcesDirectory = resources;
        Application.persistentDataPath = Path.Combine(root, "data");
        Application.platform = platform;
        Scenes.Register();
        SessionInfo.instance = new SessionInfo();
        SCAPI.NewGame();
        Console.SetOut(output);
        StartServer();
    }

    public void StartServer()
    {
        server = new MetricsServer(port, Path.Combine(root, "server"));
        server.Start();
    }

    public void StopServer()
    {
        server.Stop();
        server = null;
    }

    /// <summary>
    /// The sessions of that game the server holds, as JSON texts.
    /// </summary>
    public string[] StoredSessions(string game = "personality")
    {
        return Directory.GetFiles(Path.Combine(root, "server"), "*_" + game + ".json").Select(File.ReadAllText).ToArray();
    }

    public static GameObject Find(string name)
    {
        return EngineHost.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).First();
    }

    public static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    public static bool Shown(string name)
    {
        return EngineHost.Objects.Any(o => o.name == name && o.activeInHierarchy);
    }

    public static void Click(string name)
    {
        Assert.True(EngineHost.Click(name), "no active interactable button " + name);
    }

    public static void WaitFor(Func<bool> condition, float seconds = 60f)
    {
        for (float waited = 0; !condition(); waited += EngineHost.frameSeconds)
        {
            Assert.True(waited < seconds, "timed out in scene " + EngineHost.activeScene);
            EngineHost.Step();
        }
    }

    public static void WaitForScene(string scene)
    {
        WaitFor(() => EngineHost.activeScene == scene);
    }

    public void PlayToFirstLevel()
    {
        PlayToTerms();
        Click("AcceptTerms");
        WaitForScene("FocusGroupLevel");
    }

    /// <summary>
    /// From the title screen's start to the terms, as a player: Play, a tap on the welcome screen,
    /// login (Return on desktop, Submit elsewhere).
    /// </summary>
    public void PlayToTerms()
    {
        EngineHost.LoadScene("TitleScreen");
        WaitFor(() => EngineHost.FindButton("Play") != null);
        Click("Play");
        WaitFor(() => Shown("Welcome") && !Shown("Title"));
        EngineHost.Wait(0.5f);
        EngineHost.Tap();
        WaitFor(() => Shown("Login") && !Shown("Welcome"));
        EngineHost.Wait(0.5f);
        if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            EngineHost.PressKey(KeyCode.Return);
        }
        else
        {
            Click("Submit");
        }
        WaitFor(() => Shown("Terms"));
        EngineHost.Wait(2f);
    }

    /// <summary>
    /// Through the shown instructions with taps and the awaited key, then no repeat.
    /// </summary>
    public static void SkipInstructions()
    {
        WaitFor(() => EngineHost.FindButton("RepeatNo") != null || Shown("Step1"));
        while (EngineHost.FindButton("RepeatNo") == null)
        {
            if (EngineHost.Objects.Any(o => o.name == "SpaceKey" && o.activeInHierarchy))
            {
                EngineHost.PressKey(KeyCode.Space);
            }
            else
            {
                EngineHost.Tap();
            }
            EngineHost.Step();
        }
        Click("RepeatNo");
    }

    /// <summary>
    /// Answers each face of the level with the named button until the level summary loads.
    /// </summary>
    public static void AnswerAll(string button)
    {
        WaitFor(() =>
        {
            if (EngineHost.FindButton(button) != null && !Shown("PleaseWait"))
            {
                EngineHost.Click(button);
            }
            return EngineHost.activeScene == "LevelSummary";
        });
    }

    public void Dispose()
    {
        Console.SetOut(consoleOut);
        server?.Stop();
        Directory.Delete(root, true);
    }
}
