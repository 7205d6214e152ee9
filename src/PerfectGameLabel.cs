/*
 * Each frame, tints this object's text with ColorMorpher.CurrentColor, the same color InfoPanel
 * uses for its background.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PerfectGameLabel : MonoBehaviour
{
    void Update()
    {
        TMP_Text MovesLabelText = GetComponent<TMP_Text>();
        if (MovesLabelText != null) {
            MovesLabelText.color = ColorMorpher.CurrentColor;
        }
    }
}
