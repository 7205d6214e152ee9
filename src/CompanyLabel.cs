using UnityEngine;
using TMPro;

/// <summary>
/// Shows the company name from the player settings.
/// </summary>
public class CompanyLabel : MonoBehaviour
{

    // Called on the frame when a script is enabled just before any of the Update methods are called the first time.
    void Start()
    {
        TMP_Text text = GetComponent<TMP_Text>();
        if (text != null)
        {
            text.text = Application.companyName;
        }
    }

}
