/*
 * While enabled, counts seconds without a heartbeat and escalates. Every third second it sends a
 * beat, or a leave request during a fight. From the tenth second it reinitializes the network and
 * requests a reconnect each second. At sixty seconds it ends the game. OnGetHerat resets the loss
 * counters when a heartbeat arrives.
 */
using UnityEngine;

//心跳包管理
public class HeartBeatManager {
    private static HeartBeatManager instance;

    public static HeartBeatManager Instance {
        get {
            if (instance == null) {
                instance = new HeartBeatManager();
            }
            return instance;
        }
    }
    
    /// <summary>
    /// countLost paces the three-second sends, lostOffCount counts seconds since the last
    /// heartbeat, and time1 accumulates frame time up to one second.
    /// </summary>
    private int countLost = 0;
    private int lostOffCount = 0;
    private float time1 = 0;

    private int chongLianCount = 0;
    private float time2 = 0;

    private bool isFight = false;
    
    //没有该心跳
    private bool isHeart = true;
    
    //收到了心跳。从新刷新
    public void OnGetHerat() {
        lostOffCount = 0;
        chongLianCount = 0;
        time2 = 0;
        isHeart = false;
        isFight = false;
        MonoSingleton<GameStartManager>.Instance.CloseChongLian();
    }

    public void SetActive(bool isSet) {
        isHeart = isSet;
    }

    public void SetActiveFight(bool isSet,bool isFight) {
        isHeart = isSet;
        this.isFight = isFight;
    }

    public void OnFixUpdate() {
        if (isHeart) {
            time1 += Time.deltaTime;
            if (time1>=1) {
                time1 = 0;
                countLost++;
                lostOffCount++;
                if (countLost>=3) {
                    countLost = 0;
                    if (isFight) {
                        MonoSingleton<NetMsgCenter>.Instance.SendMsg(NetMsgType.GAME_RUN, GameRunProtocol.GameRunReq.GAME_LEAVE,null);
                    }
                    else {
                        MonoSingleton<NetMsgCenter>.Instance.SendMsg(NetMsgType.GAME_ROOM, GameRoomProtocol.GameRoomReq.SEND_BEAT,null);
                    }
                }
                
                
                // Seconds 10 through 59 each add one reconnect attempt; for example, when
                // lostOffCount reaches 29, chongLianCount reaches 20 and the on-screen notice
                // starts.
                if (lostOffCount>=10 && lostOffCount<60) {
                    chongLianCount++;
                    SendChongLianLog();
                }

                if (lostOffCount>=60) {
                    MonoSingleton<GameStartManager>.Instance.LostGame();
                }
            }
        }
    }

    public void SendChongLianLog() {

        // The notice appears only from the twentieth attempt, but Init and the connect request are
        // sent on every call.
        if (chongLianCount>=20) {
            MonoSingleton<GameStartManager>.Instance.ShowChongLian("网络断开,尝试重连中(重连次数{"
                                                                    + chongLianCount.ToString()+")...请检查网络是否连接。");
        }
        MonoSingleton<NetMsgCenter>.Instance.Init();
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(NetMsgType.GAME_ROOM,GameRoomProtocol.GameRoomReq.CONECT_SERVER ,null);
    }
}
