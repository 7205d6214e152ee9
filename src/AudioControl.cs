/*
 * Plays at most one queued sound effect per frame: other scripts set the static SoundToPlay to an
 * index constant, and Update syncs every GameSounds mute flag to the preference, then plays that
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioControl : MonoBehaviour {

    public const int SoundWhooshOn = 0;
    public const int SoundWhooshOff = 1;
    public const int SoundBell = 2;
    public const int SoundBuzzer = 3;
    public const int SoundWin = 4;
    public const int SoundLoss = 5;
    public const int SoundClean = 6;

    public static int SoundToPlay = -1;

    public List<AudioSource> GameSounds;

    // Start is called before the first frame update
    public void Start() {
        SoundToPlay = -1;
    }

    private void Update() {
        UpdateMuteStatus();
        CheckSoundEffects();
    }

    private void UpdateMuteStatus() {
        for (int i=0; i < GameSounds.Count; i++) {
            GameSounds[i].mute = UserPreferences.SoundOff;
        }
    }

    private void CheckSoundEffects() {
        if (SoundToPlay >= 0 && SoundToPlay < GameSounds.Count) {
            if (!UserPreferences.SoundOff) {
                GameSounds[SoundToPlay].Play();
            }
        }
        // Cleared even when out of range or muted, so a request never carries into a later frame.
        SoundToPlay = -1;
    }
}
