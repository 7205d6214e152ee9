using UnityEngine;

/// <summary>
/// Static user flags read by AdManager; nothing shown here changes them from their defaults.
/// </summary>
public class UserManager : MonoBehaviour
{
    #region Static Fields
    public static bool IsLoggedIn = false;
    public static bool IsPlayTester = false;
    public static bool IsAdFreeUser = false;
    #endregion

    #region Inherited MonoBehavior Methods
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion
}
