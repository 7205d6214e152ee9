using UnityEngine;
using TMPro;

/// <summary>
/// Shows "Version" followed by the application version.
/// </summary>
public class VersionLabel : MonoBehaviour
{
    // Called on the frame when a script is enabled just before any of the Update methods are called the first time.
    void Start()
    {
        TMP_Text text = GetComponent<TMP_Text>();
        if (text != null)
        {
            text.text = "Version " + Application.version;
        }
    }

}
