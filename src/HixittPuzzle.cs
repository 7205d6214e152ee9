/*
 * Builds and checks a grid of 24 letter cells in Blocks. Six puzzle words and one hidden word are
 * each mapped by LetterMap onto six of those cells. GenerateNewPuzzle picks a hidden word from the
 * loaded word list, rotates it, writes it into the target letters, and then searches the list for
 * six words that agree with it and with each other at every shared cell. LockInPuzzle stores the
 * result, and RefreshPuzzle rebuilds the target letters from the words and the current letters
 * from SelectedWords, doing every cell write through TryPlaceWord. IsValidPuzzle and
 * CreatePuzzleFromData build puzzles from supplied words instead, and SetCurrentLetterCase recases
 * every word and redraws; WordList, LetterMap and HistoryCache are static, so all instances share
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class HixittPuzzle
{
    #region public variables
    public const int WordSize = 6;
    /// <summary>
    /// Row of LetterMap that holds the hidden word's cells. It is one past the last puzzle-word
    /// row, so it is also the upper bound checked in TryPlaceWord and the required puzzle-word
    /// count in IsValidPuzzle.
    /// </summary>
    public const int HixittWordIndex = 6;

    /// <summary>
    /// Once HistoryCache holds this many generated hidden words, GenerateNewPuzzle drops the oldest
    /// before adding a new one, and it never picks a word still in the cache.
    /// </summary>
    public const int HistoryCacheSize = 25;
    
    public LetterCase CurrentLetterCase;
    public PuzzleType CurrentType;
    
    /// <summary>
    /// The unrotated hidden word; ShiftedHixittWord, which is HixittWord rotated left
    /// NumberOfShifts times (0 to 5), is what goes into the cells.
    /// </summary>
    public string HixittWord;
    public string ShiftedHixittWord;
    public int NumberOfShifts;
    /// <summary>
    /// Order matters: entry i is placed through LetterMap row i.
    /// </summary>
    public List<string> PuzzleWords;
    /// <summary>
    /// One entry per puzzle word; RefreshPuzzle writes non-empty entries into CurrentValue and
    /// skips "" entries.
    /// </summary>
    public List<string> SelectedWords;
    public List<string> SortedPuzzleWords;
    /// <summary>
    /// A block's position in this list is the cell index that LetterMap refers to.
    /// </summary>
    public List<BlockData> Blocks;
    /// <summary>
    /// Filled once by the static constructor with only the trimmed lines that are exactly WordSize
    /// letters long.
    /// </summary>
    public static List<string> WordList = new List<string>();
    /// <summary>
    /// Seven rows of six cell indices: rows 0 to 5 for the puzzle words and row 6 for the hidden
    /// word. Letter k of a word goes to cell LetterMap[row][k].
    /// </summary>
    public static List<int[]> LetterMap = new List<int[]>();
    /// <summary>
    /// Oldest entry first, so RemoveAt(0) evicts the least recent hidden word.
    /// </summary>
    public static List<string> HistoryCache = new List<string>();
    #endregion
    
    #region Constructors
    /// <summary>
    /// SetCurrentLetterCase binds one of ToUpper, ToLower or ToCamel to this and applies it to
    /// every stored word.
    /// </summary>
    public delegate string CaseSetter(string OriginalWord);
    
    /// <summary>
    /// Passing false makes construction generate a random puzzle rather than the fixed tutorial
    /// one.
    /// </summary>
    public HixittPuzzle () : this(false)
    {
    }

    public HixittPuzzle(bool IsTutorialMode)
    {
        Initialize(IsTutorialMode);
    }
    #endregion
    
    // Returns whether all Blocks' TargetValue match their CurrentValue
    public bool IsSolved
    {
        // Letters are compared case-sensitively. The property is false while any target cell still
        // has "" as its current letter, and true for an empty Blocks list.
        get { return (Blocks.Where(b => b.CurrentValue != b.TargetValue).Count() == 0); }
    }

    /// <summary>
    /// The Count checks make each table load only if it is still empty.
    /// </summary>
    static HixittPuzzle ()
    {
        if (WordList.Count == 0)
        {
            // Splits on '\n' and trims, so a trailing '\r' or spaces do not count toward the six
            // letters; lines of any other length are dropped.
            string wordListString = Resources.Load<TextAsset>("Data/wordList").ToString();
            WordList = wordListString.Split('\n')
                                     .Where(w => w.Trim().Length == WordSize)
                                     .Select(w => w.Trim())
                                     .ToList();
        }
        if (LetterMap.Count == 0)
        {
            // With these rows, every puzzle word meets the hidden word at its letters 2 and 3,
            // meets other puzzle words at letters 1 and 4, and uses letters 0 and 5 alone. For
            // example, row 0 letter 2 is cell 17, which is also row 6 letter 5 and row 2 letter 3.
            LetterMap.Add( new int[] { 20, 18, 17, 15, 12, 10 });
            LetterMap.Add( new int[] { 13, 11, 8, 6, 5, 3 });
            LetterMap.Add( new int[] { 7, 11, 14, 17, 19, 21 });
            LetterMap.Add( new int[] { 2, 4, 6, 9, 12, 16 });
            LetterMap.Add( new int[] { 0, 4, 8, 14, 18, 22 });
            LetterMap.Add( new int[] { 1, 5, 9, 15, 19, 23 });
            LetterMap.Add( new int[] { 14, 8, 6, 9, 15, 17 });
        }
    }


    /********************
     *   Tile Methods   *
     ********************/
    private void Initialize(bool IsTutorialMode)
    {
        // Blocks must exist before GenerateNewPuzzle, which reads Blocks.Count and clears or
        // writes the cells.
        SetupBlocks();
        GenerateNewPuzzle(IsTutorialMode);
    }

    private void SetupBlocks()
    {
        // Each block's list names the LetterMap rows that contain its index. Hotspot cells lie in
        // one row, Crossover cells in two puzzle rows, and Hixitt cells in two puzzle rows plus
        // row 6; for example, cell 6 is in rows 1, 3 and 6.
        Blocks = new List<BlockData>();
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 4 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 5 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 3 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 1 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Crossover, new List<int> { 3, 4 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Crossover, new List<int> { 1, 5 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hixitt, new List<int> { 1, 3, 6 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 2 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hixitt, new List<int> { 1, 4, 6 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hixitt, new List<int> { 3, 5, 6 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 0 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Crossover, new List<int> { 1, 2 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Crossover, new List<int> { 0, 3 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 1 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hixitt, new List<int> { 2, 4, 6 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hixitt, new List<int> { 0, 5, 6 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 3 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hixitt, new List<int> { 0, 2, 6 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Crossover, new List<int> { 0, 4 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Crossover, new List<int> { 2, 5 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 0 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 2 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 4 }));
        Blocks.Add(new BlockData(BlockData.BlockType.Hotspot, new List<int> { 5 }));
    }

    /// <summary>
    /// "" marks an empty cell, which TryPlaceWord accepts any letter into.
    /// </summary>
    private void ClearBlocks()
    {
        foreach (BlockData bd in Blocks)
        {
            bd.CurrentValue = "";
            bd.TargetValue = "";
        }
    }

    private static string ToUpper (string OriginalWord)
    {
        return OriginalWord.ToUpper();
    }

    private static string ToLower(string OriginalWord)
    {
        return OriginalWord.ToLower();
    }

    /// <summary>
    /// Example: "sIMPLE" becomes "Simple".
    /// </summary>
    private static string ToCamel(string OriginalWord)
    {
        if (string.IsNullOrEmpty(OriginalWord))
        {
            return OriginalWord;
        }
        return OriginalWord.Substring(0, 1).ToUpper() + OriginalWord.Substring(1, OriginalWord.Length - 1).ToLower();
    }

    /// <summary>
    /// Rotates left by one letter per shift: "simple" becomes "imples" after 1 shift and "mplesi"
    /// after 2. Zero or negative shifts return the trimmed word, and 6 shifts return it unchanged.
    /// </summary>
    public static string ShiftWord(string OriginalWord, int NumberOfShifts)
    {
        string newWord = OriginalWord.Trim();
        for (int shiftCount = 0; shiftCount < NumberOfShifts; shiftCount++)
        {
            newWord = newWord.Substring(1, OriginalWord.Length - 1) + newWord.Substring(0, 1);
        }
        return newWord;
    }

    /// <summary>
    /// Builds the result by taking letters from the end backwards, so "simple" becomes "elpmis".
    /// </summary>
    public static string ReverseWord(string OriginalWord)
    {
        string returnString = "";
        for (int charIndex = 0; charIndex < OriginalWord.Length; charIndex++)
        {
            returnString += OriginalWord.Substring(OriginalWord.Length - charIndex-1, 1);
        }
        return returnString;
    }

    /// <summary>
    /// The tutorial path sets fixed words and skips the search. Otherwise the outer loop keeps
    /// drawing new hidden words, with no attempt limit, until one shift of one word yields a full
    /// set of six puzzle words.
    /// </summary>
    public void GenerateNewPuzzle(bool IsTutorialMode)
    {
        bool allGoodWords = false;
        int candidateIndex;
        int i;
        string candidateWord;
        string candidateReversedWord;

        System.Random rand = new System.Random();
        List<List<string>> possibleWords = new List<List<string>>();
        List<string> possibleUniqueWords = new List<string>();
        int possibleWordCount;
        List<int> possibleWordCountList = new List<int>();

        // These defaults are reset on both paths before any word is chosen.
        CurrentType = PuzzleType.SinglePlayer;
        CurrentLetterCase = LetterCase.UpperCase;
        HixittWord = "";
        ShiftedHixittWord = "";
        NumberOfShifts = 0;
        PuzzleWords = new List<string>();

        if (IsTutorialMode)
        {
            // This setup is for the initial Hixitt Tutorial game only...
            CurrentType = PuzzleType.Tutorial;
            HixittWord = "simple";
            NumberOfShifts = 1;
            // "simple" rotated once is "imples".
            ShiftedHixittWord = ShiftWord(HixittWord, NumberOfShifts);
            PuzzleWords.Add("unseat");
            PuzzleWords.Add("armpit");
            PuzzleWords.Add("grisly");
            PuzzleWords.Add("poplar");
            PuzzleWords.Add("homing");
            PuzzleWords.Add("vilely");
            allGoodWords = true;
        }

        while (!allGoodWords)
        {
            CurrentType = PuzzleType.SinglePlayer;
            PuzzleWords = new List<string>();
            SortedPuzzleWords = new List<string>();
            SelectedWords = new List<string>();

            // The existing 24 cells are reused with their letters cleared; they are rebuilt only
            // if the list has been emptied.
            if (Blocks.Count == 0)
            {
                SetupBlocks();
            }
            else
            {
                ClearBlocks();
            }

            // Loop until we find an unrepeated Magic Word whose shifts are neither words nor its reverse...
            bool magicLoop = true;
            while (magicLoop)
            {
                // A word is rejected if it is in HistoryCache, if any of its rotations by 1 to 5
                // is itself in WordList, or if any rotation equals its reverse.
                candidateIndex = rand.Next(WordList.Count);
                HixittWord = WordList[candidateIndex];
                candidateReversedWord = ReverseWord(HixittWord);
                if (!HistoryCache.Contains(HixittWord))
                {
                    magicLoop = false;
                    for (i = 1; i < 6; i++) // CRITICAL: Ignoring 6 shifts since it does not fit algorithm precondition and yields no result...
                    {
                        // For "simple", the rotations checked are "imples", "mplesi", "plesim",
                        // "lesimp" and "esimpl".
                        candidateWord = ShiftWord(HixittWord, i);
                        if (WordList.Contains(candidateWord) || (candidateWord == candidateReversedWord))
                        {
                            magicLoop = true;
                        }
                    }
                }
            }
            // Starting from a random offset, the loop below tries each of the six shifts once. If
            // rand gives 3, the order is 4, 5, 0, 1, 2, 3.
            NumberOfShifts = rand.Next(6);
            i = 0;
            
            while (!allGoodWords && i++ < 6)
            {
                NumberOfShifts = (NumberOfShifts + 1) % 6;
                // On the first pass PuzzleWords is empty, so this writes only the rotated hidden
                // word into the target letters. The following step reads those target letters
                // back.
                allGoodWords = RefreshPuzzle(); // Try placing the scrambled Hixitt word, and also fill in any already placed blocks.
                
                // Run through each of six possible word ladders...
                if (allGoodWords)
                {
                    possibleWords = new List<List<string>>();
                    possibleUniqueWords = new List<string>();
                    possibleWordCountList = new List<int>();
                    int index;
                    // For each puzzle row, finds the two letters that fall on hidden-word cells
                    // (always letters 2 and 3 with this LetterMap) and lists every dictionary word
                    // with those target letters there, other than the hidden word itself.
                    for (int wordIndex = 0; wordIndex < 6; wordIndex++)
                    {
                        possibleWords.Add(new List<string>());
                        int index1 = -1, index2 = -1;
                        string letter1 = "", letter2 = "";
                        for (index = 0; index < 6; index++)
                        {
                            // For row 0, cells 17 and 15 are in row 6, so index1 is 2 and index2
                            // is 3.
                            if (LetterMap[6].Contains(LetterMap[wordIndex][index]))
                            {
                                if (index1 < 0)
                                {
                                    index1 = index;
                                    letter1 = Blocks[LetterMap[wordIndex][index]].TargetValue;
                                }
                                else
                                {
                                    index2 = index;
                                    letter2 = Blocks[LetterMap[wordIndex][index]].TargetValue;
                                }
                            }
                        }
                        possibleWords[wordIndex] = WordList.Where(w => w.Substring(index1, 1) == letter1 &&
                                                                       w.Substring(index2, 1) == letter2 &&
                                                                       w != HixittWord)
                                                                       .ToList();
                        possibleWordCount = possibleWords[wordIndex].Count;
                        possibleWordCountList.Add(possibleWordCount);
                        // With no candidate for a row, this shift cannot work, and the next shift
                        // is tried.
                        if (possibleWordCount == 0)
                        {
                            allGoodWords = false;
                            break;
                        }
                        else
                        {
                            // Quick check on Phase 1...
                            if (possibleWordCount == 1)
                            {
                                // If two rows each have the same single candidate, both would need
                                // the same word, so this shift is rejected.
                                if (possibleUniqueWords.Contains(possibleWords[wordIndex][0]))
                                {
                                    // A duplicate Phase 1 solution detected!
                                    allGoodWords = false;
                                    break;
                                }
                                else
                                {
                                    possibleUniqueWords.Add(possibleWords[wordIndex][0]);
                                }
                            }
                        }
                    }
                }

                // Candidate lists used in Phase 1...
                List<string> C1, C0, C1_Comply, B0_Comply, B0X, B0Y, D0, E0, F0, G0;

                if (allGoodWords)
                {
                    allGoodWords = false;
                    // Phase 1 - Vertical Halfway Words Matching - Note: Phase 1.1 check is already done above...
                    C1 = possibleWords[1].ToList();
                    C0 = possibleWords[0].ToList();
                    C1_Comply = new List<string>();
                    B0_Comply = new List<string>();
                    B0X = new List<string>();
                    B0Y = new List<string>();
                    D0 = new List<string>();
                    E0 = new List<string>();
                    F0 = new List<string>();
                    G0 = new List<string>();

                    int loopAttempts = 0;
                    allGoodWords = false;

                    // Phase 1.2.1 - Candidate 1 Horizontal Compliant List?????
                    foreach (string candidate1 in C1)
                    {
                        // Cell 11 is letter 1 of both row 1 and row 2. B0_Comply collects, without
                        // duplicates, every row 2 candidate that agrees there with at least one
                        // row 1 candidate.
                        C1_Comply = possibleWords[2].Where(c => c.Substring(1, 1) == candidate1.Substring(1, 1)).ToList();
                        foreach (string cItem in C1_Comply)
                        {
                            if (!B0_Comply.Contains(cItem)) B0_Comply.Add(cItem);
                        }
                    }

                    // Phase 1.2.2 - Candidate 0 Horizontal Compliant List?????
                    foreach (string candidate0 in C0)
                    {
                        // Cell 12 is letter 4 of both row 0 and row 3. B0Y collects every row 3
                        // candidate that agrees there with at least one row 0 candidate.
                        B0X = possibleWords[3].Where(c => c.Substring(4, 1) == candidate0.Substring(4, 1)).ToList();
                        foreach (string bItem in B0X)
                        {
                            if (!B0Y.Contains(bItem)) B0Y.Add(bItem);
                        }
                    }

                    // If either list is empty, allGoodWords stays false and the loop moves on to
                    // the next shift.
                    if ((B0_Comply.Count > 0) && (B0Y.Count > 0)) // A match of Candidate 1 and Candidate 3 must exist
                    {
                        // Phase 1.3.2 - Candidate 0 Direct Vertical Compliant List?????
                        foreach (string candidate0 in C0)
                        {
                            foreach (string candidate3 in B0Y)
                            {
                                // D0 gathers row 4 candidates whose letter 4 meets row 0's letter
                                // 1 at cell 18 and whose letter 1 meets row 3's letter 1 at cell
                                // 4. These lists only prune candidates; the whole grid is checked
                                // below.
                                F0 = possibleWords[4].Where(c => c.Substring(4, 1) == candidate0.Substring(1, 1) &&
                                                                 c.Substring(1, 1) == candidate3.Substring(1, 1))
                                                                 .ToList();
                                foreach (string dItem in F0)
                                {
                                    if (!D0.Contains(dItem)) D0.Add(dItem);
                                }
                            }
                        }

                        // Phase 1.3.1 - Candidate 1 Direct Vertical Compliant List?????
                        foreach (string candidate1 in C1)
                        {
                            foreach (string candidate2 in B0_Comply)
                            {
                                // E0 gathers row 5 candidates whose letter 1 meets row 1's letter
                                // 4 at cell 5 and whose letter 4 meets row 2's letter 4 at cell
                                // 19.
                                G0 = possibleWords[5].Where(c => c.Substring(1, 1) == candidate1.Substring(4, 1) &&
                                                                 c.Substring(4, 1) == candidate2.Substring(4, 1))
                                                                 .ToList();
                                foreach (string eItem in G0)
                                {
                                    if (!E0.Contains(eItem)) E0.Add(eItem);
                                }
                            }
                        }

                        if ((D0.Count > 0) && (E0.Count > 0)) // A match of both Candidate 1 and Candidate 0 must exist in Matrix 2
                        {
                            // Phase 1.4
                            loopAttempts = 0;
                            // Random sampling, up to 1000 draws per shift. Each draw fixes word5
                            // and word4, then narrows each remaining row to words that agree at
                            // every crossing; a dead end or a duplicate simply moves on to the
                            // next draw.
                            while (!allGoodWords && (loopAttempts < 1000))
                            {
                                string word5, word4, word3, word2, word1, word0;
                                loopAttempts++;

                                candidateIndex = rand.Next(E0.Count);
                                word5 = E0[candidateIndex];
                                candidateIndex = rand.Next(D0.Count);
                                word4 = D0[candidateIndex];

                                // Row 3 must match word4 at cell 4; cell 12 is checked later when
                                // word0 is chosen.
                                List<string> CompliantList3 = B0Y.Where(c => c.Substring(1, 1) == word4.Substring(1, 1)).ToList();
                                if (CompliantList3.Count > 0)
                                {
                                    candidateIndex = rand.Next(CompliantList3.Count);
                                    word3 = CompliantList3[candidateIndex];

                                    // Row 2 must match word5 at cell 19.
                                    List<string> CompliantList2 = B0_Comply.Where(c => c.Substring(4, 1) == word5.Substring(4, 1)).ToList();
                                    if (CompliantList2.Count > 0)
                                    {
                                        candidateIndex = rand.Next(CompliantList2.Count);
                                        word2 = CompliantList2[candidateIndex];

                                        // Row 1 must match word2 at cell 11 and word5 at cell 5.
                                        List<string> CompliantList1 = C1.Where(c => c.Substring(1, 1) == word2.Substring(1, 1) &&
                                                                                    c.Substring(4, 1) == word5.Substring(1, 1))
                                                                                    .ToList();
                                        if (CompliantList1.Count > 0)
                                        {
                                            candidateIndex = rand.Next(CompliantList1.Count);
                                            word1 = CompliantList1[candidateIndex];

                                            // Row 0 must match word4 at cell 18 and word3 at cell
                                            // 12. This completes all six puzzle-to-puzzle
                                            // crossings, while the hidden-word cells were already
                                            // fixed by the candidate lists.
                                            List<string> word0List = C0.Where(c => c.Substring(1, 1) == word4.Substring(4, 1) &&
                                                                                   c.Substring(4, 1) == word3.Substring(4, 1))
                                                                                   .ToList();
                                            if (word0List.Count > 0)
                                            {
                                                candidateIndex = rand.Next(word0List.Count);
                                                word0 = word0List[candidateIndex];
                                                allGoodWords = true;
                                                // The words are added in row order word0 to word5 so
                                                // that indices match LetterMap rows. tempList holds
                                                // letters 1 to 4 of each accepted word ("armpit"
                                                // gives "rmpi"), so the set fails if any two words
                                                // are equal or share those four middle letters.
                                                PuzzleWords = new List<string>();
                                                List<string> tempList = new List<string>();
                                                if (!PuzzleWords.Contains(word0) && !tempList.Contains(word0.Substring(1, 4)))
                                                {
                                                    PuzzleWords.Add(word0);
                                                    tempList.Add(word0.Substring(1, 4));
                                                }
                                                else
                                                {
                                                    allGoodWords = false;
                                                }
                                                
                                                if (!PuzzleWords.Contains(word1) && !tempList.Contains(word1.Substring(1, 4)))
                                                {
                                                    PuzzleWords.Add(word1);
                                                    tempList.Add(word1.Substring(1, 4));
                                                }
                                                else
                                                {
                                                    allGoodWords = false;
                                                }
                                                
                                                if (!PuzzleWords.Contains(word2) && !tempList.Contains(word2.Substring(1, 4)))
                                                {
                                                    PuzzleWords.Add(word2);
                                                    tempList.Add(word2.Substring(1, 4));
                                                }
                                                else
                                                {
                                                    allGoodWords = false;
                                                }
                                                
                                                if (!PuzzleWords.Contains(word3) && !tempList.Contains(word3.Substring(1, 4)))
                                                {
                                                    PuzzleWords.Add(word3);
                                                    tempList.Add(word3.Substring(1, 4));
                                                }
                                                else
                                                {
                                                    allGoodWords = false;
                                                }
                                                
                                                if (!PuzzleWords.Contains(word4) && !tempList.Contains(word4.Substring(1, 4)))
                                                {
                                                    PuzzleWords.Add(word4);
                                                    tempList.Add(word4.Substring(1, 4));
                                                }
                                                else
                                                    allGoodWords = false;
                                                if (!PuzzleWords.Contains(word5) && !tempList.Contains(word5.Substring(1, 4)))
                                                {
                                                    PuzzleWords.Add(word5);
                                                    tempList.Add(word5.Substring(1, 4));
                                                }
                                                else
                                                {
                                                    allGoodWords = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Only generated hidden words are recorded in HistoryCache, not the tutorial word, which
        // the puzzles built from data also start from.
        LockInPuzzle(HixittWord, NumberOfShifts, PuzzleWords);
        // The tutorial path sets IsTutorialMode, so its word is skipped here.
        if (!IsTutorialMode)
        {
            // Evicting before adding keeps the cache at most HistoryCacheSize entries, in arrival
            // order.
            if (HistoryCache.Count >= HistoryCacheSize)
            {
                HistoryCache.RemoveAt(0);
            }
            HistoryCache.Add(HixittWord);
        }
    }

    /// <summary>
    /// Copies the supplied words into a fresh list and recomputes ShiftedHixittWord. It resets
    /// SelectedWords to one "" per word, which clears any current letters on the following
    /// RefreshPuzzle.
    /// </summary>
    private void LockInPuzzle(string VerifiedHixittWord, int VerifiedNumberOfShifts, List<string> VerifiedPuzzleWords)
    {
        HixittWord = VerifiedHixittWord;
        NumberOfShifts = VerifiedNumberOfShifts;
        ShiftedHixittWord = ShiftWord(VerifiedHixittWord, VerifiedNumberOfShifts);
        PuzzleWords = new List<string>();
        foreach (string word in VerifiedPuzzleWords)
        {
            PuzzleWords.Add(word);
        }
        SelectedWords = new List<string>();
        for (int wordIndex = 0; wordIndex < PuzzleWords.Count; wordIndex++)
        {
            SelectedWords.Add("");
        }
        // Alphabetical copy using the default string ordering; PuzzleWords keeps row order.
        SortedPuzzleWords = PuzzleWords.OrderBy(w => w).ToList();
        RefreshPuzzle();
    }

    // This method assumes all words are placeable from an empty state of the Blocks array.
    // It will also return a boolean allGoodWords indicating success (true) or failure (false).
    public bool RefreshPuzzle()
    {
        bool allGoodWords = true;
        // The order is fixed: clear the cells, write the hidden word's targets, check each puzzle
        // word's targets against them, and only then write SelectedWords into the current letters.
        ClearBlocks();
        ShiftedHixittWord = ShiftWord(HixittWord, NumberOfShifts);
        // The result is ignored because freshly cleared cells accept any six-letter word.
        TryPlaceWord(HixittWordIndex, ShiftedHixittWord, false, true);
        int wordCount = 0;
        foreach (string word in PuzzleWords)
        {
            // Target writes check the targets already written, so words that clash where they
            // cross make the result false.
            allGoodWords &= TryPlaceWord(wordCount, word, false, true);
            wordCount++;
        }

        for (wordCount = 0; wordCount < SelectedWords.Count; wordCount++)
        {
            // A selected word that clashes at a shared cell with an earlier selected word is not
            // written, and the method then returns false.
            if (SelectedWords[wordCount] != "")
            {
                allGoodWords &= TryPlaceWord(wordCount, SelectedWords[wordCount], false);
            }
        }
        return allGoodWords;
    }

    /// <summary>
    /// This overload writes into CurrentValue.
    /// </summary>
    public bool TryPlaceWord(int WordIndex, string CandidateWord)
    {
        return TryPlaceWord(WordIndex, CandidateWord, false, false);
    }

    public bool TryPlaceWord(int WordIndex, string CandidateWord, bool TestOnly)
    {
        return TryPlaceWord(WordIndex, CandidateWord, TestOnly, false);
    }

    /// <summary>
    /// Rejects a row outside 0 to 6 or a word that is not six letters long. It then checks all six
    /// cells first and writes only if every one fits and TestOnly is false, so a failing word
    /// leaves the cells untouched. For example, "unseat" in row 0 writes 'u' to cell 20, 'n' to 18
    /// and 's' to 17.
    /// </summary>
    public bool TryPlaceWord(int WordIndex, string CandidateWord, bool TestOnly, bool WriteToTargetValue)
    {
        bool WordFits = true;
        int blockIndex;

        if ((WordIndex < 0) || (WordIndex > HixittWordIndex) || (CandidateWord.Length != WordSize))
        {
            WordFits = false;
        }
        else
        {
            for (int charIndex = 0; charIndex < WordSize; charIndex++)
            {
                blockIndex = LetterMap[WordIndex][charIndex];
                // Guards the Blocks index in case a LetterMap entry falls outside the 24 cells.
                if ((blockIndex < 0) || (blockIndex >= Blocks.Count))
                {
                    WordFits = false;
                    break;
                }
                else
                {
                    // A cell accepts the letter if it is empty or already holds the same letter;
                    // comparison is case-sensitive. A target write checks the target letters.
                    string CellValue = WriteToTargetValue ? Blocks[blockIndex].TargetValue : Blocks[blockIndex].CurrentValue;
                    WordFits &= ((CellValue == "") || 
                                (CellValue == CandidateWord.Substring(charIndex, 1)));
                }
            }
        }

        if (WordFits && !TestOnly)
        {
            for (int letterIndex = 0; letterIndex < WordSize; letterIndex++)
            {
                blockIndex = LetterMap[WordIndex][letterIndex];
                if (WriteToTargetValue)
                {
                    Blocks[blockIndex].TargetValue = CandidateWord.Substring(letterIndex, 1);
                }
                else
                {
                    Blocks[blockIndex].CurrentValue = CandidateWord.Substring(letterIndex, 1);
                }
            }
        }
        return WordFits;
    }

    public void SetCurrentLetterCase(LetterCase NewCase)
    {
        int i;
        // Any value other than LowerCase or CamelCase falls to the upper-case default.
        CurrentLetterCase = NewCase;
        CaseSetter setCase;

        switch (NewCase)
        {
            case LetterCase.LowerCase:
                setCase = new CaseSetter(HixittPuzzle.ToLower);
                break;
            case LetterCase.CamelCase:
                setCase = new CaseSetter(HixittPuzzle.ToCamel);
                break;
            default: // All UpperCase
                setCase = new CaseSetter(HixittPuzzle.ToUpper);
                break;
        }

        HixittWord = setCase(HixittWord);
        ShiftedHixittWord = setCase(HixittWord);
        for (i = 0; i < PuzzleWords.Count; i++)
        {
            PuzzleWords[i] = setCase(PuzzleWords[i]);
        }
        for (i = 0; i < SortedPuzzleWords.Count; i++)
        {
            SortedPuzzleWords[i] = setCase(SortedPuzzleWords[i]);
        }
        for (i = 0; i < SelectedWords.Count; i++)
        {
            SelectedWords[i] = setCase(SelectedWords[i]);
        }
        // RefreshPuzzle recomputes ShiftedHixittWord from the recased HixittWord, then redraws the
        // target and current letters in the new case.
        RefreshPuzzle();
    }
    /// <summary>
    /// Checks the hidden word's trimmed length, that exactly six puzzle words are given, and that
    /// the shift is 0 to 5. It then places everything on a throwaway puzzle; only fit at shared
    /// cells is tested, not membership in WordList. The tutorial SelectedWords on that puzzle are
    /// all "", so only target letters are compared.
    /// </summary>
    public static bool IsValidPuzzle(string TestHixittWord, int TestNumberOfShifts, List<string> TestPuzzleWords)
    {
        string trimmedHixittWord = TestHixittWord.Trim();
        bool valid = ((trimmedHixittWord.Length == WordSize) && 
                      (TestPuzzleWords.Count == HixittWordIndex) && 
                      (TestNumberOfShifts >= 0) && 
                      (TestNumberOfShifts < WordSize));
        if (valid)
        {
            // The tutorial constructor is used so no random generation runs and nothing enters
            // HistoryCache.
            HixittPuzzle testPuzzle = new HixittPuzzle(true);
            testPuzzle.ClearBlocks();
            testPuzzle.HixittWord = trimmedHixittWord;
            testPuzzle.NumberOfShifts = TestNumberOfShifts;
            testPuzzle.ShiftedHixittWord = HixittPuzzle.ShiftWord(trimmedHixittWord, testPuzzle.NumberOfShifts);
            testPuzzle.PuzzleWords = new List<string>();
            foreach (string word in TestPuzzleWords)
            {
                testPuzzle.PuzzleWords.Add(word.Trim());
            }
            valid = testPuzzle.RefreshPuzzle();
        }
        return valid;
    }

    /// <summary>
    /// If the data fails IsValidPuzzle, the returned puzzle keeps the tutorial words but carries
    /// the requested CurrentType.
    /// </summary>
    public static HixittPuzzle CreatePuzzleFromData(PuzzleType HixittType, string NewHixittWord, int NewNumberOfShifts, List<string> NewPuzzleWords)
    {
        HixittPuzzle newPuzzle = new HixittPuzzle(true);
        string trimmedHixittWord = NewHixittWord.Trim();

        newPuzzle.CurrentType = HixittType;
        if (HixittPuzzle.IsValidPuzzle(trimmedHixittWord, NewNumberOfShifts, NewPuzzleWords))
        {
            newPuzzle.ClearBlocks();
            newPuzzle.HixittWord = trimmedHixittWord;
            newPuzzle.PuzzleWords = new List<string>();
            foreach (string word in NewPuzzleWords)
            {
                newPuzzle.PuzzleWords.Add(word.Trim());
            }
            // LockInPuzzle copies the trimmed words again and sets ShiftedHixittWord,
            // SelectedWords and SortedPuzzleWords from them.
            newPuzzle.LockInPuzzle(trimmedHixittWord, NewNumberOfShifts, newPuzzle.PuzzleWords);
            newPuzzle.RefreshPuzzle();
        }
        return newPuzzle;
    }

    public enum LetterCase
    {
        UpperCase = 0,
        CamelCase = 1,
        LowerCase = 2
    }

    /// <summary>
    /// This class sets Tutorial or SinglePlayer itself; any other value arrives through the
    /// HixittType argument of CreatePuzzleFromData.
    /// </summary>
    public enum PuzzleType
    {
        Tutorial = 0,
        Daily = 1,
        SinglePlayer = 2
    }
}
