/*
 * Inspector references for login: name and password inputs, start and fast-start buttons, YingSi
 * and HeTong buttons, and a toggle with its TongYI button.
 */
using UnityEngine;
using UnityEngine.UI;

public class WZQLoginPanel : MonoBehaviour
{

    public InputField nameInput;
    public InputField passwordInput;

    public Button btnStart;
    public Button btnFastStart;
    public Button btnYingSi;
    public Button btnHeTong;

    public Toggle toggle;
    public Button btnTongYI;

}
