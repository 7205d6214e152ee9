/*
 * These tests play through the scenes as a player meets them: the splash fade, the menu's
 * animation and buttons, muting, the tutorial prompt, the gameboard buttons, the help panel and
 * the tutorial's frames. State is read from the UI objects by name, from static managers, from
 * PlayerPrefs and from the Output text, where the stubs log ads, sounds and opened links. Time
 * advances through EngineLoop frames, or through the Seconds and Frames helpers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Play as a player meets it, from the scenes that the example builds.</summary>
public class SceneTests : GameTest
{
    [Fact]
    public void TheSplashFadesOutHoldsAndFadesInThenLoadsTheMenuWithTheApplauseMutedWhenSoundIsOff()
    {
        // Stored before the splash loads, so the splash reads sound as off from the start.
        PlayerPrefs.SetInt(UserPreferences.PreferenceSoundOff, 1);
        Load(SceneNavigation.ScreenSplash);
        Assert.True(AdManager.IsInitialized);
        Assert.True(Sound("Applause").mute);
        Assert.Contains("[sound] Applause (muted)", Output.ToString());

        List<float> alphas = new List<float>();
        // The fade alpha is recorded once per frame until the menu replaces the splash. The
        // 1000-frame cap stops a stuck splash from looping forever.
        while (SceneManager.CurrentScene == SceneNavigation.ScreenSplash && alphas.Count < 1000)
        {
            alphas.Add(Image("FadePanel").color.a);
            EngineLoop.RunFrame();
        }
        Assert.Equal(SceneNavigation.ScreenMainMenu, SceneManager.CurrentScene);
        // faded is the first frame with alpha 0 and back is the last. The gap between them is the
        // hold.
        int faded = alphas.IndexOf(0f), back = alphas.LastIndexOf(0f);
        // Each alpha is paired with the next one, so the fade must never rise before it reaches 0.
        Assert.True(faded > 0 && alphas.Take(faded).Zip(alphas.Skip(1)).All(p => p.Second <= p.First));
        // For example, zeros at frames 30 and 130 with a FrameStep of 0.02 give a 2-second hold.
        Assert.InRange((back - faded) * EngineLoop.FrameStep, FadeControl.FadeHoldTime, FadeControl.FadeHoldTime + 0.2f);
        Assert.Equal(1f, alphas.Last());

        // Loaded again, the splash finds the ad service already initialised.
        Load(SceneNavigation.ScreenSplash);
        // A second splash still reports the service as initialised.
        Assert.True(AdManager.IsInitialized);
    }

    [Fact]
    public void TheMenuCyclesColoursCirclesSatellitesAndShowsCompanyVersionAndAWorkingLink()
    {
        Load(SceneNavigation.ScreenMainMenu);
        Color colour = Image("Satellite1").color;
        Vector2 position = GameObject.Find("Satellite1").GetComponent<RectTransform>().anchoredPosition;
        Seconds(1f);
        Assert.NotEqual(colour, Image("Satellite1").color);
        // After a second, the satellite's colour and position have both changed.
        Assert.NotEqual(position, GameObject.Find("Satellite1").GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal("DefaultCompany", Text("Company"));
        Assert.Equal("Version 0.1", Text("Version"));
        Assert.Equal("https://www.example.com/", Text("Link"));
        Click("Link");
        // The output line shows the link's address was opened.
        Assert.Contains("[open url] https://www.example.com/", Output.ToString());
    }

    [Fact]
    public void MuteButtonsFlipTheSettingAndSpriteAndMuteThemeAndEffects()
    {
        Load(SceneNavigation.ScreenMainMenu);
        Assert.Equal("1_SoundOn", Image("Mute").sprite.name);
        Click("Mute");
        Assert.True(UserPreferences.SoundOff);
        Assert.Equal("0_SoundOff", Image("Mute").sprite.name);
        Assert.True(Sound("ThemeSong").mute);
        Assert.Equal(1, PlayerPrefs.GetInt(UserPreferences.PreferenceSoundOff, 0));

        Click("Play");
        WaitForPuzzle();
        Assert.Equal("0_SoundOff", Image("Mute").sprite.name);
        Select(0);
        string[] effects = { "WhooshOn", "WhooshOff", "Bell", "Buzzer", "Win", "Loss", "Clean" };
        // With sound off, every effect is muted and none plays on a selection.
        Assert.All(effects, name => Assert.True(Sound(name).mute));
        Assert.All(effects, name => Assert.False(Sound(name).isPlaying));

        Click("Mute");
        Assert.False(UserPreferences.SoundOff);
        Assert.Equal("1_SoundOn", Image("Mute").sprite.name);
        Select(0);
        // Tapping slot 0 again deselects it, so WhooshOff plays now that sound is back on.
        Assert.True(Sound("WhooshOff").isPlaying);
    }

    [Fact]
    public void TheTutorialPromptShowsUntilAnsweredAndYesOpensTheTutorialBoard()
    {
        Load(SceneNavigation.ScreenMainMenu);
        Assert.True(Shown("TutorialPrompt"));
        Click("No");
        Assert.False(Shown("TutorialPrompt"));
        // Answering No closes the prompt without leaving the menu.
        Assert.Equal(SceneNavigation.ScreenMainMenu, SceneManager.CurrentScene);

        StartFresh();
        UserPreferences.AskToWatchTutorial = true;
        Load(SceneNavigation.ScreenMainMenu);
        // The stored No wins over the in-memory flag, so the prompt stays hidden.
        Assert.False(Shown("TutorialPrompt"));

        // A stored 1 brings the prompt back. Yes then opens the tutorial and stores 0.
        PlayerPrefs.SetInt(UserPreferences.PreferenceKeyAskToWatchTutorial, 1);
        StartFresh();
        Load(SceneNavigation.ScreenMainMenu);
        Click("Yes");
        WaitForPuzzle();
        Assert.Equal(SceneNavigation.ScreenGameboard, SceneManager.CurrentScene);
        Assert.Equal(HixittGame.GameMode.Tutorial, Game.CurrentMode);
        Assert.Equal(0, PlayerPrefs.GetInt(UserPreferences.PreferenceKeyAskToWatchTutorial, 1));
    }

    [Fact]
    public void PlayTutorialAndExitLeaveTheMenuAndDailyWaitsForItsPuzzle()
    {
        Load(SceneNavigation.ScreenMainMenu);
        Assert.False(Interactable("Daily"));
        Click("Daily");
        // Without a downloaded puzzle, Daily is disabled and a click leaves the menu in place.
        Assert.Equal(SceneNavigation.ScreenMainMenu, SceneManager.CurrentScene);

        Click("Play");
        WaitForPuzzle();
        Assert.Equal(HixittPuzzle.PuzzleType.SinglePlayer, Game.Puzzle.CurrentType);
        Assert.Equal(HixittGame.GameMode.Standard, Game.CurrentMode);

        Click("Menu");
        Click("Tutorial");
        WaitForPuzzle();
        Assert.Equal(HixittPuzzle.PuzzleType.Tutorial, Game.Puzzle.CurrentType);
        Assert.Equal("SIMPLE", Game.Puzzle.HixittWord);

        Load(SceneNavigation.ScreenMainMenu);
        Click("Exit");
        // Exit only sets QuitRequested here, which the test reads.
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void ResetNewAndMenuButtonsWorkAndAreDisabledWhileLoadingAndInTheTutorial()
    {
        string[] buttons = { "New", "Reset", "Case", "Menu" };
        Load(SceneNavigation.ScreenGameboard);
        // All four buttons stay disabled while the puzzle is still being generated.
        Assert.All(buttons, name => Assert.False(Interactable(name)));
        WaitForPuzzle();
        Assert.All(buttons, name => Assert.True(Interactable(name)));

        HixittGame first = Game;
        Click("New");
        Assert.False(GameManager.PuzzleGenerated);
        WaitForPuzzle();
        // New builds a whole new game object instead of reusing the old one.
        Assert.NotSame(first, Game);
        Assert.Equal(SceneNavigation.ScreenGameboard, SceneManager.CurrentScene);

        Click("Menu");
        Assert.Equal(SceneNavigation.ScreenMainMenu, SceneManager.CurrentScene);

        Click("Tutorial");
        WaitForPuzzle();
        // In the tutorial the same buttons stay disabled.
        Assert.All(buttons, name => Assert.False(Interactable(name)));
    }

    [Fact]
    public void TheHelpPanelOpensFromTheCaptionWithTextForTheGameStateClosesAndRemembersItsSide()
    {
        Board();
        Assert.False(Shown("InfoPanel"));
        Click("Caption");
        Assert.Equal("In-Game Help", Text("InfoTitle"));
        // The help text depends on the game state. With no slot selected it explains how to choose
        // a hex.
        Assert.StartsWith("Tap a colored hex in the puzzle grid", Text("InfoText"));
        Assert.True(Shown("InfoOK"));
        Assert.False(Shown("InfoNext"));
        Click("InfoOK");
        Assert.False(Shown("InfoPanel"));

        Select(0);
        Click("Caption");
        Assert.StartsWith("Tap a word from the Puzzle Words list", Text("InfoText"));
        Assert.Contains("Tap any red hex", Text("InfoText"));
        Click("InfoLeft");
        Assert.Equal(-InfoPanel.ShiftAmountX, GameObject.Find("InfoPanel").GetComponent<RectTransform>().anchoredPosition.x);
        // InfoLeft moves the panel ShiftAmountX to the left and then hides itself.
        Assert.False(Shown("InfoLeft"));
        Click("Caption");
        // A tap on Caption while the panel is open closes it.
        Assert.False(Shown("InfoPanel"));

        InfoPanel.Position = 0;
        Load(SceneNavigation.ScreenGameboard);
        // The panel comes back on the left although Position was set to 0 in memory, so the side
        // is restored from the saved value.
        Assert.Equal(-InfoPanel.ShiftAmountX, Any("InfoPanel").GetComponent<RectTransform>().anchoredPosition.x);
        // This waits for the puzzle so the worker finishes before the test ends.
        WaitForPuzzle();
    }

    [Fact]
    public void TheTutorialStepsThroughItsFramesWithAHandPointerAndLeavesByDoneOrExitTutorial()
    {
        Load(SceneNavigation.ScreenMainMenu);
        Click("Tutorial");
        WaitForPuzzle();
        Assert.Equal("Learn", Text("PrefixPanel"));
        Assert.True(Shown("ExitTutorial"));
        Assert.False(Shown("GameMode"));
        Assert.Equal("Introduction", Text("InfoTitle"));
        Assert.False(Shown("InfoPrev"));
        Assert.False(Shown("InfoDone"));
        Assert.False(Shown("Hand12"));
        Seconds(TutorialManager.AnimationSpeed);
        // The hand pointer appears only after AnimationSpeed seconds.
        Assert.True(Shown("Hand12"));

        Click("InfoNext");
        Assert.Equal("What's a Hixitt?", Text("InfoTitle"));
        // The tutorial's SIMPLE with one shift puts IMPLES in the ring.
        Assert.Equal("IMPLES", string.Concat(HixittPuzzle.LetterMap[6].Select(b => Text("Hex" + b + "Letter"))));
        Click("InfoNext");
        Assert.Equal("Placing Words", Text("InfoTitle"));
        Assert.True(Shown("Hand2"));
        Seconds(TutorialManager.AnimationSpeed);
        Assert.True(Shown("Hand11"));
        // The tutorial itself places the sixth sorted word in slot 2.
        Assert.Equal(Game.Puzzle.SortedPuzzleWords[5], Game.Puzzle.SelectedWords[2]);
        Click("InfoNext");
        Click("InfoNext");
        Assert.Equal("Winning!", Text("InfoTitle"));
        // The last frame has no Next; only Prev and Done lead away from it.
        Assert.False(Shown("InfoNext"));
        Click("InfoPrev");
        Assert.Equal("Extra Clues", Text("InfoTitle"));
        Click("InfoNext");
        Click("InfoDone");
        Assert.Equal(SceneNavigation.ScreenMainMenu, SceneManager.CurrentScene);

        Click("Tutorial");
        WaitForPuzzle();
        Click("ExitTutorial");
        Assert.Equal(SceneNavigation.ScreenMainMenu, SceneManager.CurrentScene);
        Assert.False(TutorialManager.IsTutorialActive);
    }
}
