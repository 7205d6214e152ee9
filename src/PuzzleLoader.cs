/*
 * Starts the asynchronous game creation in Awake; the game becomes ready some frames later.
 */
using UnityEngine;

public class PuzzleLoader : MonoBehaviour
{
    private void Awake()
    {
        GameManager.CreateGame();
    }

}
