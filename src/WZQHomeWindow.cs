/*
 * Each home button plays a sound and then does one of three things: asks UIManagerTools to open a
 * panel, opens the ranking through RankManager, or sends a start or cancel match message. The
 * matching box is shown when matching starts and hidden on cancel. When MatchHandler reports a
 * match, the window asks UIManagerTools to close it. OnAwake subscribes that handler and OnClose
 * removes it.
 */
using UnityEngine;

/// <summary>
/// Home screen: opens the other screens and starts or cancels matching. Closes itself once a match
/// is found.
/// </summary>
public class WZQHomeWindow : Window
{
    private WZQHomePanel homePanel;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        homePanel = MyGameObj.GetComponent<WZQHomePanel>();

        AddButtonClickListener(homePanel.btnUser, OnUserClick);
        AddButtonClickListener(homePanel.btnPHB, OnPHBClick);
        AddButtonClickListener(homePanel.btnKaiFangRank, OnKaiFangRankClick);
        AddButtonClickListener(homePanel.btnSet, OnSetClick);
        AddButtonClickListener(homePanel.btnUserBook, OnUserBookClick);
        AddButtonClickListener(homePanel.btnShop, OnShopClick);
        AddButtonClickListener(homePanel.btnRank, OnRankClick);
        AddButtonClickListener(homePanel.btnMathcingClose, OnMathcingCloseClick);

        MatchHandler.onMatchRightHandler += OnMatchRightCallBack;
        // The matching box starts hidden and is shown only while a match request is out.
        homePanel.matchObj.SetActive(false);
    }

    private void OnMatchRightCallBack()
    {
        // The matching box is not hidden here; instead the whole window is asked to close.
        Singleton<UIManagerTools>.Instance.CloseWZQHomePanel();
    }

    private void OnUserClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        Singleton<UIManagerTools>.Instance.OpenUserCenterPanel();
    }

    private void OnPHBClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // The ranking is opened through RankManager.OnOpen, not through UIManagerTools like the
        // other panels.
        RankManager.Instance.OnOpen();
    }

    private void OnKaiFangRankClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        Singleton<UIManagerTools>.Instance.OpenOpenRoomRankPanel();
    }

    private void OnSetClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        Singleton<UIManagerTools>.Instance.OpenSetPanel();
    }

    private void OnUserBookClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        Singleton<UIManagerTools>.Instance.OpenUserBookPanel();
    }

    private void OnShopClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        Singleton<UIManagerTools>.Instance.OpenGoldVideoPanel();
    }

    //开始匹配
    private void OnRankClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Match, Match.StartMatch, null);
        // The box is shown at once, without waiting for any reply.
        homePanel.matchObj.SetActive(true);
    }

    //取消匹配
    private void OnMathcingCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Match, Match.CancelMatch, null);
        // The box is hidden without waiting for confirmation, and the match handler stays
        // subscribed, so a match reported meanwhile still closes this window.
        homePanel.matchObj.SetActive(false);
    }

    public override void OnClose()
    {
        base.OnClose();
        // The match event is accessed through the MatchHandler type, so without this it would keep
        // asking to close the panel after this window is gone.
        MatchHandler.onMatchRightHandler -= OnMatchRightCallBack;
    }
}
