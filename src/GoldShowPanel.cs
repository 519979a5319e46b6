/*
 * Holds the inspector-assigned Text that GoldShowWindow fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldShowPanel : MonoBehaviour
{
    public Text showTx;
}
