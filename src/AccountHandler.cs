/*
 * Routes account messages by subcode. Some cases hand the payload, or a found/not-found flag, to
 * static callbacks that other code assigns. Others act directly: they quit the game, write a log,
 * pass heartbeats to HeartBeatManager or check the server IP. Because the callbacks are static,
 * every instance shares them, and a null callback drops its message. Subcodes without a case are
 * ignored.
 */
using System;

public class AccountHandler : BaseHandler
{
    /// <summary>
    /// Assigning any of these static callbacks replaces the previous subscriber, and each one is
    /// null-checked before it is called.
    /// </summary>
    public static CreateUserHandler createUserCallBack;
    public static VerifyAccountHandler verifyAccountCallBack;
    public static AccountIsOnline accountIsOnlineCallBack;
    public static OnUpdateNameHandler onUpdateNameCallBack;
    public static Action<object> onVersionCallBack;

    public override void OnReceive(int subcode, object value)
    {
        switch (subcode)
        {
            case AccountSubCode.SET_USER_COUNT_MSG_SC_ID:
                {
                    // Passes the raw payload through unchanged, so its type is left for the
                    // subscriber to interpret.
                    if (createUserCallBack != null)
                        createUserCallBack(value);
                    return;
                }
            case AccountSubCode.GET_USERNAME_SUCCESS:
                {
                    // Only a boolean reaches the subscriber; the payload itself is not passed on
                    // in either username case.
                    if (verifyAccountCallBack != null)
                        verifyAccountCallBack(true);
                    return;
                }
            case AccountSubCode.GET_USERNAME_FAIL:
                {
                    //用户名称 不存在--则创建账户
                    if (verifyAccountCallBack != null)
                        verifyAccountCallBack(false);
                    return;
                }
            case AccountSubCode.GET_ISONLINE:
                {
                    if (accountIsOnlineCallBack != null)
                        accountIsOnlineCallBack();
                    return;
                }
            case AccountSubCode.SERVER_SET_CHARGE_FAIL_MSG:
                {
                    MonoSingleton<GameStartManager>.Instance.QuitGame();
                    break;
                }
            case AccountSubCode.ACHARGE_FAIL:
                {
                    // Only logs; unlike the case above, it neither quits the game nor disconnects.
                    GameStartManager.DebugLog("游戏账号存在异常操作,禁止登录。");
                    break;
                }
            case AccountSubCode.ACCOUNT_SEND_UPDATENAME:
                {
                    ServerSendUpdateUserName_msg();
                    break;
                }
            case AccountSubCode.SERVER_HEARTBEAT_MSG:
                {
                   ServerHeartBeat_msg();
                    break;
                }
            case AccountSubCode.SERVER_KEEP_IP://服务器ip验证
                {
                    ServerVerifyServerIP(value);
                    break;
                }
            case AccountSubCode.SEED_VERSION_ALL:
                {
                    ServerSeedVersionAllMsg(value);
                    break;
                }
        }
    }
    // 发送的数据
    private void ServerSeedVersionAllMsg(object value)
    {
        if (onVersionCallBack != null)
            onVersionCallBack(value);
    }

    // 验证ip
    private void ServerVerifyServerIP(object value)
    {
        AllMsgData allMsg = AllGameMsgManager.Instance.Read();
        // A non-string payload throws InvalidCastException here, and a null payload counts as a
        // mismatch unless ServerIP is also null.
        string ip = (string)value;
        if (ip != allMsg.ServerIP)
        {
            // The new IP is stored on the object that Read returned before LostGame runs.
            allMsg.ServerIP = ip;
            GameStartManager.DebugLog("服务器IP异常");
            MonoSingleton<GameStartManager>.Instance.LostGame();
        }
    }
    //心跳包信息
    private void ServerHeartBeat_msg()
    {
        HeartBeatManager.Instance.OnGetHerat();
    }
    //发送更新姓名消息
    private void ServerSendUpdateUserName_msg()
    {
        if (onUpdateNameCallBack != null)
            onUpdateNameCallBack();
    }
}
