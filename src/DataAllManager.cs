/*
 * Initializes the user data, ranking and game message managers in that order, giving all three the
 * same MonoBehaviour host.
 */
using UnityEngine;

public class DataAllManager : Singleton<DataAllManager> {
    public void Init(MonoBehaviour mono) {
        //初始化用户数据
        Singleton<UserDataManager>.Instance.Init(mono);
        RankManager.Instance.Init(mono);
        AllGameMsgManager.Instance.Init(mono);
    }
}
