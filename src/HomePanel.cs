using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector reference for HomeWindow.
/// </summary>
public class HomePanel : MonoBehaviour
{
    public Button btnStart;
}
