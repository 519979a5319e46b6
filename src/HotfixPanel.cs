using UnityEngine;

/// <summary>
/// Used only while GameStartManager.isHotFix is true; there is no update to fetch, so it goes on
/// to the home panel at once.
/// </summary>
public class HotfixPanel : MonoSingleton<HotfixPanel>
{
    public void Init()
    {
        MonoSingleton<GameStartManager>.Instance.StarGoGameHomePanel();
    }

    public void OnUpdate()
    {
    }
}
