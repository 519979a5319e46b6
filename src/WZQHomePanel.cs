/*
 * Inspector references for the home screen: buttons for rank, open room, TW, user, PHB, shop,
 * settings and user book. It also holds a matching overlay with its close button, six qizi
 * objects, par1, a qQun text and two more buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class WZQHomePanel : MonoBehaviour
{
    public Button btnRank;
    public Button btnKaiFangRank;
    public Button btnTW;
    public Button btnUser;
    public Button btnPHB;
    public Button btnShop;
    public Button btnSet;

    public Button btnUserBook;

    public Button btnMathcingClose;

    public GameObject matchObj;

    public GameObject qizi_1;
    public GameObject qizi_2;
    public GameObject qizi_3;
    public GameObject qizi_4;
    public GameObject qizi_5;
    public GameObject qizi_6;

    public GameObject par1;

    public Text qQunTx;
    public Button btn1;
    public Button btn2;

}
