/*
 * These tests check the daily puzzle download against a small HTTP server on a free local port.
 * The program finds the server through WEB_REQUEST_BASE_URL. A background thread answers every
 * request with whatever reply the test last set, and it records each request's URL under a lock.
 * Menu opens the main menu, waits for a request newer than the ones already counted, then hands
 * over to Settle. A reply holds a date, the hidden word, a number and six words, separated by
 * commas.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The daily puzzle download, against a puzzle server that the test runs on this machine.</summary>
public class DailyPuzzleTests : GameTest
{
    /// <summary>
    /// The local date, in the same form that the request query must carry as puzzleDate.
    /// </summary>
    private static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");
    private const string TutorialWords = "unseat,armpit,grisly,poplar,homing,vilely";

    private readonly HttpListener _server = new HttpListener();
    private readonly List<Uri> _requests = new List<Uri>();
    private string _reply;

    public DailyPuzzleTests()
    {
        string address = "http://127.0.0.1:" + FreePort() + "/";
        _server.Prefixes.Add(address);
        _server.Start();
        // This is set before any scene loads, so the menu's request goes to this server.
        Environment.SetEnvironmentVariable("WEB_REQUEST_BASE_URL", address);
        new Thread(Serve) { IsBackground = true }.Start();
    }

    private void Serve()
    {
        while (_server.IsListening)
        {
            HttpListenerContext context;
            // GetContext blocks until a request arrives. Once Stop or Close is called it throws,
            // and that ends the thread.
            try { context = _server.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
            lock (_requests) _requests.Add(context.Request.Url);
            // Each request is answered with the reply current at that moment, so a test must set
            // _reply before loading the menu.
            byte[] body = Encoding.UTF8.GetBytes(_reply);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    /// <summary>Opens the menu with this reply waiting and lets the download finish.</summary>
    private void Menu(string reply, bool loads)
    {
        _reply = reply;
        // The count is taken before loading, so the wait below only passes on this menu's own
        // request.
        int before = Requests;
        Load(SceneNavigation.ScreenMainMenu);
        Until(() => Requests > before);
        Settle(loads);
    }

    /// <summary>Waits for a reply that loads, or a second for one that loads nothing.</summary>
    private static void Settle(bool loads)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // A reply that loads nothing raises no flag to wait on, so a full second passing stands in
        // for it.
        Until(() => loads ? DailyPuzzleManager.IsLoaded : clock.ElapsedMilliseconds > 1000);
        Frames(1);
    }

    private int Requests
    {
        get { lock (_requests) return _requests.Count; }
    }

    [Fact]
    public void TodaysPuzzleIsFetchedOnceEnablesDailyAndDailyPlaysIt()
    {
        Menu(Today + ",simple,1," + TutorialWords, true);
        Assert.Equal("/cgi-bin/Hixitt/GetDailyPuzzle.php", _requests[0].AbsolutePath);
        Assert.StartsWith("?puzzleDate=" + Today + "&rng=", _requests[0].Query);
        Assert.True(DailyPuzzleManager.IsLoaded);
        Assert.True(Interactable("Daily"));

        Click("Daily");
        WaitForPuzzle();
        Assert.Equal(HixittPuzzle.PuzzleType.Daily, Game.Puzzle.CurrentType);
        Assert.Equal("SIMPLE", Game.Puzzle.HixittWord);
        Assert.Equal("Daily", Text("PrefixPanel"));
        Assert.Equal(new Color(0f, 1f, 1f, 1f), Image("HeaderPanel").color);

        // New leaves the daily board for the menu, which doesn't fetch the same date again.
        Click("New");
        Assert.Equal(SceneNavigation.ScreenMainMenu, SceneManager.CurrentScene);
        Frames(10);
        // One request in total proves the menu's second visit used the puzzle it already had.
        Assert.Single(_requests);
        Assert.True(Interactable("Daily"));
    }

    [Fact]
    public void ABadOrMissingReplyLeavesNoDailyPuzzle()
    {
        // Another date, words that clash where they cross, and five words.
        foreach (string reply in new[] { "2001-01-01,simple,1," + TutorialWords, Today + ",simple,1,armpit,unseat,grisly,poplar,homing,vilely", Today + ",simple,1,unseat,armpit,grisly,poplar,homing" })
        {
            // Each reply starts from a fresh game, so a puzzle loaded earlier can't carry over.
            StartFresh();
            Menu(reply, false);
            Assert.False(DailyPuzzleManager.IsLoaded);
            Assert.False(Interactable("Daily"));
        }

        // With the server stopped, no request is ever recorded, so Menu would wait forever; the
        // menu is loaded directly and given a second instead.
        _server.Stop();
        StartFresh();
        Load(SceneNavigation.ScreenMainMenu);
        Settle(false);
        Assert.False(Interactable("Daily"));
    }

    public override void Dispose()
    {
        // Closing the listener ends the Serve thread before the base cleanup runs.
        _server.Close();
        base.Dispose();
    }
}
