/*
 * Clickable text that passes URL to Application.OpenURL when clicked. When UseURLAsText is set, it
 * also shows the URL as its own label each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class LinkLabel : MonoBehaviour, IPointerClickHandler
{
    public bool UseURLAsText;
    public string URL;

    // Update is called once per frame
    void Update()
    {
        // A null or blank URL leaves the label's existing text untouched.
        if (UseURLAsText && (URL != null) && (URL.Trim() != ""))
        {
            TMP_Text text = GetComponent<TMP_Text>();

            if (text != null)
            {
                text.text = URL;
            }
        }
    }
    
    #region Interface IPointerClickHandler
    public void OnPointerClick(PointerEventData eventData)
    {
        Application.OpenURL(URL);
    }
    #endregion
}
