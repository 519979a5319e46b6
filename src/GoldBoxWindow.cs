/*
 * Window with a single open and an open-all action, which send GameHall.OpenBox with payload 0 and
 * 1 respectively. Both need a coinkey of at least 1 in WQZUserCenter's user data, and each then
 * locks for 3 seconds. A click sets is3sBool and clears its own flag, and OnUpdate re-enables both
 * actions once lockTime reaches 3. The count label is refreshed on awake and whenever
 * GameHallHandler.openReturnHandler fires; OnClose removes that subscription.
 */
using UnityEngine;

public class GoldBoxWindow : Window
{
    private GoldBoxPanel boxPanel;

    /// <summary>
    /// Clicks are accepted only while these are true; a click clears only its own flag, but the
    /// timer restores both.
    /// </summary>
    private bool isAllOpen = true;
    private bool isOpen = true;
    private float lockTime;
    private bool is3sBool;
    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        boxPanel = MyGameObj.GetComponent<GoldBoxPanel>();
        AddButtonClickListener(boxPanel.btnOpen, OnOpenClick);
        AddButtonClickListener(boxPanel.btnAllOpen, OnAllOpenClick);
        AddButtonClickListener(boxPanel.btnClose, OnCloseClick);

        GameHallHandler.openReturnHandler += ShowBaoXiangGeShu;
        ShowBaoXiangGeShu();
    }

    public void ShowBaoXiangGeShu()
    {
        boxPanel.geshuTx.text = "拥有:" + WQZUserCenter.Instance.GetUserData().coinkey.ToString() + "个";
    }

    public override void OnClose()
    {
        base.OnClose();
        GameHallHandler.openReturnHandler -= ShowBaoXiangGeShu;
    }


    /// <summary>
    /// 全部开箱子
    /// </summary>
    private void OnAllOpenClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        if (isAllOpen)
        {
            // With no coinkey nothing is sent and no lock starts, so another click is handled at
            // once.
            if (!GetHaveGoldKey())
            {
                return;
            }
            // Setting is3sBool again during a lock does not reset lockTime. For example, Open at 0
            // s and open-all at 2 s both unlock at 3 s, only one second after the second click.
            is3sBool = true;
            isAllOpen = false;
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.GameHall, GameHall.OpenBox, 1);
        }
    }
    /// <summary>
    /// 开一箱子
    /// </summary>
    private void OnOpenClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        if (isOpen)
        {
            if (!GetHaveGoldKey())
            {
                return;
            }
            is3sBool = true;
            isOpen = false;
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.GameHall, GameHall.OpenBox, 0);
        }
    }


    /// <summary>
    /// 查看是否有金钥匙
    /// </summary>
    /// <returns></returns>
    private bool GetHaveGoldKey()
    {
        if (WQZUserCenter.Instance.GetUserData().coinkey >=1)
        {
            return true;
        }
        return false;
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        Singleton<UIManagerTools>.Instance.CloseGoldBoxPanel();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (is3sBool)
        {
            lockTime += Time.deltaTime;
            if (lockTime>=3f)
            {
                lockTime = 0f;
                is3sBool = false;
                isOpen = true;
                isAllOpen = true;
            }
        }
    }

}
