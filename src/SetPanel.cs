/*
 * Inspector references for the settings panel: two buttons, three sliders and a toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPanel : MonoBehaviour
{
    
    public Button btnClose;
    public Button btnQuit;

    public Slider bgSlider;
    public Slider fbxSlider;
    public Slider btnSlider;

    public Toggle zuoBiaoTog;
}
