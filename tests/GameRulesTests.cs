/*
 * These tests check the game's rules on the gameboard scene as the program builds it. The GameTest
 * helpers load the board, tap hexes and words, and advance frames or seconds. Each test then reads
 * the static game state (GameManager, Game.Puzzle, UserPreferences) alongside the UI objects,
 * found by name. Slots 0 to 5 hold the six puzzle words, and slot 6 is the centre ring with the
 * hidden word. HixittPuzzle.LetterMap gives the block indices for each slot. Saved settings are
 * checked through PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The game's rules, through the game board as the program builds it.</summary>
public class GameRulesTests : GameTest
{
    [Fact]
    public void NewGameShowsLoadingThenSortedWordsAndTheHiddenWordInTheCentreRing()
    {
        // The puzzle is made on a worker thread; one that is ready within the first frame is made again.
        int tries = 0;
        // After ten tries the assertion below fails, so a machine that always finishes in the
        // first frame can't loop forever.
        do Load(SceneNavigation.ScreenGameboard);
        while (GameManager.PuzzleGenerated && ++tries < 10);
        Assert.False(GameManager.PuzzleGenerated);
        Assert.Equal("Game Loading", Text("InfoTitle"));
        Assert.Equal("Please wait -- generating new puzzle", Text("CaptionText"));

        WaitForPuzzle();
        Assert.False(GameManager.IsSolved());
        Assert.False(Shown("InfoPanel"));
        // The board lists the sorted words in Word0Text to Word5Text, and the hidden word in
        // Word6Text.
        Assert.Equal(Game.Puzzle.PuzzleWords.OrderBy(w => w), Game.Puzzle.SortedPuzzleWords);
        Assert.Equal(Game.Puzzle.SortedPuzzleWords, Enumerable.Range(0, 6).Select(i => Text("Word" + i + "Text")));
        Assert.Equal(Game.Puzzle.HixittWord, Text("Word6Text"));
        // The ring's stored letters, read in LetterMap order, must equal the hidden word shifted
        // NumberOfShifts places.
        string ring = string.Concat(HixittPuzzle.LetterMap[6].Select(b => Game.Puzzle.Blocks[b].TargetValue));
        Assert.Equal(HixittPuzzle.ShiftWord(Game.Puzzle.HixittWord, Game.Puzzle.NumberOfShifts), ring);
        Assert.True(HixittPuzzle.IsValidPuzzle(Game.Puzzle.HixittWord, Game.Puzzle.NumberOfShifts, Game.Puzzle.PuzzleWords));
    }

    [Fact]
    public void RecentHiddenWordsAreNotDrawnAgain()
    {
        Board();
        // Compared in lower case because the puzzle shows the hidden word in upper case (such as
        // SIMPLE).
        string hidden = Game.Puzzle.HixittWord.ToLower();

        // With every other word recent, only this one can be drawn.
        HixittPuzzle.HistoryCache = HixittPuzzle.WordList.Where(w => w != hidden).ToList();
        Click("New");
        WaitForPuzzle();
        Assert.Equal(hidden, Game.Puzzle.HixittWord.ToLower());
    }

    [Fact]
    public void TappingAHotspotSelectsItsSlotAndTappingTheSlotAgainDeselects()
    {
        Board();
        Select(0);
        Assert.Equal(0, Game.SelectedWordIndex);
        Assert.True(Sound("WhooshOn").isPlaying);
        int[] slotBlocks = HixittPuzzle.LetterMap[0];
        Assert.All(slotBlocks, b => Assert.Equal("1_Highlighted", Image("Hex" + b + "Border").sprite.name));
        // A block in slot 1 that slot 0 doesn't share must stay plain, showing that only the
        // selected slot is highlighted.
        Assert.Equal("0_Plain", Image("Hex" + HixittPuzzle.LetterMap[1].Except(slotBlocks).First() + "Border").sprite.name);

        // A tap on a crossover hex of the selected word deselects it too; a crossover selects nothing.
        Click("Hex" + slotBlocks.First(b => Game.Puzzle.Blocks[b].Type != BlockData.BlockType.Hotspot));
        Assert.Equal(-1, Game.SelectedWordIndex);
        Assert.True(Sound("WhooshOff").isPlaying);
        // With nothing selected, a tap on a crossover hex still selects nothing.
        Click("Hex" + slotBlocks.First(b => Game.Puzzle.Blocks[b].Type != BlockData.BlockType.Hotspot));
        Assert.Equal(-1, Game.SelectedWordIndex);
    }

    [Fact]
    public void WordsArePlacedSwappedRefusedOnAClashAndCleared()
    {
        Board();
        string first = Game.Puzzle.SortedPuzzleWords[0], second = Game.Puzzle.SortedPuzzleWords[1];
        Select(0);
        Place(first);
        Assert.Equal(first, Game.Puzzle.SelectedWords[0]);
        // The slot's first block shows the word's first letter.
        Assert.Equal(first.Substring(0, 1), Text("Hex" + HixittPuzzle.LetterMap[0][0] + "Letter"));
        Assert.Equal(1, Game.TotalMoves);
        Assert.True(Sound("Bell").isPlaying);

        // Slot 0 is full, so another word clashes with its letters.
        Select(0);
        Place(second);
        Assert.Equal(first, Game.Puzzle.SelectedWords[0]);
        Assert.Equal(1, Game.TotalMoves);
        Assert.True(Sound("Buzzer").isPlaying);

        // Slot 1 doesn't cross slot 0: the word moves there.
        Select(1);
        Place(first);
        // Moving the word empties slot 0, and the move counts once, giving a total of 2.
        Assert.Equal(new[] { "", first }, Game.Puzzle.SelectedWords.Take(2));
        Assert.Equal(2, Game.TotalMoves);

        // With no slot selected, tapping a placed word clears it.
        Place(first);
        Assert.All(Game.Puzzle.SelectedWords, w => Assert.Equal("", w));
        // Clearing a word is also counted as a move.
        Assert.Equal(3, Game.TotalMoves);
        Assert.True(Sound("Clean").isPlaying);
    }

    [Fact]
    public void SolvingShowsCongratulationsGreenArrowPerfectGameAndAFrozenClock()
    {
        Board();
        Solve();
        Assert.True(GameManager.IsSolved());
        // One move per slot, so six moves is the fewest possible, which is what PerfectGame marks.
        Assert.Equal(6, Game.TotalMoves);
        Assert.Equal("6", Text("Moves"));
        Assert.True(Shown("PerfectGame"));
        Assert.StartsWith("Congratulations!", Text("CaptionText"));
        Assert.True(Sound("Win").isPlaying);
        Assert.Equal(Color.green, Image("HixittArrows").color);
        // The arrow sprite index is NumberOfShifts + 1 on a win. The reversed case below uses 7
        // and a misplaced ring uses 0.
        Assert.Equal(SpriteManager.HixittArrows[Game.Puzzle.NumberOfShifts + 1], Image("HixittArrows").sprite);

        string time = Text("Time");
        // The time shows as minutes, seconds and milliseconds, such as 01:23.456.
        Assert.Matches(new Regex(@"^\d\d:\d\d\.\d\d\d$"), time);
        Seconds(2f);
        // Two seconds later the text is unchanged, so the clock stops at the solve.
        Assert.Equal(time, Text("Time"));

        // The win animation cycles the highlight from the hidden word round the slots.
        int selected = Game.SelectedWordIndex;
        Seconds(HexBlock.WinAnimationSpeed);
        // The slot index wraps after the ring's index 6. For example, a highlight on 6 moves to 0.
        Assert.Equal((selected + 1) % 7, Game.SelectedWordIndex);
    }

    [Fact]
    public void AFullGridWithTheHiddenWordReversedShowsTheYellowArrowAndAJumbledOneTheRed()
    {
        Board();
        HixittPuzzle puzzle = Game.Puzzle;
        string reversed = HixittPuzzle.ReverseWord(puzzle.HixittWord);
        Fill(puzzle, reversed);
        Assert.False(GameManager.IsSolved());
        // 0 marks a ring read counter-clockwise, and -1 marks one that isn't the hidden word
        // either way.
        Assert.Equal(0, Game.CheckForCounterclockwiseHixitt());
        Assert.EndsWith("(must be clockwise)", Text("CaptionText"));
        Assert.Equal(Color.yellow, Image("HixittArrows").color);
        Assert.Equal(SpriteManager.HixittArrows[7], Image("HixittArrows").sprite);
        Click("Caption");
        Assert.StartsWith("The Hixitt word is counter-clockwise", Text("InfoText"));
        Click("InfoOK");

        // A word of repeated q fits the ring in neither direction.
        Fill(puzzle, "qqqqqq");
        Assert.Equal(-1, Game.CheckForCounterclockwiseHixitt());
        Assert.Equal("Hixitt word is not correctly placed", Text("CaptionText"));
        Assert.Equal(Color.red, Image("HixittArrows").color);
        Assert.Equal(SpriteManager.HixittArrows[0], Image("HixittArrows").sprite);
    }

    /// <summary>Fills every slot with the solution's letters, but the centre ring with the ring given.</summary>
    private static void Fill(HixittPuzzle puzzle, string ring)
    {
        // This builds one letter per block from the solution, indexed by block.
        string[] grid = puzzle.Blocks.Select(b => b.TargetValue).ToArray();
        // Only the ring's six blocks are overwritten. Any slot that runs through a ring block
        // takes the new letter there, so crossing slots still agree.
        for (int i = 0; i < 6; i++) grid[HixittPuzzle.LetterMap[6][i]] = ring.Substring(i, 1);
        for (int slot = 0; slot < 6; slot++)
        {
            puzzle.SelectedWords[slot] = string.Concat(HixittPuzzle.LetterMap[slot].Select(b => grid[b]));
        }
        // RefreshPuzzle rechecks the filled grid, and the frame lets the UI show the result.
        puzzle.RefreshPuzzle();
        Frames(1);
    }

    [Fact]
    public void IsValidPuzzleAcceptsTheTutorialPuzzleOnly()
    {
        List<string> words = new List<string> { "unseat", "armpit", "grisly", "poplar", "homing", "vilely" };
        Assert.True(HixittPuzzle.IsValidPuzzle("simple", 1, words));
        // The first two words swapped clash where they cross.
        Assert.False(HixittPuzzle.IsValidPuzzle("simple", 1, new List<string> { "armpit", "unseat", "grisly", "poplar", "homing", "vilely" }));
        Assert.False(HixittPuzzle.IsValidPuzzle("qqqqqq", 0, words));
        // Six shifts is refused, as is a list of five words below.
        Assert.False(HixittPuzzle.IsValidPuzzle("simple", 6, words));
        Assert.False(HixittPuzzle.IsValidPuzzle("simple", 1, words.Take(5).ToList()));
    }

    [Fact]
    public void ResetCountsAMovePerClearedWordUnsolvedAndRestartsMovesButKeepsTheTimeSolved()
    {
        Board();
        Select(0);
        Place(Game.Puzzle.PuzzleWords[0]);
        Select(1);
        Place(Game.Puzzle.PuzzleWords[1]);
        Click("Reset");
        Assert.All(Game.Puzzle.SelectedWords, w => Assert.Equal("", w));
        // Two placements plus two words cleared by Reset gives 4 moves.
        Assert.Equal(4, Game.TotalMoves);
        Assert.True(Sound("Clean").isPlaying);

        Solve();
        Seconds(3f);
        double solvedIn = GameManager.GetGameElapsedTime().TotalSeconds;
        Click("Reset");
        Assert.False(GameManager.IsSolved());
        Assert.Equal(0, Game.TotalMoves);
        // On a solved board Reset zeroes the moves but keeps the solved time, with 0.1 s of slack.
        Assert.InRange(GameManager.GetGameElapsedTime().TotalSeconds, solvedIn, solvedIn + 0.1);
    }

    [Fact]
    public void TheCaseButtonFlipsGridAndListLettersAndIsSaved()
    {
        Board();
        Assert.Equal("UPPER\r\nCASE", Text("CaseText"));
        Select(0);
        Place(Game.Puzzle.PuzzleWords[0]);
        Click("Case");
        Frames(1);
        Assert.Equal("lower\r\ncase", Text("CaseText"));
        Assert.Equal(Game.Puzzle.SortedPuzzleWords[0].ToLower(), Text("Word0Text"));
        Assert.Equal(Game.Puzzle.PuzzleWords[0].Substring(0, 1).ToLower(), Text("Hex" + HixittPuzzle.LetterMap[0][0] + "Letter"));
        // The default of 1 here (and 0 at the later check) means the assertion only passes if the
        // value was actually written.
        Assert.Equal(0, PlayerPrefs.GetInt(UserPreferences.PreferenceKeyLetterCase, 1));

        Click("Case");
        Frames(1);
        Assert.Equal("UPPER\r\nCASE", Text("CaseText"));
        Assert.Equal(1, PlayerPrefs.GetInt(UserPreferences.PreferenceKeyLetterCase, 0));
    }

    [Fact]
    public void AdvancedModeHidesTheHintsIsSavedAndIsRefusedInTheTutorial()
    {
        Board();
        List<string> sorted = Game.Puzzle.SortedPuzzleWords;
        Select(0);
        Place(Game.Puzzle.PuzzleWords[0]);
        // Slot 0 is full, so any other word is struck through; slot 2's own word fits and shows cyan.
        Select(0);
        // This is the sorted-list position of the word that belongs to slot 1.
        int struck = sorted.IndexOf(Game.Puzzle.PuzzleWords[1]);
        Assert.Equal(FontStyles.Italic | FontStyles.Strikethrough, Style(struck));
        Select(2);
        int fits = sorted.IndexOf(Game.Puzzle.PuzzleWords[2]);
        // In Standard mode the fitting word is cyan and the header is green.
        Assert.Equal(new Color(0.25f, 0.75f, 0.75f, 1f), Image("Word" + fits).color);
        Assert.Equal(new Color(0f, 1f, 0f, 1f), Image("HeaderPanel").color);

        Click("GameMode");
        Frames(1);
        Assert.Equal(HixittGame.GameMode.Advanced, Game.CurrentMode);
        // The button names the mode it would switch to.
        Assert.Equal("Standard\r\nMode", Text("GameModeText"));
        Assert.Equal(new Color(0.75f, 0.75f, 0.75f, 1f), Image("Word" + fits).color);
        Select(0);
        // In Advanced mode the hints are gone: the struck word is plain, the fitting word is grey
        // and the header is orange.
        Assert.Equal(FontStyles.Normal, Style(struck));
        Assert.Equal(new Color(1f, 0.5f, 0.25f, 1f), Image("HeaderPanel").color);
        Assert.Equal(1, PlayerPrefs.GetInt(UserPreferences.PreferenceKeyGameMode, 0));

        // In the tutorial the mode button is hidden. Toggling still changes the saved mode but
        // leaves the tutorial's own mode in place.
        TutorialManager.IsTutorialActive = true;
        Board();
        Assert.False(Shown("GameMode"));
        GameManager.ToggleCurrentDifficulty();
        Assert.Equal(HixittGame.GameMode.Tutorial, Game.CurrentMode);
        Assert.Equal(HixittGame.GameMode.Advanced, UserPreferences.CurrentGameMode);
    }

    private static FontStyles Style(int word) => GameObject.Find("Word" + word + "Text").GetComponent<TMP_Text>().fontStyle;

    [Fact]
    public void PreferencesAreSavedAndLoadedOnTheNextStart()
    {
        Load(SceneNavigation.ScreenMainMenu);
        UserPreferences.CurrentLetterCase = HixittPuzzle.LetterCase.LowerCase;
        UserPreferences.CurrentGameMode = HixittGame.GameMode.Advanced;
        UserPreferences.AskToWatchTutorial = false;
        UserPreferences.SoundOff = true;
        InfoPanel.Position = -1;
        HixittPuzzle.HistoryCache = new List<string> { "planet", "simple" };
        // SaveNeeded with one frame writes the values to PlayerPrefs.
        UserPreferences.SaveNeeded = true;
        Frames(1);

        // The in-memory values are overwritten before the restart. The assertions below can then
        // only pass if the splash read the values back from PlayerPrefs.
        UserPreferences.CurrentLetterCase = HixittPuzzle.LetterCase.UpperCase;
        UserPreferences.CurrentGameMode = HixittGame.GameMode.Standard;
        UserPreferences.AskToWatchTutorial = true;
        UserPreferences.SoundOff = false;
        InfoPanel.Position = 0;
        HixittPuzzle.HistoryCache = new List<string>();
        StartFresh();
        Load(SceneNavigation.ScreenSplash);

        Assert.Equal(HixittPuzzle.LetterCase.LowerCase, UserPreferences.CurrentLetterCase);
        Assert.Equal(HixittGame.GameMode.Advanced, UserPreferences.CurrentGameMode);
        Assert.False(UserPreferences.AskToWatchTutorial);
        Assert.True(UserPreferences.SoundOff);
        Assert.Equal(-1, InfoPanel.Position);
        Assert.Equal(new[] { "planet", "simple" }, HixittPuzzle.HistoryCache);
    }

    [Fact]
    public void AnAdShowsOnASolvedBoardAfterTheGracePeriodButNotForAdFreeUsersOrInTheTutorial()
    {
        Load(SceneNavigation.ScreenSplash);
        Board();
        // The splash loaded first initialises the ad service, so the board has an ad ready.
        Assert.True(AdManager.IsLoaded);
        Solve();
        // The grace period runs from the board's start, loading included.
        Seconds(AdManager.TimeUntilNextAd - 1f);
        // One second before the countdown ends, nothing has been shown yet.
        Assert.DoesNotContain("[ad]", Output.ToString());
        Seconds(2f);
        Assert.Contains("[ad] Interstitial_Android", Output.ToString());
        // After an ad the countdown starts again from MinTimeBetweenAds. It has run for at most
        // the two seconds just waited.
        Assert.InRange(AdManager.TimeUntilNextAd, AdManager.MinTimeBetweenAds - 2f, AdManager.MinTimeBetweenAds);

        StartFresh();
        UserManager.IsAdFreeUser = true;
        Load(SceneNavigation.ScreenSplash);
        Board();
        Solve();
        Seconds(AdManager.StartOfGameAdGracePeriod + 1f);
        // The output still holds the first run's line, so exactly one match means this ad-free run
        // showed no ad.
        Assert.Single(Regex.Matches(Output.ToString(), @"\[ad\]"));

        StartFresh();
        Load(SceneNavigation.ScreenSplash);
        TutorialManager.IsTutorialActive = true;
        Board();
        Seconds(AdManager.StartOfGameAdGracePeriod + 1f);
        // The tutorial board is solved without any moves, yet it still shows no ad.
        Assert.True(GameManager.IsSolved());
        Assert.Single(Regex.Matches(Output.ToString(), @"\[ad\]"));
    }
}
