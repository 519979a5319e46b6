/*
 * Scene component that starts and stops the gomoku match. It hands its own transform and marker
 * objects to WQZControl, chooses which board graphic to show, and forwards every frame to
 * WQZControl.Update, because WQZControl is not a MonoBehaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class WQZFightStart : MonoBehaviour
{
    private static WQZFightStart instance;
    public GameObject biao;
    public GameObject dian;
    public List<GameObject> dianList;
    public GameObject qiPan1;
    public GameObject qiPan2;
    public static WQZFightStart Instance
    {
        get
        {
            return instance;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        // The board choice is read from the static QiPanData flag, which defaults to false, so
        // qiPan1 is shown unless the flag was set earlier.
        SetQiPan(QiPanData.isShowQiPanXiaBiao);
        WQZControl.Instance.Start(this.transform, biao, dian, dianList);
    }

    public void SetQiPan(bool isShow)
    {
        // Exactly one of the two board objects is active: true shows qiPan2, false shows qiPan1.
        if (isShow)
        {
            qiPan1.SetActive(false);
            qiPan2.SetActive(true);
        }
        else
        {
            qiPan1.SetActive(true);
            qiPan2.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        WQZControl.Instance.Update();
    }

    public void OnDestroy()
    {
        // Destroying the scene object unsubscribes from the server and clears the board.
        WQZControl.Instance.Close();
    }
}

public class QiPanData
{
    public static bool isShowQiPanXiaBiao = false;
}
