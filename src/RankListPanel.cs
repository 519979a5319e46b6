/*
 * Holds the parent transform for rank entries and the close button.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankListPanel : MonoBehaviour
{
    public Transform uiItemParent;
    public Button btnClose;
}
