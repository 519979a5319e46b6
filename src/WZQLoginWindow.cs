/*
 * Login window logic. On awake it wires the buttons, subscribes to three AccountHandler callbacks
 * (removed again in OnClose), fills the inputs from saved credentials, and restores the agreement
 * toggle. The Start and Fast Start buttons either request a new account, when the saved name and
 * password are both empty, or send a verify request. The server's reply comes back through the
 * callbacks, which save the credentials and call JoinGame to move on to the home scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Protocol.Dto;
public class WZQLoginWindow : Window
{
    WZQLoginPanel loginPanel;
    /// <summary>
    /// Both login buttons do nothing unless this file exists.
    /// </summary>
    private string perPath = Application.persistentDataPath + "/UserData.json";

    /// <summary>
    /// Holds the credentials that were sent, so OnSuccessLoginCallBack can save them once the
    /// server accepts the login.
    /// </summary>
    UserData tempData;

    /// <summary>
    /// When true, both login buttons stop and show a prompt to accept the agreement.
    /// </summary>
    bool isNeedXieYi;

    #region Init
    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        loginPanel = MyGameObj.GetComponent<WZQLoginPanel>();
        AddButtonClickListener(loginPanel.btnStart, OnStartClick);
        AddButtonClickListener(loginPanel.btnFastStart, OnFastStartClick);
        //记录是否需要同意协议
        isNeedXieYi = false;
        AccountHandler.createUserCallBack += OnCreateUserCallBack;
        AccountHandler.verifyAccountCallBack += OnSuccessLoginCallBack;
        AccountHandler.accountIsOnlineCallBack += OnAccountOnlineCallBack;

        AddButtonClickListener(loginPanel.btnTongYI, OnTongYiXieYiClick);//点击按钮后等效于点击了UI前面的沟
        AddButtonClickListener(loginPanel.btnYingSi, OnZhengCeClick);
        AddButtonClickListener(loginPanel.btnHeTong, OnZhengCeClick);



        tempData = new UserData("", "");

        // The listener is added before the saved state is applied below. Using
        // SetIsOnWithoutNotify there keeps the restore from playing a click sound or saving the
        // agreement again.
        loginPanel.toggle.onValueChanged.AddListener(OnToggleClick);
        //读取文件
        if (File.Exists(perPath))
        {
            Debug.Log(perPath);
            UserData dataLogin = Singleton<UserDataManager>.Instance.ReadUserData();
            if (dataLogin != null)
            {
                loginPanel.nameInput.text = dataLogin.UserName;
                loginPanel.passwordInput.text = dataLogin.Password;
            }
        }
        AllMsgData tempMsgData = AllGameMsgManager.Instance.Read();
        if (tempMsgData != null)
        {
            loginPanel.toggle.SetIsOnWithoutNotify(tempMsgData.XieYi);
            // Only a player who has logged in before (FirstLogin not 0) and has not accepted the
            // agreement is blocked. A first-time player is not blocked.
            if (!tempMsgData.XieYi && tempMsgData.FirstLogin != 0)
            {
                isNeedXieYi = true;
            }
        }
    }

    private void OnToggleClick(bool arg0)
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // Any change of the toggle, unchecking included, ends with the box checked and the
        // agreement saved.
        SetXieYiTrue();
    }

    private void OnZhengCeClick()//点击隐私协议，跳转到网页打开
    {
        Application.OpenURL("http://privacy.example/");//打开指定网页，连接就是指定网页的uRL，这行代码是unity自带的方法：Application.OpenURL
    }
    private void OnTongYiXieYiClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        SetXieYiTrue();
    }

    /// <summary>
    /// 设置协议为true。
    /// </summary>
    void SetXieYiTrue()
    {
        loginPanel.toggle.SetIsOnWithoutNotify(true);
        AllMsgData tempMsgData = AllGameMsgManager.Instance.Read();
        if (tempMsgData != null)
        {
            tempMsgData.XieYi = true;
            // The block is lifted only when the stored message data could be read; if Read returns
            // null, isNeedXieYi stays as it was.
            isNeedXieYi = false;
            AllGameMsgManager.Instance.Write(tempMsgData);
        }

    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    private void OnStartClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        if (isNeedXieYi)
        {
            GameStartManager.DebugLog("请同意协议后再进入游戏");
            return;
        }
        //读取文件
        if (File.Exists(perPath))
        {
            UserData dataLogin = Singleton<UserDataManager>.Instance.ReadUserData();
            if (dataLogin != null)
            {
                // Empty saved credentials mean no account exists yet, so a new one is requested.
                // The new account arrives in OnCreateUserCallBack, and the typed text is ignored.
                if (dataLogin.UserName == "" && dataLogin.Password == "")
                {
                    MonoSingleton<NetMsgCenter>.Instance.SendMsg(
                MainPack.Login, Login.CreateUser, null);
                    return;
                }
                // This path logs in with whatever is typed in the inputs, not the saved values.
                tempData.UserName = loginPanel.nameInput.text;
                tempData.Password = loginPanel.passwordInput.text;
                var accountDto=new AccountDto.UserLoginDataDto(loginPanel.nameInput.text, loginPanel.passwordInput.text);
                MonoSingleton<NetMsgCenter>.Instance.SendMsg(
                        MainPack.Login, Login.VerifyAccount, accountDto);

            }
        }
    }
    /// <summary>
    /// 快速开始游戏
    /// </summary>
    private void OnFastStartClick()
    {
        FastStartGame();
    }
    private void FastStartGame()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        if (isNeedXieYi)
        {
            GameStartManager.DebugLog("请同意协议后再进入游戏");
            return;
        }
        //读取文件进行快速开始游戏
        if (File.Exists(perPath))
        {
            UserData dataLogin = Singleton<UserDataManager>.Instance.ReadUserData();
            if (dataLogin != null)
            {
                if (dataLogin.UserName == "" && dataLogin.Password == "")
                {
                    MonoSingleton<NetMsgCenter>.Instance.SendMsg(
                MainPack.Login, Login.CreateUser, null);
                    return;
                }
                // Fast start uses the saved credentials, copying them into the inputs so the
                // screen matches what is sent.
                loginPanel.nameInput.text=dataLogin.UserName;
                loginPanel.passwordInput.text=dataLogin.Password;

                tempData.UserName = loginPanel.nameInput.text;
                tempData.Password = loginPanel.passwordInput.text;
                var accountDto=new AccountDto.UserLoginDataDto(dataLogin.UserName,dataLogin.Password);
                MonoSingleton<NetMsgCenter>.Instance.SendMsg(
                        MainPack.Login, Login.VerifyAccount, accountDto);
                return;
            }
            Debug.LogError("有用户信息但是读取不到数据...");
        }

    }
    /// <summary>
    /// 账户已经在线后回调
    /// </summary>
    private void OnAccountOnlineCallBack()
    {
        Debug.Log("用户已经在线了");
        GameStartManager.DebugLog("用户已经在线,请先退出其他的在线用户,或者退出游戏再试一次。");
        // The account name in the input field is sent so the server can sign out the other
        // session, and the player must then press start again.
        SendUserIsOnLineQuit(loginPanel.nameInput.text);
    }
    /// <summary>
    /// 创建用户后回调
    /// </summary>
    private void OnCreateUserCallBack(object value)
    {
        Debug.Log("有创建的回调");
        if (value == null)
        {
            Debug.LogError("创建用户失败...");
            return;
        }
        AccountDto.UserLoginDataDto dto = value as AccountDto.UserLoginDataDto;
        // The reply must be a UserLoginDataDto. The new account is saved to disk before JoinGame
        // so later launches can log in with it.
        if (value is AccountDto.UserLoginDataDto)
        {
            UserData dataLogin = new UserData(dto.account, dto.password);
            Singleton<UserDataManager>.Instance.WriteUserData(dataLogin);
            loginPanel.nameInput.text = dataLogin.UserName;
            loginPanel.passwordInput.text = dataLogin.Password;
            JoinGame();
            return;
        }
        Debug.LogError("快速注册失败");
        GameStartManager.DebugLog("快速注册失败...");
    }
    /// <summary>
    /// 验证账户成功后回调
    /// </summary>
    private void OnSuccessLoginCallBack(bool isSuccess)
    {
        if (isSuccess)
        {
            // The credentials saved here are the ones stored in tempData when the request was
            // sent, so later edits to the inputs do not change what is stored.
            UserData dataLogin = new UserData(tempData.UserName, tempData.Password);
            Singleton<UserDataManager>.Instance.WriteUserData(dataLogin);
            JoinGame();
            return;
        }
        Debug.LogError("登录失败...");
        GameStartManager.DebugLog("登录失败...");
    }

    public override void OnClose()
    {
        base.OnClose();
        AccountHandler.createUserCallBack -= OnCreateUserCallBack;
        AccountHandler.verifyAccountCallBack -= OnSuccessLoginCallBack;
        AccountHandler.accountIsOnlineCallBack -= OnAccountOnlineCallBack;
        loginPanel.toggle.onValueChanged.RemoveListener(OnToggleClick);
    }

    #endregion
    public void JoinGame()
    {
        Debug.Log("正常登陆了");
        AllMsgData allMsgData = AllGameMsgManager.Instance.Read();
        // Setting FirstLogin to 1 turns on the agreement check in OnAwake for every later launch.
        allMsgData.FirstLogin = 1;
        AllGameMsgManager.Instance.Write(allMsgData);
        Singleton<GameSceneManager>.Instance.LoadScene("WZQHomeScene");
        // User data is requested after the scene load starts, and the login panel is closed last.
        WQZUserCenter.Instance.SendGetUserData();
        Singleton<UIManagerTools>.Instance.CloseWZQLoginPanel();
    }

    public void SendUserIsOnLineQuit(string account)
    {
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(
                MainPack.Login, Login.UserIsOnLineQuit, account);
    }
}
