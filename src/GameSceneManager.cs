/*
 * Runs the load on a coroutine of the MonoBehaviour given to Init, so Init must come first or
 * LoadScene throws NullReferenceException. Progress goes into the static loadProgressBarNumber
 * while the loading panel is open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSceneManager : Singleton<GameSceneManager>
{
    /// <summary>
    /// Loading progress 0–100, read by LoadingWindow.
    /// </summary>
    public static int loadProgressBarNumber = 0;

    private MonoBehaviour mono;

    public void Init(MonoBehaviour mono)
    {
        this.mono = mono;
    }

    public void LoadScene(string name)
    {
        mono.StartCoroutine(LoadSceneAsync(name));
    }

    IEnumerator LoadSceneAsync(string name)
    {
        loadProgressBarNumber = 0;
        Singleton<UIManagerTools>.Instance.OpenLoadingPanel();
        // Waits one frame so the loading panel can appear before the release and the load begin.
        yield return null;
        // 释放只属于旧场景的资源
        Singleton<ResManager>.Instance.ReleaseAllLoadNewSceneCanDestroyAsset();
        AsyncOperation operation = SceneManager.LoadSceneAsync(name);
        while (!operation.isDone)
        {
            // progress runs from 0 to 1, so 0.45 gives 45. The value reaches 100 only after
            // isDone.
            loadProgressBarNumber = (int)(operation.progress * 100);
            yield return null;
        }
        loadProgressBarNumber = 100;
        Singleton<UIManagerTools>.Instance.HideLoadingPanel();
    }
}
