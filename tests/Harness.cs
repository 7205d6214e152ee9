using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh for each test, as a new start of the program would: the example's
/// scenes on the stand-in's frame loop, with its own preferences file and printed output.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    private readonly TextWriter _console = Console.Out;
    private readonly string _preferences = Path.GetTempFileName();

    protected GameTest()
    {
        Console.SetOut(Output);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", _preferences);
        // Nothing listens there, so no test reaches the puzzle server that the code names.
        Environment.SetEnvironmentVariable("WEB_REQUEST_BASE_URL", "http://127.0.0.1:" + FreePort() + "/");
        Scenes.Register();
        StartFresh();
    }

    public virtual void Dispose()
    {
        // A game still being generated would land in the next test.
        Until(() => SceneManager.CurrentScene != SceneNavigation.ScreenGameboard || GameManager.PuzzleGenerated);
        Console.SetOut(_console);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
        Environment.SetEnvironmentVariable("WEB_REQUEST_BASE_URL", null);
        File.Delete(_preferences);
    }

    /// <summary>Empties the scene and puts the statics back as a new process has them.</summary>
    protected static void StartFresh()
    {
        EngineLoop.Reset();
        GameManager.PuzzleGenerated = false;
        GameManager.CurrentGame = null;
        TutorialManager.IsTutorialActive = false;
        InfoPanel.IsShown = true;
        InfoPanel.Position = 0;
        DailyPuzzleManager.IsLoaded = false;
        DailyPuzzleManager.PlayDailyPuzzle = false;
        DailyPuzzleManager.TodaysDate = "";
        AdManager.TimeUntilNextAd = AdManager.StartOfGameAdGracePeriod;
        AdManager.IdleTime = 0f;
        AdManager.IsLoaded = false;
        AdManager.IsInitialized = false;
        AdManager.TriggerNextAd = false;
        typeof(AdManager).GetField("AdsShownAlready", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        UserManager.IsAdFreeUser = false;
    }

    protected static HixittGame Game => GameManager.CurrentGame;

    /// <summary>Loads the scene and runs its first frame.</summary>
    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.RunFrame();
        EngineLoop.RunFrame();
    }

    /// <summary>Loads the game board and waits until its puzzle is ready.</summary>
    protected static void Board()
    {
        Load(SceneNavigation.ScreenGameboard);
        WaitForPuzzle();
    }

    protected static void WaitForPuzzle()
    {
        Until(() => GameManager.PuzzleGenerated && Game != null);
        Frames(2);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineLoop.RunFrame();
    }

    protected static void Seconds(float seconds) => Frames((int)Math.Round(seconds / EngineLoop.FrameStep));

    /// <summary>Runs frames until the condition holds, failing after 60 s of real time.</summary>
    protected static void Until(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 60, "timed out");
            EngineLoop.RunFrame();
            Thread.Sleep(5);
        }
    }

    protected static void Click(string name)
    {
        Assert.True(EngineLoop.Click(name), "no active object named " + name);
        // An object that the click shows runs its Update from the next frame on.
        Frames(2);
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

    protected static Image Image(string name) => GameObject.Find(name).GetComponent<Image>();

    protected static bool Interactable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;

    /// <summary>The object of that name, active or not.</summary>
    protected static GameObject Any(string name) => EngineLoop.SceneObjects.First(o => o.name == name);

    protected static AudioSource Sound(string name) => Any(name).GetComponent<AudioSource>();

    /// <summary>Taps a hotspot hex of the word slot.</summary>
    protected static void Select(int slot) =>
        Click("Hex" + Scenes.HotspotBlocks.First(b => Game.Puzzle.Blocks[b].WordIndeces[0] == slot));

    /// <summary>Taps the word in the Puzzle Words list.</summary>
    protected static void Place(string word) => Click("Word" + Game.Puzzle.SortedPuzzleWords.IndexOf(word));

    /// <summary>Places the first five words in their slots; the game places the last.</summary>
    protected static void Solve()
    {
        for (int slot = 0; slot < 5; slot++)
        {
            Select(slot);
            Place(Game.Puzzle.PuzzleWords[slot]);
        }
    }

    protected static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
