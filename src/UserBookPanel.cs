/*
 * Holds only the inspector-assigned close button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserBookPanel : MonoBehaviour
{
    public Button btnClose;
}
