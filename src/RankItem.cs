/*
 * List entry showing a rank number, score and name from a RankData. On Start it resets its scale
 * to 1 and its anchored position to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankItem : MonoBehaviour
{
    public Text countTx;
    public Text scordTx;
    public Text nameTx;

    private RectTransform rect;
    private RankData data;

    void Start()
    {
        rect = transform.GetComponent<RectTransform>();
        rect.transform.localScale = new Vector3(1f, 1f, 1f);
        rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
    }

    void Update()
    {

    }

    /// <summary>
    /// 显示排名、积分和名字
    /// </summary>
    public void Init(int i, RankData rankData)
    {
        // A null rankData leaves the texts unchanged.
        if (rankData != null)
        {
            data = rankData;
            countTx.text = i.ToString();
            scordTx.text = rankData.scord.ToString();
            nameTx.text = rankData.name;
        }
    }
}
