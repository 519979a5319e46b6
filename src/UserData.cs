/*
 * A serializable account name and password pair, which UserDataManager stores as the local user
 * JSON file.
 */
using UnityEngine;

//用户数据类
//设置注册用户的账户信息
[System.Serializable]
public class UserData
{
    public UserData(string UserName,string Password) {
        this.UserName = UserName;
        this.Password = Password;
    }

    public UserData() {
        
    }
    
    public string UserName;//玩家名字
    
    public string Password;//玩家密码
}
