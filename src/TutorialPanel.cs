/*
 * Each frame, shows at most one hand pointer, the one whose list index equals
 * TutorialManager.CurrentHandPointerIndex, once the puzzle exists and setup is complete.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialPanel : MonoBehaviour {
    public List<GameObject> HandPointers;

    private void Update() {
        bool showHandPointer;
        for (int i = 0; i < HandPointers.Count; i++) {
            showHandPointer = false;
            if (GameManager.PuzzleGenerated && TutorialManager.IsTutorialActive && TutorialManager.SetupComplete && i == TutorialManager.CurrentHandPointerIndex) {
                showHandPointer = true;
            }
            HandPointers[i].SetActive(showHandPointer);
        }
    }
}
