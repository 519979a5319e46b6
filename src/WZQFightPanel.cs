/*
 * Inspector references grouped by phase. These cover the background; a pre-match show view with
 * both players' names, scores and images; and the in-game view with quit, QiuHe, HuiQi and
 * settings buttons plus per-player name, dw and time texts. They also cover confirm groups for
 * heQi and HuiQi, a result view with score, gold and message texts, and a chat box with input and
 * send button.
 */
using UnityEngine;
using UnityEngine.UI;

public class WZQFightPanel : MonoBehaviour
{
    public GameObject uiBgPanel;
    public GameObject uiShowPanel;
    public GameObject uiFightPanel;
    public GameObject uiWinPanel;

    public Button btnWinPanelClose;
    public Text over_txScord;
    public Text over_txGold;
    public Text over_txBiaoYu;

    public Image show_aDwImg;
    public Image show_bDwImg;
    public Text show_A_NameTx;
    public Text show_A_ScordTx;
    public Text show_B_NameTx;
    public Text show_B_ScordTx;


    public Button btn_Fight_Quit;
    public Button btn_Fight_QiuHe;
    public Button btn_Fight_HuiQi;
    public Button btn_Fight_Set;
    public GameObject heQiPanel;
    public Button btn_heqi_yes;
    public Button btn_heqi_no;

    public Text fight_1_nameTx;
    public Text fight_1_dwTx;
    public Text fight_1_timeTx;
    public Text fight_2_nameTx;
    public Text fight_2_dwTx;
    public Text fight_2_timeTx;
    public Text fight_user_blackTx;

    public GameObject huiQiPanelObj;
    public Button btn_HuiQi_Yes;
    public Button btn_HuiQi_no;

    public Text gameOverTx;
    public Text jingShowTx;

    public GameObject chatObj;
    public Text chatTx;
    public InputField chatField;
    public Button btnSendMsg;

}
