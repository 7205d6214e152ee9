using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

public class TimeLabel : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        TimeSpan span = GameManager.GetGameElapsedTime();
        TMP_Text TimeLabelText = GetComponent<TMP_Text>();
        if (TimeLabelText != null) {
            // Milliseconds appear only after a solve. Hours count as minutes, so 75 minutes shows
            // as 75:00.
            if (GameManager.IsSolved()) {
                TimeLabelText.text = String.Format("{0:D2}:{1:D2}.{2:D3}", (int)span.TotalMinutes, span.Seconds, span.Milliseconds);
            } else {
                TimeLabelText.text = String.Format("{0:D2}:{1:D2}", (int)span.TotalMinutes, span.Seconds);
            }
        }
    }
}
