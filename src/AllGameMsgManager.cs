/*
 * Keeps one lazily created manager for a JSON settings record in Unity's persistent data folder.
 * Init needs a MonoBehaviour to host a coroutine. If the file is absent, that coroutine runs
 * JsonDataManager.ConfigJsonData to create it from a source of the same name, and OnFinishCallBack
 * only logs the path. Read and Write pass the AllMsgData type and the same path to
 * JsonDataManager.
 */
using System.IO;
using UnityEngine;

public class AllGameMsgManager
{
    private static AllGameMsgManager instance;

    public static AllGameMsgManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AllGameMsgManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Evaluated once, when the class is first used; Init, Read and Write all share this path.
    /// </summary>
    private static string perPath = Application.persistentDataPath + "/AllMsgData.json";

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="mono"></param>
    public void Init(MonoBehaviour mono)
    {
        // Creation is skipped when the file already exists, so Init never replaces saved values.
        if (!File.Exists(perPath))
        {
            mono.StartCoroutine(JsonDataManager.ConfigJsonData("AllMsgData.json", "AllMsgData.json",OnFinishCallBack));
        }
    }

    private void OnFinishCallBack()
    {
        Debug.Log("用户所有信息列表首次创建完成,路径:" + perPath);
    }


    /// <summary>
    /// 读取信息
    /// </summary>
    public AllMsgData Read()
    {
        return JsonDataManager.ReadData<AllMsgData>(perPath);
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    public void Write(AllMsgData data)
    {
        JsonDataManager.WriteData(data, perPath);
    }

}



public class AllMsgData
{
    public string VersionKey { get; set; }
    public string DataMsg { get; set; }
    public int FirstLogin { get; set; }
    public int BgValue { get; set; }
    public int FbxValue { get; set; }
    public int BtnValue { get; set; }
    public bool XieYi { get; set; }
    public string ServerIP { get; set; }
    public int ServerPort { get; set; }

}
