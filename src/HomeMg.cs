/*
 * Opens the home panel when this object starts.
 */
using UnityEngine;

public class HomeMg : MonoSingleton<HomeMg>
{
    private void Start()
    {
        Singleton<UIManagerTools>.Instance.OpenHomePanel();
    }
}
