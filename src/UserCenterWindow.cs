/*
 * Fills the panel's texts and rank image from WQZUserCenter's user data and lets the player send a
 * new name. OnAwake wires four buttons, hooks ShowUserData to AccountHandler.onUpdateNameCallBack,
 * hides the rename box and shows the data once; OnClose unhooks it. The rename box opens from one
 * button and closes on yes or no. The yes button only sends the name, and the shown name changes
 * only when the callback reruns ShowUserData.
 */
using UnityEngine;

/// <summary>
/// Shows the player's data and changes the name.
/// </summary>
public class UserCenterWindow : Window
{
    private UserCenterPanel panel;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<UserCenterPanel>();

        AddButtonClickListener(panel.btnClose, OnCloseClick);
        AddButtonClickListener(panel.btnChangeName, OnChangeNameClick);
        AddButtonClickListener(panel.btnChangeYes, OnChangeYesClick);
        AddButtonClickListener(panel.btnChangeNo, OnChangeNoClick);

        // The server pushes the new user data before this callback.
        AccountHandler.onUpdateNameCallBack += ShowUserData;
        panel.changObj.SetActive(false);
        ShowUserData();
    }

    private void ShowUserData()
    {
        AccountDto.UserDataDto data = WQZUserCenter.Instance.GetUserData();
        // If there is no user data yet, every text keeps what it had.
        if (data != null)
        {
            panel.nameTx.text = data.name;
            panel.bianHaoTx.text = data.id.ToString();
            panel.baoXiangTx.text = data.coinkey.ToString();
            panel.goldTx.text = GoldManager.Instance.GetGoldStrByUserData(data);
            // The rank text, its second copy and the rank image are all worked out from scord.
            panel.duanWeiTx.text = DWManager.Instance.GetDWStr(data.scord);
            panel.duanWeiShowTx.text = DWManager.Instance.GetDWStr(data.scord);
            panel.duanWeiShowScordTx.text = data.scord.ToString();
            panel.dwImg.sprite = DWManager.Instance.GetDWSprite(data.scord);
        }
    }

    private void OnChangeNameClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        panel.changObj.SetActive(true);
    }

    private void OnChangeYesClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // Only the empty string is skipped; a name made only of spaces is still sent.
        if (panel.inputName.text != "")
        {
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Login, Login.UpdateName, panel.inputName.text);
        }
        panel.changObj.SetActive(false);
    }

    private void OnChangeNoClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        panel.changObj.SetActive(false);
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        Singleton<UIManagerTools>.Instance.CloseUserCenterPanel();
        DWManager.Instance.Close();
    }

    public override void OnClose()
    {
        base.OnClose();
        // The event belongs to the AccountHandler type, so without this it would keep calling
        // ShowUserData on a closed panel.
        AccountHandler.onUpdateNameCallBack -= ShowUserData;
    }
}
