/*
 * Runs the match screen UI around WQZControl and FightHandler. OnAwake wires the buttons,
 * subscribes nine handlers and shows the background and intro panels; OnClose unsubscribes them.
 * The first turn-order event fills the intro with both players, and 2 s later OnUpdate swaps it
 * for the fight panel. Each turn-order or fight-state event restarts a 30 s countdown. OnUpdate
 * shows it on the side whose turn it is, and when it runs out on the player's own turn it sends an
 * empty move. Undo and draw go to the other side as requests answered through yes/no boxes. Game
 * over or the opponent leaving stops the clock and shows the result panel.
 */
using UnityEngine;
using Protocol.Dto.AccountDto;

/// <summary>
/// Match screen: the players, the 30 s turn clock, undo, draw, chat, quit and the result.
/// </summary>
public class WZQFightWindow : Window
{
    private WZQFightPanel panel;
    private bool isFirstTownDown;//首次收到先后手时显示双方
    /// <summary>
    /// isShowTime and showTime time the 2 s intro: ShowUsers starts them and OnUpdate counts up.
    /// </summary>
    private bool isShowTime;
    private float showTime;
    /// <summary>
    /// isClock and clockTime hold the 30 s turn countdown: StartClock resets them and OnUpdate
    /// counts down.
    /// </summary>
    private bool isClock;
    private float clockTime;

    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<WZQFightPanel>();

        AddButtonClickListener(panel.btn_Fight_Quit, OnQuitClick);
        AddButtonClickListener(panel.btn_Fight_QiuHe, OnQiuHeClick);
        AddButtonClickListener(panel.btn_Fight_HuiQi, OnHuiQiClick);
        AddButtonClickListener(panel.btn_Fight_Set, OnSetClick);
        AddButtonClickListener(panel.btn_heqi_yes, OnHeQiYesClick);
        AddButtonClickListener(panel.btn_heqi_no, OnHeQiNoClick);
        AddButtonClickListener(panel.btn_HuiQi_Yes, OnHuiQiYesClick);
        AddButtonClickListener(panel.btn_HuiQi_no, OnHuiQiNoClick);
        AddButtonClickListener(panel.btnSendMsg, OnSendMsgClick);
        AddButtonClickListener(panel.btnWinPanelClose, OnWinPanelCloseClick);

        WQZControl.playTownDown += OnPlayTownDown;
        WQZControl.onFightValueChange += OnFightValueChange;
        FightHandler.onHuiQiHandler += OnHuiQiCallBack;
        FightHandler.onHuiQiAnswerHandler += OnHuiQiAnswerCallBack;
        FightHandler.onQiuHeHandler += OnQiuHeCallBack;
        FightHandler.onQiuHeAnswerHandler += OnQiuHeAnswerCallBack;
        FightHandler.onChatHandler += OnChatCallBack;
        FightHandler.onGameOverHandler += OnGameOverCallBack;
        FightHandler.onGameLeaveHandler += OnGameLeaveCallBack;

        panel.uiBgPanel.SetActive(true);
        panel.uiShowPanel.SetActive(true);
        panel.uiFightPanel.SetActive(false);
        panel.uiWinPanel.SetActive(false);
        panel.heQiPanel.SetActive(false);
        panel.huiQiPanelObj.SetActive(false);
        panel.chatObj.SetActive(false);
        // Only the first turn-order event may fill the intro panel, and both timers start stopped.
        isFirstTownDown = true;
        isShowTime = false;
        isClock = false;
        Singleton<PlayerManager>.Instance.Init();
    }

    //0 我执黑先手，1 执白后手；悔棋后也会再次触发
    private void OnPlayTownDown(int index)
    {
        // The event fires again after an undo, so this guard keeps the intro from showing a second
        // time and its 2 s timer from restarting.
        if (isFirstTownDown)
        {
            isFirstTownDown = false;
            ShowUsers();
        }
        panel.fight_user_blackTx.text = index == 0 ? "您执黑棋,先手" : "您执白棋,后手";
        // Every event restarts the full 30 s, including the one after an undo.
        StartClock();
    }

    private void ShowUsers()
    {
        UserDataDto me = null;
        UserDataDto other = null;
        // Expects the list to hold the player's own id plus one other user. Any user without the
        // own id is taken as the opponent, and the last such user is kept.
        foreach (UserDataDto user in WQZData.Instance.GetUserData().users)
        {
            if (user.id == WQZData.Instance.GetUserID())
            {
                me = user;
            }
            else
            {
                other = user;
            }
        }
        panel.show_A_NameTx.text = me.name;
        panel.show_A_ScordTx.text = me.scord.ToString();
        panel.show_aDwImg.sprite = DWManager.Instance.GetDWSprite(me.scord);
        panel.show_B_NameTx.text = other.name;
        panel.show_B_ScordTx.text = other.scord.ToString();
        panel.show_bDwImg.sprite = DWManager.Instance.GetDWSprite(other.scord);

        panel.fight_1_nameTx.text = me.name;
        panel.fight_1_dwTx.text = DWManager.Instance.GetDWStr(me.scord);
        panel.fight_2_nameTx.text = other.name;
        panel.fight_2_dwTx.text = DWManager.Instance.GetDWStr(other.scord);
        // Shows whether ChessPiecesManager has the forbidden-move rule on.
        panel.jingShowTx.text = Singleton<ChessPiecesManager>.Instance.GetJinShowBool() ? "禁手:开" : "禁手:关";
        // 展示双方2s后进入对战界面
        showTime = 0f;
        isShowTime = true;
    }

    private void OnFightValueChange(bool isFight)
    {
        // isFight is not used; every change restarts the 30 s clock.
        StartClock();
    }

    private void StartClock()
    {
        clockTime = 30f;
        isClock = true;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (isShowTime)
        {
            // The switch happens on the first frame at or after 2 s; with 60 fps frames that is
            // about 2.016 s.
            showTime += Time.deltaTime;
            if (showTime >= 2f)
            {
                isShowTime = false;
                panel.uiShowPanel.SetActive(false);
                panel.uiFightPanel.SetActive(true);
            }
        }
        if (isClock)
        {
            clockTime -= Time.deltaTime;
            // Once the clock reaches zero it is clamped to 0 and stopped, so this frame shows 0
            // and the empty-move check below runs once per timeout.
            if (clockTime <= 0f)
            {
                clockTime = 0f;
                isClock = false;
            }
            // 倒计时显示在当前下棋一方
            bool isMyTurn = WQZControl.Instance.GetIsFight();
            // Ceiling keeps the number from 30 down to 1 until time is fully up: 29.2 s left shows
            // 30 and 0.3 s left shows 1.
            string timeStr = ((int)System.Math.Ceiling(clockTime)).ToString();
            // Whose turn it is is read from WQZControl every frame, so the number moves to the
            // other side as soon as the turn changes, and the other side's text is cleared.
            panel.fight_1_timeTx.text = isMyTurn ? timeStr : "";
            panel.fight_2_timeTx.text = isMyTurn ? "" : timeStr;
            // 自己的回合超时则下空子
            if (!isClock && isMyTurn)
            {
                // Only the client whose own turn ran out sends the empty move. The other client's
                // clock also reaches zero, but since it is not that player's turn, it sends
                // nothing.
                WQZControl.Instance.SendNullChessMsg();
            }
        }
    }

    private void OnHuiQiClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // Sends only the request; the undo itself happens in OnHuiQiAnswerCallBack if the other
        // side agrees.
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Fight, Fight.HuiQi, null);
    }

    private void OnHuiQiCallBack()
    {
        panel.huiQiPanelObj.SetActive(true);
    }

    private void OnHuiQiYesClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Fight, Fight.HuiQiAnswer, true);
        panel.huiQiPanelObj.SetActive(false);
        // The accepting side undoes locally right after sending yes, and the requester undoes when
        // that yes arrives, so both call ZhiXingHuiQi.
        WQZControl.Instance.ZhiXingHuiQi();
    }

    private void OnHuiQiNoClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Fight, Fight.HuiQiAnswer, false);
        panel.huiQiPanelObj.SetActive(false);
    }

    private void OnHuiQiAnswerCallBack(bool isYes)
    {
        if (isYes)
        {
            WQZControl.Instance.ZhiXingHuiQi();
        }
        else
        {
            // A refusal is only logged through GameStartManager.DebugLog; this window shows
            // nothing for it.
            GameStartManager.DebugLog("对方拒绝了您的悔棋请求。");
        }
    }

    private void OnQiuHeClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Fight, Fight.QiuHe, null);
    }

    private void OnQiuHeCallBack()
    {
        panel.heQiPanel.SetActive(true);
    }

    private void OnHeQiYesClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Fight, Fight.QiuHeAnswer, true);
        panel.heQiPanel.SetActive(false);
    }

    private void OnHeQiNoClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Fight, Fight.QiuHeAnswer, false);
        panel.heQiPanel.SetActive(false);
    }

    private void OnQiuHeAnswerCallBack(bool isYes)
    {
        // Acceptance does nothing here; the window reacts to the end of the game only through
        // OnGameOverCallBack.
        if (!isYes)
        {
            GameStartManager.DebugLog("对方拒绝了您的和棋请求。");
        }
    }

    private void OnSendMsgClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        if (panel.chatField.text != "")
        {
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Fight, Fight.Chat, panel.chatField.text);
            // The field is cleared only after a non-empty message is sent.
            panel.chatField.text = "";
        }
    }

    private void OnChatCallBack(string msg)
    {
        panel.chatObj.SetActive(true);
        // Each message replaces the text, so only the latest one shows, and the chat box stays
        // open.
        panel.chatTx.text = msg;
    }

    //获胜颜色：1 黑，2 白，0 和棋；新的用户数据已先到达
    private void OnGameOverCallBack(int color)
    {
        // The own colour is compared with the winner as an int, which relies on ChessPiecesType's
        // Black and White casting to the 1 and 2 described above.
        int myColor = WQZData.Instance.GetBoolIsBlack() ? (int)ChessPiecesType.Black : (int)ChessPiecesType.White;
        if (color == 0)
        {
            // Colour 0 is checked first, so a draw never counts as a win or a loss.
            ShowOverPanel("平局", "游戏结束,双方和棋");
        }
        else if (color == myColor)
        {
            ShowOverPanel("胜利", "游戏结束,您获胜了");
        }
        else
        {
            ShowOverPanel("失败", "游戏结束,您输了");
        }
    }

    private void OnGameLeaveCallBack()
    {
        ShowOverPanel("胜利", "对手已离开,您获胜了");
    }

    private void ShowOverPanel(string biaoYu, string overStr)
    {
        isClock = false;
        // isClock is cleared first so OnUpdate sends no empty move after the result, and
        // SetIsFight is called with no argument.
        WQZControl.Instance.SetIsFight();
        UserDataDto data = WQZUserCenter.Instance.GetUserData();
        panel.uiWinPanel.SetActive(true);
        panel.over_txBiaoYu.text = biaoYu;
        // Scord and gold are read from WQZUserCenter at this moment, so they show post-game totals
        // only if the new data has already arrived.
        panel.over_txScord.text = data.scord.ToString();
        panel.over_txGold.text = GoldManager.Instance.GetGoldStrByUserData(data);
        panel.gameOverTx.text = overStr;
    }

    private void OnWinPanelCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        Singleton<GameSceneManager>.Instance.LoadScene("WZQHomeScene");
        Singleton<UIManagerTools>.Instance.CloseWZQFightPanel();
    }

    private void OnQuitClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        // GAME_LEAVE is sent before the scene change, and no answer is awaited.
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Fight, Fight.GAME_LEAVE, null);
        Singleton<GameSceneManager>.Instance.LoadScene("WZQHomeScene");
        Singleton<UIManagerTools>.Instance.CloseWZQFightPanel();
    }

    private void OnSetClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // The settings window opens over the match, and its coordinate toggle reaches the board
        // through WQZFightStart.
        Singleton<UIManagerTools>.Instance.OpenSetPanel();
    }

    public override void OnClose()
    {
        base.OnClose();
        // All nine events are accessed through their types, so if they were not removed, a closed
        // window would still react to fight messages.
        WQZControl.playTownDown -= OnPlayTownDown;
        WQZControl.onFightValueChange -= OnFightValueChange;
        FightHandler.onHuiQiHandler -= OnHuiQiCallBack;
        FightHandler.onHuiQiAnswerHandler -= OnHuiQiAnswerCallBack;
        FightHandler.onQiuHeHandler -= OnQiuHeCallBack;
        FightHandler.onQiuHeAnswerHandler -= OnQiuHeAnswerCallBack;
        FightHandler.onChatHandler -= OnChatCallBack;
        FightHandler.onGameOverHandler -= OnGameOverCallBack;
        FightHandler.onGameLeaveHandler -= OnGameLeaveCallBack;
    }
}
