/*
 * Shows scene loading progress by copying GameSceneManager's 0–100 value into a slider and a text
 * label on every update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingWindow : Window
{
    private LoadingPanel loadingPanel;

    
    
    public override void OnAwake(params object[] parms) {
        base.OnAwake(parms);
        loadingPanel = MyGameObj.GetComponent<LoadingPanel>();
        if (loadingPanel!=null) {
            loadingPanel.StartCoroutine(StarLoadingBar());
        }
    }

    public override void OnUpdate() {
        base.OnUpdate();
        // The cast makes the division floating point, so a progress value of 45 sets the slider to
        // 0.45.
        loadingPanel.sliderBar.value = (float) GameSceneManager.loadProgressBarNumber / 100;
        loadingPanel.textNumber.text = GameSceneManager.loadProgressBarNumber.ToString();
    }

    public override void OnClose() {
        base.OnClose();
    }


    /// <summary>
    /// Yields once and ends, so the coroutine started in OnAwake finishes after one frame.
    /// </summary>
    IEnumerator StarLoadingBar() {
        yield return null;
    }
}
