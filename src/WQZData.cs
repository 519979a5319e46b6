using UnityEngine;
using Protocol.Dto;
using Protocol.Dto.AccountDto;

/// <summary>
/// Match state shared with the controller: this client's id, the first (black) player's id and the
/// player list. Nothing here resets them between matches.
/// </summary>
public class WQZData
{
    private static WQZData instance;
    /// <summary>
    /// 玩家的数据
    /// </summary>
    private UserListDataDto userListDataDto;
    /// <summary>
    /// 获取黑棋的id 
    /// </summary>
    private int blackID;
    /// <summary>
    /// 当前玩家的用户id
    /// </summary>
    private int userID;

    public static WQZData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WQZData();
            }
            return instance;
        }
    }
    public void Init()
    {
    }
    /// <summary>
    /// 获取当前Id
    /// </summary>
    /// <returns>我的Id</returns>
    public int GetUserID()
    {
        return userID;
    }
    /// <summary>
    /// 设置当前Id
    /// </summary>
    /// <param name="id">我的Id</param>
    public void SetUserID(int id)
    {
        userID = id;
    }
    /// <summary>
    /// 获取黑棋的id
    /// </summary>
    /// <returns></returns>
    public int GetBlackID()
    {
        return blackID;
    }
    /// <summary>
    /// 设置当前棋盘的先手玩家id
    /// </summary>
    /// <param name="id">黑棋的id</param>
    public void SetBlackID(int id)
    {
        blackID = id;
    }
    /// <summary>
    /// 获取当前用户等级端的数据
    /// </summary>
    /// <param name="dataDto"></param>
    public void SetUserData(UserListDataDto dataDto)
    {
        userListDataDto = dataDto;
    }
    /// <summary>
    /// 获取用户数据
    /// </summary>
    /// <returns></returns>
    public UserListDataDto GetUserData()
    {
        return userListDataDto;
    }
    /// <summary>
    /// 谁是先手玩家
    /// </summary>
    /// <returns></returns>
    public int GetHwoIsBlack()
    {
        // Returns the same value as GetBlackID.
        return blackID;
    }
    /// <summary>
    /// 我是先手玩家吗
    /// </summary>
    /// <returns></returns>
    public bool GetBoolIsBlack()
    {
        // Both ids default to 0, so before either is set this returns true.
        if (userID == blackID)
        {
            return true;
        }
        return false;
    }
}
