/*
 * Inspector references for three sections: the entry buttons, a created-room view showing the key,
 * and a join view with a key input.
 */
using UnityEngine;
using UnityEngine.UI;
public class OpenRoomModelPanel : MonoBehaviour
{
    public GameObject btnObj;
    public GameObject openRoomObj;
    public GameObject joinRoomObj;
    public Button btnClose;
    public Button btnCreateRoom;
    public Button btnJoinRoom;

    public Text open_KeyTx;
    public InputField inputKey;
    public Button btnYesJoin;
    public Button btnRetun;
}
