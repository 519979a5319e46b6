using System;
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public class JsonDataManager
{
    /// <summary>
    /// First run: copies StreamingAssets/str to persistentDataPath/per before the first yield, so
    /// the file exists as soon as the coroutine is started; the callback runs a frame later.
    /// </summary>
    public static IEnumerator ConfigJsonData(string str, string per, Action callback)
    {
        string strPath = Application.streamingAssetsPath + "/" + str;
        string perPath = Application.persistentDataPath + "/" + per;
        File.Copy(strPath, perPath, true);
        yield return null;
        if (callback != null)
            callback();
    }

    /// <summary>
    /// Reads the data; a missing file gives null.
    /// </summary>
    public static T ReadData<T>(string path)
    {
        if (!File.Exists(path))
        {
            return default(T);
        }
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
    }

    /// <summary>
    /// 写入数据
    /// </summary>
    public static void WriteData(object data, string path)
    {
        File.WriteAllText(path, JsonConvert.SerializeObject(data, Formatting.Indented));
    }
}
