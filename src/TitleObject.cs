/*
 * A scene component that exposes one GameObject field, PrefixPanel, set in the inspector.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TitleObject : MonoBehaviour
{
    public GameObject PrefixPanel;

    void Update() {
    }
}
