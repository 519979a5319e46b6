/*
 * Inspector-assigned buttons and count text read by GoldVideoWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldVideoPanel : MonoBehaviour
{
    public Button btnVideo;
    public Button btnClose;
    public Button btnOpenBX;

    public Text geShuTx;
}
