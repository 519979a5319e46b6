using System.IO;
using UnityEngine;

public class HotFixManager : Singleton<HotFixManager>
{
    /// <summary>
    /// A hot-fixed copy under persistentDataPath wins; "" means use the shipped bundle.
    /// </summary>
    public string GetPathByAssetIsHotfix(string path)
    {
        string perPath = Application.persistentDataPath + "/" + path;
        if (File.Exists(perPath))
        {
            return perPath;
        }
        return "";
    }
}
