/*
 * Runs automatic login at startup. It subscribes to the account callbacks, reads the locally
 * stored account, and then either requests a new account or sends the stored credentials for
 * verification. A successful creation or verification loads the home scene and requests the user's
 * data.
 */
using System.IO;
using Protocol.Dto.AccountDto;
using UnityEngine;
using UnityEngine.SceneManagement;


public class LoginManager : Singleton<LoginManager>
{
    private string perPath = Application.persistentDataPath + "/UserData.json";

    private UserData tempData;
    /// <summary>
    /// The handlers are added with += on every call, so running Start twice would make each
    /// callback run twice.
    /// </summary>
    public void Start() {
        
        //监听创建了游戏账户的回调
        Debug.Log(SystemInfo.deviceUniqueIdentifier);
        AccountHandler.createUserCallBack += OnCreateUserCallBack;

        //监听验证游戏账户的回调
        AccountHandler.verifyAccountCallBack += OnSuccessLoginCallBack;
        //监听账户在线的回调
        AccountHandler.accountIsOnlineCallBack += OnAccountOnlineCallBack;
        
        if (File.Exists(perPath)) {
            UserData userData = Singleton<UserDataManager>.Instance.ReadUserData();
            if (userData!=null) {
                // Only a record with both the name and the password empty counts as a new user. If
                // ReadUserData returns null, nothing is sent.
                if (userData.UserName=="" && userData.Password=="") {
                    CreateNewUser();//创建新用户
                }
                else {
                    VerifyUserSafe(userData);//如果是老用户刚直接验证!
                }
            }
            
        }
        else {
            GameStartManager.DebugLog("请退出游戏重试,加载错误");
        }
    }

    public void CreateNewUser() {
        //发送消息
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(NetMsgType.GAME_ROOM,GameRoomProtocol.GameRoomReq.CREATE_USER,null);
    }


    public void VerifyUserSafe(UserData userData) {
        UserLoginDataDto userLoginDataDto = new UserLoginDataDto(userData.UserName,userData.Password);
        //进行登陆
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(NetMsgType.GAME_ROOM, GameRoomProtocol.GameRoomReq.VERIFY_ACCOUNT, userLoginDataDto);
    }

    //直接进入大厅界面
    public void JoinGameHome() {
        GameStartManager.DebugLog("登录成功");
        Singleton<GameSceneManager>.Instance.LoadScene("WZQHomeScene");
        WQZUserCenter.Instance.SendGetUserData();
    }

    //当设备在线
    private void OnAccountOnlineCallBack() {
        GameStartManager.DebugLog("设备在线,请先退出其他在线设备");
    }


    //登录成功
    private void OnSuccessLoginCallBack(bool isSuccess) {
        if (isSuccess) {
            JoinGameHome();
        }
        else {
            GameStartManager.DebugLog("登录失败");
        }
    }

    //快速注册的回调
    private void OnCreateUserCallBack(object value) {
        Debug.Log("有创建的回调");
        // A null value stops here. Any other value is cast directly, so a value of a different
        // type would throw InvalidCastException.
        if (value==null) {
            Debug.LogError("创建用户失败...");
            return;
        }
        UserLoginDataDto userLoginDataDto = (UserLoginDataDto) value;
        if (userLoginDataDto != null)
        {
            // The returned account is saved before entering the home scene, so the next Start
            // finds a non-empty record and verifies it instead of creating a new one.
            UserData userData = new UserData(userLoginDataDto.account, userLoginDataDto.password);
            Singleton<UserDataManager>.Instance.WriteUserData(userData);
            JoinGameHome();
        }
        else
        {
            Debug.LogError("快速注册失败");
            GameStartManager.DebugLog("快速注册失败...");
        }
    }
}
