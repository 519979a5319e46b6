/*
 * On awake, this window finds its panel and sends a GameHall.GetBox request with no payload.
 * OnUpdate adds Time.deltaTime to time1; once it reaches 3 seconds, it resets the timer and clears
 * isShow, so UIManagerTools is asked to close the panel only once.
 */
using UnityEngine;

public class GetBaoXiangWindow :Window
{
    private GetBaoXiangPanel panel;
    private float time1;
    private bool isShow;
    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        panel = MyGameObj.GetComponent<GetBaoXiangPanel>();
        time1 = 0f;
        isShow = true;
        MonoSingleton<NetMsgCenter>.Instance.SendMsg(MainPack.GameHall, GameHall.GetBox, null);
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (isShow)
        {
            time1 += Time.deltaTime;
            if (time1>=3f)
            {
                time1 = 0f;
                isShow = false;
                Singleton<UIManagerTools>.Instance.CloseGetBaoXiangPanel();
            }
        }
    }
}
