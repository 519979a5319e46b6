using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// LoadingWindow shows GameSceneManager.loadProgressBarNumber on these.
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public Slider sliderBar;
    public Text textNumber;
}
