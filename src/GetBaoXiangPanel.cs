/*
 * Component holding one Text reference, assigned in the Unity inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetBaoXiangPanel : MonoBehaviour
{

    public Text showTx;
}
