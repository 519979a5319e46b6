/*
 * Lazily created holder for the signed-in account's data. SendGetUserData asks the server for that
 * data, Init stores what is supplied, and Close drops it, after which GetUserData returns null.
 */
using UnityEngine;
using Protocol.Dto;

public class WQZUserCenter
{
    private static WQZUserCenter instance;
    private AccountDto.UserDataDto userDataDto;
    public static WQZUserCenter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WQZUserCenter();
            }
            return instance;
        }
    }
    public void Init(AccountDto.UserDataDto userDataDto)
    {
        this.userDataDto = userDataDto;
    }
    /// <summary>
    /// 获取当前的数据
    /// </summary>
    /// <returns></returns>
    public AccountDto.UserDataDto GetUserData()
    {
        return userDataDto;
    }

    public void SendGetUserData()
    {
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(
            MainPack.Rank, Rank.GetUserData, null);
    }

    public void Close()
    {
        userDataDto = null;
    }
}
