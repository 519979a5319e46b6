/*
 * Holds the inspector-assigned Slider that Loading3sWindow advances.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading3sPanel : MonoBehaviour
{
    public Slider mySlider;

}
