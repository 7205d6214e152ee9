/*
 * Each frame, makes every listed button clickable only once a puzzle exists and it is not a
 * tutorial game; entries without a Button component are left alone.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ButtonPanel : MonoBehaviour
{
    public GameObject[] Buttons;
    private void Update()
    {
        bool ShouldEnable = GameManager.PuzzleGenerated;
        if (GameManager.PuzzleGenerated) {
            if (GameManager.CurrentGame.CurrentMode == HixittGame.GameMode.Tutorial) {
                ShouldEnable = false;
            }
        }
        for (int i=0; i < Buttons.Length; i++) {
            Button btn = Buttons[i].GetComponent<Button>();
            if (btn != null) {
                btn.interactable = ShouldEnable;
            }
        }
    }
}
