using UnityEngine;

public class PathEditor
{
    /// <summary>
    /// 资源包根目录. Read each time, since the host sets the path at start.
    /// </summary>
    public static string abStremingPath
    {
        get { return Application.streamingAssetsPath; }
    }
}
