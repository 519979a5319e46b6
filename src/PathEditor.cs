using UnityEngine;

public class PathEditor
{
    /// <summary>
    /// The bundles' root folder. Read each time, since the host sets the path at start.
    /// </summary>
    public static string abStremingPath
    {
        get { return Application.streamingAssetsPath; }
    }
}
