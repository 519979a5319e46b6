/*
 * Inspector references for a user profile view: three images, several texts, a close button, and a
 * name-change group with confirm, cancel and input.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserCenterPanel : MonoBehaviour
{
    public Button btnClose;

    public Image txImg;
    public Image bkImg;
    public Image dwImg;
    public Text nameTx;
    public Text bianHaoTx;
    public Text baoXiangTx;
    public Text goldTx;
    public Text duanWeiTx;
    public Text duanWeiShowTx;
    public Text duanWeiShowScordTx;

    public Button btnChangeName;
    public GameObject changObj;
    public Button btnChangeYes;
    public Button btnChangeNo;
    public InputField inputName;

}
