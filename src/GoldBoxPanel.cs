/*
 * Inspector-assigned buttons and a count text read by GoldBoxWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldBoxPanel : MonoBehaviour
{
    public Button btnAllOpen;

    public Button btnOpen;
    public Button btnClose;

    public Text geshuTx;
}
