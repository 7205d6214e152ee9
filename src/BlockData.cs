using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one grid cell: its type, the word slots it belongs to, and its current and target letters.
/// </summary>
public class BlockData
{
    // Information about the block (what type, what words, current state, etc)

    // An enumeration of the available types of blocks
    public enum BlockType { Hotspot, Crossover, Hixitt };

    // An enumeration of the current states of the block
    public enum BlockState { Normal, Input, Solved };

    public BlockType                Type;
    public List<int>                WordIndeces;
    public BlockState               CurrentState;
    public string                   CurrentValue;
    public string                   TargetValue;

    // Constructor to generate a new block of the given type and word index
    public BlockData(BlockType Type, List<int> Indeces) {
        this.Type = Type;
        
        // Copies the given indices into a fresh list, so later changes to the caller's list do not
        // reach this block.
        WordIndeces = new List<int>();
        foreach (int Index in Indeces)
            WordIndeces.Add(Index);

        this.CurrentState = BlockState.Normal;
        CurrentValue = "";
        TargetValue = "";
    }
}
