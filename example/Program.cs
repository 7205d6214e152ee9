using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads scene 0, runs frames paced at real time and takes lines from
/// standard input: click NAME, wait SECONDS, show [TEXT], quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(SceneNavigation.ScreenSplash);
        RunFrames(1);
        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts.Length > 0 ? parts[0] : "")
            {
                case "click":
                    if (!EngineLoop.Click(argument)) Console.WriteLine("no active object named " + argument);
                    // An object that the click shows runs its Update from the next frame on.
                    RunFrames(2);
                    break;
                case "wait":
                    double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds);
                    RunFrames((int)Math.Ceiling(seconds / EngineLoop.FrameStep));
                    break;
                case "show":
                    Show(argument);
                    break;
                case "quit":
                    return;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: click NAME, wait SECONDS, show [TEXT], quit");
                    break;
            }
        }
    }

    /// <summary>Runs frames, each taking one frame step of real time.</summary>
    private static void RunFrames(int count)
    {
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 1; i <= count && !EngineLoop.QuitRequested; i++)
        {
            EngineLoop.RunFrame();
            int due = (int)(i * EngineLoop.FrameStep * 1000 - clock.ElapsedMilliseconds);
            if (due > 0) Thread.Sleep(due);
        }
    }

    /// <summary>Prints each active object whose name contains the text, with what it shows.</summary>
    private static void Show(string filter)
    {
        foreach (GameObject item in EngineLoop.SceneObjects.Where(o => o.activeInHierarchy && o.name.Contains(filter)))
        {
            string line = item.name;
            TMP_Text text = item.GetComponent<TMP_Text>();
            if (text != null) line += " text \"" + text.text.Replace("\r\n", " / ") + "\"" + (text.fontStyle != FontStyles.Normal ? " " + text.fontStyle : "");
            Image image = item.GetComponent<Image>();
            if (image != null) line += " colour " + image.color + (image.sprite != null ? " sprite " + image.sprite.name : "");
            RectTransform rect = item.GetComponent<RectTransform>();
            if (rect != null) line += " at " + rect.anchoredPosition;
            Button button = item.GetComponent<Button>();
            if (button != null) line += button.interactable ? " interactable" : " disabled";
            Console.WriteLine(line);
        }
    }
}
