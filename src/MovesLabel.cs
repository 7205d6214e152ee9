/*
 * Each frame, writes the current game's move count into this object's text, showing 0 while
 * loading.
 */
using UnityEngine;
using TMPro;

public class MovesLabel : MonoBehaviour
{
    void Update()
    {
        TMP_Text MovesLabelText = GetComponent<TMP_Text>();
        if (MovesLabelText != null) {
            MovesLabelText.text = GameManager.GetTotalMoves().ToString().Trim();
        }
    }
}
