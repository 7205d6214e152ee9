/*
 * Tints this object's Image with ColorMorpher's shared colour each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SatelleiteImage : MonoBehaviour
{
    #region Inherited MonoBehaviour Methods
    private void Update()
    {
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.color = ColorMorpher.CurrentColor;
        }
    }
    #endregion
}
