/*
 * Loads each sprite set from Resources once, the first time any member is used, and shares the
 * arrays with the UI scripts that index into them by position.
 */
using UnityEngine;
public static class SpriteManager
{
    public static Sprite[] HexBackgrounds;
    public static Sprite[] HexBorders;
    public static Sprite[] HixittArrows;
    public static Sprite[] MuteButtons;

    static SpriteManager()
    {
        HexBackgrounds = Resources.LoadAll<Sprite>("Images/Hexes/Backgrounds");
        HexBorders = Resources.LoadAll<Sprite>("Images/Hexes/Borders");
        HixittArrows = Resources.LoadAll<Sprite>("Images/Hexes/HixittArrows");
        MuteButtons = Resources.LoadAll<Sprite>("Images/Buttons/Mute");
    }
        
}
