/*
 * Handles GameHall replies. On OpenBox, the int gold amount is added through GoldManager before
 * openReturnHandler runs. GetBox only raises onGetBoxCallBack. Unsubscribed callbacks are skipped,
 * and other sub codes are ignored.
 */
using System;

public class GameHallHandler : BaseHandler
{
    public static Action openReturnHandler;
    public static Action onGetBoxCallBack;

    public override void OnReceive(int subcode, object value)
    {
        switch (subcode)
        {
            case GameHall.OpenBox:
                {
                    //开箱得到的金币
                    GoldManager.Instance.AddGoldShowPanel((int)value);
                    if (openReturnHandler != null)
                        openReturnHandler();
                    return;
                }
            case GameHall.GetBox:
                {
                    if (onGetBoxCallBack != null)
                        onGetBoxCallBack();
                    return;
                }
        }
    }
}
