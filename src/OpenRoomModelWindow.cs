/*
 * Window for private rooms with two paths. Create sends Match.CreateRoom, and
 * MatchHandler.onGetRoomKeyHandler later delivers the key. A positive key switches to the
 * created-room view and is kept so that leaving sends Match.ReleaseRoom. Join shows an input and
 * sends Match.JoinRoom with the typed key if it parses and is at least 100000. The window asks to
 * close on a confirmed match, on the close button, or when GameStartManager.onDestroyHandler
 * fires; OnClose removes all three event subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
public class OpenRoomModelWindow :Window
{
    private OpenRoomModelPanel panel;

    /// <summary>
    /// Set on the first create click and not reset here, so later clicks send no further
    /// CreateRoom.
    /// </summary>
    private bool isSend=false;
    private bool isHaveKey=false;
    private int roomKey = 0;


    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
         panel = MyGameObj.GetComponent<OpenRoomModelPanel>();

      AddButtonClickListener(panel.btnCreateRoom, OnCreateRoomClick);
        AddButtonClickListener(panel.btnJoinRoom, OnJoinRoomClick);
        AddButtonClickListener(panel.btnClose, OnCloseClick);
        AddButtonClickListener(panel.btnYesJoin, OnYesJoinClick);
        AddButtonClickListener(panel.btnRetun, OnJoinReturnClick);

        MatchHandler.onGetRoomKeyHandler += OnGetRoomKeyCallBack;
        MatchHandler.onMatchRightHandler += OnMatchRightCallBack;

        GameStartManager.onDestroyHandler += OnDestroy;

      roomKey = 0;
    }

    /// <summary>
    /// Same release-then-close sequence as OnCloseClick, raised by
    /// GameStartManager.onDestroyHandler, so a held room is released on that path too.
    /// </summary>
    private void OnDestroy()
    {
        if (isHaveKey && roomKey > 0)
        {
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Match, Match.ReleaseRoom, roomKey);
        }
        Singleton<UIManagerTools>.Instance.CloseOpenRoomRankPanel();
    }

    private void OnMatchRightCallBack()
    {
        Singleton<UIManagerTools>.Instance.CloseOpenRoomRankPanel();
    }

    private void OnGetRoomKeyCallBack(object value)
    {
        // The payload is unboxed as int, so a non-int value throws; a key of 0 or below counts as
        // failure and only logs.
        int key = (int)value;
        if (key>0)
        {
            panel.btnObj.SetActive(false);
            panel.openRoomObj.SetActive(true);
            panel.joinRoomObj.SetActive(false);
            isHaveKey = true;
            roomKey = key;
            panel.open_KeyTx.text = roomKey.ToString();
        }
        else
        {
            GameStartManager.DebugLog("获取房间钥匙失败...");
        }
    }


    private void OnJoinReturnClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        // Goes back to the entry buttons without clearing the typed key.
        panel.joinRoomObj.SetActive(false);
        panel.btnObj.SetActive(true);
    }
    private void OnYesJoinClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        int key;
        // Input that is not an integer or is below 100000 is ignored silently, for example 99999
        // or "abc"; 123456 is sent as is.
        if (int.TryParse(panel.inputKey.text, out key) && key>=100000)
        {
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Match, Match.JoinRoom, key);
        }
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        // Release goes out only after a positive key arrived, so closing before the server answers
        // sends none.
        if (isHaveKey && roomKey >0)
        {
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Match, Match.ReleaseRoom, roomKey);
        }
        Singleton<UIManagerTools>.Instance.CloseOpenRoomRankPanel();
    }

    private void OnJoinRoomClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        panel.btnObj.SetActive(false);
        panel.joinRoomObj.SetActive(true);
    }

    private void OnCreateRoomClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        if (!isSend)
        {
       MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Match, Match.CreateRoom, null);

            isSend = true;
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        MatchHandler.onGetRoomKeyHandler -= OnGetRoomKeyCallBack;
        MatchHandler.onMatchRightHandler -= OnMatchRightCallBack;

        GameStartManager.onDestroyHandler -= OnDestroy;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
