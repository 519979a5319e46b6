/*
 * Manages the local account file and the server's full user data. Init creates the account file
 * through a coroutine when the file is missing. Writes and reads go through JsonDataManager at the
 * same path. UserOffline sends the stored user id once SetUserDataDto has filled userAllData.
 */
using System.IO;
using UnityEngine;
using Protocol.Dto;
using Protocol.Dto.AccountDto;

public class UserDataManager : Singleton<UserDataManager>
{
    private string perPath = Application.persistentDataPath + "/UserData.json";
    
    public UserDataDto userAllData;//保存用户的全部信息

    //第一次初始化
    public void Init(MonoBehaviour mono) {
        // The coroutine starts only when the file is missing; an existing file is left unchanged.
        if (new FileInfo(perPath).Exists==false) {
            
            mono.StartCoroutine(JsonDataManager.ConfigJsonData(JsonPath.userJsonStrName, JsonPath.userJsonPerName,
                OnFinish));
        }
    }

    

    private void OnFinish() {
        Debug.Log("用户Json数据表首次创建完成,路径:"+perPath);
    }
    
    
    //写入用户数据
    public void WriteUserData(UserData userData) {
        JsonDataManager.WriteData(userData,perPath);
    }

    //读取用户数据
    public UserData ReadUserData() {
        // Returns null without reading when the file is absent.
        if (File.Exists(perPath)) {
            return JsonDataManager.ReadData<UserData>(perPath);
        }
        return null;
    }

    //离开游戏
    public void UserOffline() {
        // Until SetUserDataDto runs, userAllData is null, so only an error is logged and no
        // offline message is sent.
        if (userAllData!=null) {
            UserOfflineDataDto userOfflineDataDto = new UserOfflineDataDto();
            userOfflineDataDto.id = userAllData.id;
            Debug.Log("离线的UserID:"+userAllData.id);
            MonoSingleton<NetMsgCenter>.Instance.SendMsg(NetMsgType.GAME_ROOM,
                GameRoomProtocol.GameRoomReq.USER_OFFLINE, userOfflineDataDto);
        }
        else {
            Debug.LogError("用户数据为空");
        }
    }

    public void SetUserDataDto(UserDataDto data) {
        userAllData = data;
        Debug.Log("设置用户信息成功");
        Debug.Log("UserID:"+userAllData.id);
    }
}
