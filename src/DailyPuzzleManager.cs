/*
 * Fetches the day's puzzle from a web service and exposes it through static fields. Start compares
 * the local date with TodaysDate and, when they differ, runs QueryWordList. QueryWordList clears
 * the today fields, sends the request, and accepts a comma-separated reply only if it passes its
 * own checks and HixittPuzzle.IsValidPuzzle. Update enables the daily-puzzle button only while
 * IsLoaded is true, and SceneNavigation.PlayDailyPuzzle reads the same flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System;

public class DailyPuzzleManager : MonoBehaviour
{

    #region Public Fields
    public GameObject ButtonDailyPuzzle;
    #endregion

    #region Static Fields
    public static bool IsLoaded = false;
    public static bool PlayDailyPuzzle = false;
    /// <summary>
    /// Holds the date of the last accepted puzzle in yyyy-MM-dd form. It is empty until a puzzle is
    /// accepted.
    /// </summary>
    public static string TodaysDate = "";
    public static string TodaysHixittWord = "";
    public static int TodaysNumberOfShifts = 0;
    public static List<string> TodaysWordList = new List<string>();
    #endregion
    #region Inherited MonoBehaviours Methods
    public void Start()
    {
        // Uses the device's local clock, so the puzzle day turns over at the device's midnight.
        string currentDate = DateTime.Now.ToString("yyyy-MM-dd").Trim();
        // The fields are static, so a puzzle already accepted for today survives scene reloads
        // without a new request.
        if (currentDate != TodaysDate)
        {
            IsLoaded = false;
            StartCoroutine(QueryWordList(currentDate));
        }
    }
    #endregion
    #region Update
    public void Update()
    {
        if (ButtonDailyPuzzle != null)
        {
            Button button = ButtonDailyPuzzle.GetComponent<Button>();
            if (button != null)
            {
                // Set every frame, so the button becomes usable on the first frame after the
                // coroutine sets IsLoaded.
                button.interactable = IsLoaded; 
            }
        }
    }
    #endregion
    #region Private Methods
    private IEnumerator QueryWordList(string TodaysDate)
    {
        string _todaysDate = TodaysDate.Trim();
        // A random number from 0 to 99998 is appended to the query, so the URL differs between
        // requests.
        System.Random _rand = new System.Random();

        UnityWebRequest _uwr = UnityWebRequest.Get("https://puzzle-server.example/cgi-bin/Hixitt/GetDailyPuzzle.php?puzzleDate=" + _todaysDate + "&rng=" + _rand.Next(99999));
        // Cleared before the request, so a failed or rejected reply leaves them empty with
        // IsLoaded false.
        TodaysHixittWord = "";
        TodaysNumberOfShifts = 0;
        TodaysWordList = new List<string>();
        
        yield return _uwr.SendWebRequest();

        if (_uwr.result == UnityWebRequest.Result.Success)
        {
            string[] _tokens = _uwr.downloadHandler.text.Split(',');
            // The expected reply has nine tokens: the date, the Hixitt word, the shift count, then
            // six puzzle words. Any other count is ignored.
            if (_tokens.Length == 9)
            {
                bool _isValidPuzzle = false;
                string _hixittWord = "";
                int _numberOfShifts = -1;
                List<string> _puzzleWords = new List<string>();
                
                // The first token must match the requested date after trimming. Otherwise the
                // reply is dropped.
                if (_tokens[0].Trim() == _todaysDate)
                {
                    _isValidPuzzle = true;
                    for (int i = 1; i < _tokens.Length; i++)
                    {
                        // Token 2 must parse as an integer shift count, or the whole puzzle is
                        // rejected.
                        if (i == 2)
                        {
                            _isValidPuzzle &= int.TryParse(_tokens[i], out _numberOfShifts);
                        }
                        else
                        {
                            // Every other token must be six characters after lower-casing and
                            // trimming. Token 1 becomes the Hixitt word and tokens 3–8 become the
                            // puzzle words.
                            string _tempToken = _tokens[i].ToLower().Trim();
                            _isValidPuzzle &= (_tempToken.Length == 6);
                            if (i == 1)
                            {
                                _hixittWord = _tempToken;
                            }
                            else
                            {
                                _puzzleWords.Add(_tempToken);
                            }
                        }
                    }

                    if (_isValidPuzzle)
                    {
                        if (HixittPuzzle.IsValidPuzzle(_hixittWord, _numberOfShifts, _puzzleWords))
                        {
                            TodaysHixittWord = _hixittWord;
                            TodaysNumberOfShifts = _numberOfShifts;
                            foreach (string _word in _puzzleWords)
                            {
                                TodaysWordList.Add(_word);
                            }
                            // Set only for a puzzle that IsValidPuzzle accepts, so a rejected
                            // reply is asked for again on the next menu start.
                            DailyPuzzleManager.TodaysDate = _todaysDate;
                            IsLoaded = true;
                        }
                    }
                }
            }
        }
        // Reached on every path once the request finishes, whether or not the reply was accepted.
        _uwr.Dispose();
    }
    #endregion
}
