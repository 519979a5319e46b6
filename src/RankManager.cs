/*
 * Defines the ranking records and a lazily created manager that stores them as JSON in Unity's
 * persistent data folder. If the file is absent, Init creates it from a source of the same name
 * through a coroutine on the given MonoBehaviour. Read and Write pass through to JsonDataManager.
 * OnOpen reads the local ranking and, only when both it and AllGameMsgManager's record load, sends
 * Rank.RankList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



[Serializable] 
public class RankData
{
    public int id { get; set; } 
    public int scord { get; set; }
    public  string name { get; set; }
}
[Serializable] 
public class RankDataDic
{
    public List<RankData> rankingUserDatas { get; set; }
}


public class RankManager 
{
    private static RankManager instance = null;
    public static RankManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RankManager();
            }
            return instance;
        }
    }
    private static string rankPerPath = Application.persistentDataPath + "/RankingListData.json";


    /// <summary>
    /// Set by OnOpen; the request goes out only when it is non-null.
    /// </summary>
    private RankDataDic data = null;

    /// <summary>
    /// 初始化存储方法
    /// </summary>
    /// <param name="mono"></param>
    public void Init(MonoBehaviour mono)
    {
        if (!System.IO.File.Exists(rankPerPath))
        {
            mono.StartCoroutine(JsonDataManager.ConfigJsonData("RankingListData.json", "RankingListData.json", OnFinishCallBack));
        }
    }

    private void OnFinishCallBack()
    {
        Debug.Log("用户排行榜表首次创建完成,路径:" + rankPerPath);
    }


    /// <summary>
    /// 读取积分数据
    /// </summary>
    public RankDataDic Read()
    {
        return JsonDataManager.ReadData<RankDataDic>(rankPerPath);
    }

    /// <summary>
    /// 存储积分数据
    /// </summary>
    public void Write(RankDataDic data)
    {
        JsonDataManager.WriteData(data, rankPerPath);
    }

    /// <summary>
    /// 排行榜界面打开
    /// </summary>
    public void OnOpen()
    {
        data = Read();
        if (data!=null)
        {
            AllMsgData allMGData = AllGameMsgManager.Instance.Read();
            if (allMGData!=null)
            {
                // The payload is the DataMsg of the settings record; the ranking read above is not
                // sent.
                MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.Rank, Rank.RankList, allMGData.DataMsg);
            }
        }
    }

}
