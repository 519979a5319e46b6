/*
 * Runs one gomoku match on the client. WQZFightStart forwards its Start, Update and OnDestroy
 * calls here. Mouse clicks become moves through PlayerManager, and moves, skipped turns and game
 * over are sent to the server through NetMsgCenter. The isFight flag gates turns: it is true while
 * this player may place a piece, is cleared after a move or skip is sent, and is set again when
 * the opponent's piece or skip arrives. The player's color is read from WQZData in StartFight, so
 * WQZData must hold the black ID and user ID before that call.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol.Dto;
using Protocol.Dto.AccountDto;
public class WQZControl
{
    private static WQZControl instance;
    private UserListDataDto userListDataDto;
    /// <summary>
    /// 获取黑棋的id 
    /// </summary>
    private int blackID;
    /// <summary>
    /// 当前的账户Id
    /// </summary>
    private int currentUserID;
    /// <summary>
    /// 当前应该下哪颗棋的类型
    /// </summary>
    private ChessPiecesType currentType;
    /// <summary>
    /// 获取当前状态
    /// </summary>
    public static bool isType;

    private Camera camer;
    private Vector3 cameraPos;

    /// <summary>
    /// Turn gate: Update only reads clicks while this is true, and the send methods clear it to
    /// hand the turn over.
    /// </summary>
    private bool isFight;
    /// <summary>
    /// 下棋顺序变化的委托
    /// </summary>
    public static OnPlayTownDownHandler playTownDown;
    /// <summary>
    /// 下棋状态变化后触发该事件
    /// </summary>
    public static OnFightValueChangerHandler onFightValueChange;

    /// <summary>
    /// 标物体
    /// </summary>
    GameObject biaoObj;
    /// <summary>
    /// 红点物体
    /// </summary>
    GameObject redDianObj;
    /// <summary>
    /// 获取五子的物体
    /// </summary>
    public List<GameObject> dianLists;

    /// <summary>
    /// The instance is created lazily on first access and then lives across scenes, so its fields
    /// and event subscriptions carry over from one match to the next.
    /// </summary>
    public static WQZControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WQZControl();
            }
            return instance;
        }
    }

    /// <summary>
    /// 开始战斗时候得调用的方式
    /// </summary>
    /// <param name="pos"></param>
    public void Start(Transform pos, GameObject biao, GameObject dian, List<GameObject> dianLists)
    {
        // The board and piece managers are reset and parented before the server is asked for the
        // turn order, so the reply finds a ready board.
        Singleton<CheckerboardManager>.Instance.Init();
        Singleton<ChessPiecesManager>.Instance.SetChessParent(pos);
        //告诉服务器我开始战斗了，要求获取信息
        SendSetFightUserID();
        Singleton<UIManagerTools>.Instance.OpenWZQFightPanel();
        //获取相机
        camer = MonoSingleton<GameStartManager>.Instance.GetMainCamera();
        //监听服务器推送的事件
        FightHandler.sendChessPosHandler += ProgressChessMsg;
        biaoObj = biao;
        redDianObj = dian;
        this.dianLists = dianLists;
    }

    public void Update()
    {
        //当游戏开始时，获取鼠标的点击信息
        if (isFight)
        {
            if (Input.GetMouseButtonDown(0))
            {
                //射线检测
                RaycastHit hit = new RaycastHit();
                // The raycast's return value is ignored. A miss leaves hit.point at zero, and the
                // check below drops it.
                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
                //这个是一个3维的射线检测
                Debug.Log("AAA:" + hit.point);
                Vector3 pos = hit.point;
                // Because z is zeroed before the comparison, a real hit at x 0, y 0 with any depth
                // is also treated as a miss and ignored.
                pos.z = 0;
                if (pos == new Vector3(0, 0, 0))
                {
                    return;
                }
                // Legality checks and sending are left to PlayerManager; this method only supplies
                // the clicked point and this player's color.
                Singleton<PlayerManager>.Instance.PlayChess(pos, currentType);

            }
        }
    }
    /// <summary>
    /// 游戏结束时,
    /// </summary>
    public void Close()
    {
        FightHandler.sendChessPosHandler -= ProgressChessMsg;
        //清除所有棋子
        Singleton<ChessPiecesManager>.Instance.ClearAllChessPieces();
        Singleton<CheckerboardManager>.Instance.Clear();
    }
    /// <summary>
    /// 设置那五个是否进行显示
    /// </summary>
    /// <param name="isSet"></param>
    public void SetDianBool(bool isSet)
    {
        // The markers are toggled only when exactly five objects were supplied; any other count
        // leaves them unchanged.
        if (dianLists != null && dianLists.Count == 5)
        {
            for (int i = 0; i < dianLists.Count; i++)
            {
                dianLists[i].SetActive(isSet);
            }
        }
    }
    /// <summary>
    /// 第一次开始游戏，要求告诉对方先手还是后发
    /// </summary>
    public void StartFight()
    {
        // Black always moves first. For example, blackID 7 and user ID 7 make this player Black
        // with the turn open and send 0 to the UI. Any other ID makes this player White, sends 1,
        // and waits for ProgressChessMsg.
        blackID = WQZData.Instance.GetBlackID();
        userListDataDto = WQZData.Instance.GetUserData();
        currentUserID = WQZData.Instance.GetUserID();
        if (blackID == currentUserID)
        {
            GameStartManager.DebugLog("您是先手玩家。");
            currentType = ChessPiecesType.Black;
            isFight = true;
            if (playTownDown != null)
            {
                playTownDown(0);//告诉界面，我是先手玩家
            }
        }
        else
        {
            if (playTownDown != null)
            {
                playTownDown(1);//告诉界面，我是后手玩家
            }
            currentType = ChessPiecesType.White;
            isFight = false;
        }
    }

    /// <summary>
    /// 当对方离开时
    /// </summary>
    internal void SetIsFight()
    {
        // Ends the turn for good when the opponent leaves and hides the last-move marker.
        isFight = false;
        redDianObj.SetActive(false);
    }

    /// <summary>
    /// 执行悔棋。
    /// </summary>
    public void ZhiXingHuiQi()
    {
        // Undo flips isFight and re-derives this player's color from WQZData, then has both the
        // board manager and the piece manager run ReturnChess. Only when the turn was open is the
        // last-move marker also moved to (-1000, -1000, -1000).
        if (isFight)
        {
            isFight = false;
            blackID = WQZData.Instance.GetBlackID();
            userListDataDto = WQZData.Instance.GetUserData();
            currentUserID = WQZData.Instance.GetUserID();
            if (blackID == currentUserID)
            {
                currentType = ChessPiecesType.Black;
                if (playTownDown != null)
                {
                    playTownDown(0);
                }
            }
            else
            {
                if (playTownDown != null)
                {
                    playTownDown(1);
                }
                currentType = ChessPiecesType.White;
            }
            Singleton<CheckerboardManager>.Instance.ReturnChess();
            Singleton<ChessPiecesManager>.Instance.ReturnChess();
            redDianObj.transform.position = new Vector3(-1000, -1000, -1000);
        }
        else
        {
            isFight = true;
            blackID = WQZData.Instance.GetBlackID();
            userListDataDto = WQZData.Instance.GetUserData();
            currentUserID = WQZData.Instance.GetUserID();
            if (blackID == currentUserID)
            {
                currentType = ChessPiecesType.Black;
                if (playTownDown != null)
                {
                    playTownDown(0);
                }
            }
            else
            {
                if (playTownDown != null)
                {
                    playTownDown(1);
                }
                currentType = ChessPiecesType.White;
            }
            Singleton<CheckerboardManager>.Instance.ReturnChess();
            Singleton<ChessPiecesManager>.Instance.ReturnChess();
        }
    }

    public bool GetIsFight()
    {
        return isFight;
    }

    /// <summary>
    /// 发送协议给服务器，告诉服务器我要开始游戏了，让服务器分配顺序。
    /// </summary>
    public void SendSetFightUserID()
    {
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(
                            MainPack.Fight, Fight.GetFightChessUserId, null);
    }
    #region 发送信息到服务器
    /// <summary>
    /// 发送棋子位置信息
    /// </summary>
    /// <param name="pos"></param>
    public void SendChessMsg(Vector3 pos)
    {
        // The color is sent with the position so that the receiver can tell whose piece it is.
        // ProgressChessMsg depends on this to skip its own echoed moves.
        CheckDto.CheckDto dto = new CheckDto.CheckDto((int)currentType, pos.x, pos.y, pos.z);
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(
            MainPack.Fight, Fight.ProgressChessInfo, dto);
        // The turn is closed only after the message is queued, and listeners are then told so the
        // UI can show that it is waiting.
        isFight = false;
        onFightValueChange(isFight);
    }
    /// <summary>
    ///发送空棋子信息（就是当倒计时为0时下空子。）
    /// </summary>
    public void SendNullChessMsg()
    {
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(
            MainPack.Fight, Fight.NullChessInfo, null);
        isFight = false;
        onFightValueChange(isFight);
    }
    #endregion
    /// <summary>
    /// 接收到对方发送的空棋子
    /// </summary>

    public void ProgressNullChessMsg()
    {
        GameStartManager.DebugLog("时间到,对手放弃了这一步,请开始您的回合。");
        // A skip by the opponent hands the turn back exactly as a placed piece would, but no piece
        // is drawn.
        isFight = true;
        onFightValueChange(isFight);
    }
    /// <summary>
    /// 接收到服务器推送的棋子顺序
    /// </summary>
    /// <param name="value"></param>
    public void ProgressChessMsg(object value)
    {
        CheckDto.CheckDto dto = value as CheckDto.CheckDto;
        if (dto != null)
        {
            // A move whose color matches this player's own is treated as an echo and ignored. Only
            // opponent pieces are drawn and give the turn back.
            if (dto.typeCheck != (int)currentType)
            {
                Singleton<ChessPiecesManager>.Instance.CreateChessPieces(new Vector3(dto.x, dto.y, dto.z), (ChessPiecesType)dto.typeCheck, false);
                // The red marker sits 0.07 above the piece's y so it shows on top of the latest
                // opponent move.
                redDianObj.transform.position = new Vector3(dto.x, dto.y + 0.07f, dto.z);
                isFight = true;
                onFightValueChange(isFight);
            }
        }

    }

    /// <summary>
    /// 游戏结束时,发送棋子的颜色
    /// </summary>
    public void SendGameOverMsg(ChessPiecesType chessPiecesType)
    {
        // The winning color is sent as an int, and isFight is cleared so no further clicks are
        // read.
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(
           MainPack.Fight, Fight.GameOver, (int)chessPiecesType);
        isFight = false;
    }
    #region 设置标和五颗子的位置
    /// <summary>
    /// 设置标志位置
    /// </summary>
    /// <param name="pos"></param>
    public void SetBiaoPos(Vector3 pos)
    {
        biaoObj.transform.localPosition = pos;
    }
    /// <summary>
    /// 设置五颗子的位置
    /// </summary>
    /// <param name="poslist"></param>
    public void SetWindDian(List<Vector3> poslist)
    {
        // All five positions must be given; any other count leaves the markers where they are.
        // Each marker is raised 0.07 in y, matching the red last-move marker.
        if (poslist.Count == 5)
        {
            for (int i = 0; i < poslist.Count; i++)
            {
                dianLists[i].transform.position = new Vector3(poslist[i].x, poslist[i].y + 0.07f, poslist[i].z);
            }
        }
    }
    /// <summary>
    /// 将五子清空
    /// </summary>
    public void ClearDianList()
    {
        for (int i = 0; i < dianLists.Count; i++)
        {
            // Hiding is done by moving each marker to (-100, -100, -100) rather than deactivating
            // it, so the active state set by SetDianBool stays as it is.
            dianLists[i].transform.position = new Vector3(-100, -100, -100);
        }
    }
    #endregion

}
