/*
 * Lazily created singleton with a tracking-authorization request that accepts an optional callback
 * taking an int. It also has a status getter that returns the constant 3.
 */
using System;


public class IDFAHelper
{
    private static IDFAHelper instance = null;
    public static IDFAHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IDFAHelper();
            }
            return instance;
        }
    }





    /// <summary>
    /// iOS 14及后续系统，需要向用户申请权限
    /// </summary>
    public void RequestTrackingAuthorizationWithCompletionHandler(Action<int> getResult = null)
    {
    }

    /// <summary>
    /// 获取授权状态
    /// </summary>
    /// <returns></returns>
    public int GetAppTrackingAuthorizationStatus()
    {
        return 3;
    }

}
