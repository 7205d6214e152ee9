/*
 * Persists player settings through Unity's PlayerPrefs, with the static fields acting as the live
 * copy the rest of the game reads and writes. Start loads the stored values once; after that, any
 * code that sets SaveNeeded gets everything written back on this component's next Update, which
 * then clears the flag. Booleans and enums are stored as 0/1 integers, and the puzzle history
 * cache as one comma-joined string.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserPreferences : MonoBehaviour {
    public const string PreferenceKeyLetterCase = "HixittLetterCase";
    public const string PreferenceKeyGameMode = "HixittGameMode";
    public const string PreferenceKeyHixittHistoryCache = "HixittHistoryCache";
    public const string PreferenceKeyAskToWatchTutorial = "HixittAskToWatchTutorial";
    public const string PreferenceInfoPanelPosition = "HixittInfoPanelPosition";
    public const string PreferenceSoundOff = "HixittSoundOff";

    // first run defaults
    public static HixittPuzzle.LetterCase CurrentLetterCase = HixittPuzzle.LetterCase.UpperCase;
    public static HixittGame.GameMode CurrentGameMode = HixittGame.GameMode.Standard;
    public static bool AskToWatchTutorial = true;
    public static int InfoWindowPosition = 0;
    /// <summary>
    /// Dirty flag polled every frame; setting it from anywhere, as TutorialManager does, triggers
    /// one full save.
    /// </summary>
    public static bool SaveNeeded = false;
    public static bool SoundOff = false;

    private void Start() {
        LoadPreferences();
    }

    private void Update() {
        if (SaveNeeded) {
            SavePreferences();
        }
    }

    public void LoadPreferences() {
        // load in some player preferences, if possible
        int letterCasePreference = PlayerPrefs.GetInt(PreferenceKeyLetterCase, 1);
        int gameModePreference = PlayerPrefs.GetInt(PreferenceKeyGameMode, 0);
        int askToWatchTutorial = PlayerPrefs.GetInt(PreferenceKeyAskToWatchTutorial, 1);
        int infoPanelPosition = PlayerPrefs.GetInt(PreferenceInfoPanelPosition, 0);
        int soundOff = PlayerPrefs.GetInt(PreferenceSoundOff, 0);
        string hixittHistoryCache = PlayerPrefs.GetString(PreferenceKeyHixittHistoryCache, "");
        CurrentLetterCase = letterCasePreference == 1 ? HixittPuzzle.LetterCase.UpperCase : HixittPuzzle.LetterCase.LowerCase;
        // Game mode works the other way round: only 0 gives Standard, and any other value gives
        // Advanced.
        CurrentGameMode = gameModePreference == 0 ? HixittGame.GameMode.Standard : HixittGame.GameMode.Advanced;
        AskToWatchTutorial = askToWatchTutorial == 0 ? false : true;
        InfoWindowPosition = infoPanelPosition;
        SoundOff = soundOff == 0 ? false : true;

        // The loaded position also goes straight to InfoPanel, and saving reads it back from
        // InfoPanel rather than from InfoWindowPosition.
        InfoPanel.Position = infoPanelPosition;

        // Split never yields an empty array, so an empty stored string becomes a cache holding one
        // empty entry.
        string[] parsedValues = hixittHistoryCache.Split(',');
        HixittPuzzle.HistoryCache = new List<string>();
        for (int i = 0; i < parsedValues.Length; i++) {
            HixittPuzzle.HistoryCache.Add(parsedValues[i]);
        }
    }

    public void SavePreferences() {
        // save off various user preferences
        int letterCasePreference = CurrentLetterCase == HixittPuzzle.LetterCase.LowerCase ? 0 : 1;
        int gameMode = CurrentGameMode == HixittGame.GameMode.Standard ? 0 : 1;
        int askToWatchTutorial = AskToWatchTutorial ? 1 : 0;
        // Taken from InfoPanel, so a position changed in the panel is saved even if
        // InfoWindowPosition was never updated.
        int infoWindowPostion = InfoPanel.Position;
        int soundOff = SoundOff ? 1 : 0;

        string hixittHistoryCache = "";
        string delimiter = "";
        // Joins the entries with commas, e.g. a and b become "a,b"; an entry that itself holds a
        // comma comes back as two entries on the next load.
        foreach (string historyEntry in HixittPuzzle.HistoryCache) {
            hixittHistoryCache += delimiter + historyEntry;
            delimiter = ",";
        }

        PlayerPrefs.SetInt(PreferenceKeyLetterCase, letterCasePreference);
        PlayerPrefs.SetInt(PreferenceKeyGameMode, gameMode);
        PlayerPrefs.SetInt(PreferenceKeyAskToWatchTutorial, askToWatchTutorial);
        PlayerPrefs.SetInt(PreferenceInfoPanelPosition, infoWindowPostion);
        PlayerPrefs.SetInt(PreferenceSoundOff, soundOff);
        PlayerPrefs.SetString(PreferenceKeyHixittHistoryCache, hixittHistoryCache);
        // Cleared only after every value is written, so Update stops saving until the flag is set
        // again.
        SaveNeeded = false;
    }
}
