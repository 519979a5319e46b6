/*
 * Gives each UI screen a pair of methods: one opens it through UIManager by panel name and window
 * name, and the other closes or hides it by window name. Callers such as GoldManager use these
 * methods instead of naming windows themselves, so a renamed panel or window needs changing only
 * here.
 */
using UnityEngine;

public class UIManagerTools : Singleton<UIManagerTools>
{
    //开启登陆界面
    public void OpenWZQLoginPanel() {
        // OpenWindow takes the panel name, a flag, the window name and a second flag. Close and
        // hide calls pass only the window name, so each close method must use the same window name
        // that its open method passes as the third argument.
        Singleton<UIManager>.Instance.OpenWindow("WZQLoginPanel",true,"WZQLoginWindow",true);
    }
    
    //关闭登陆界面
    public void CloseWZQLoginPanel() {
        Singleton<UIManager>.Instance.CloseWindow("WZQLoginWindow");
    }
    
    //开启登陆后等待3s界面
    public void OpenLoading3sPanel() {
        Singleton<UIManager>.Instance.OpenWindow("Loading3sPanel", true, "Loading3sWindow", true);
    }
    
    //关闭登陆后等待3s界面
    public void CloseLoading3sPanel() {
        Singleton<UIManager>.Instance.CloseWindow("Loading3sWindow");
    }
    
    //开启五子棋home界面
    public void OpenWZQHomePanel() {
        Singleton<UIManager>.Instance.OpenWindow("WZQHomePanel",true,"WZQHomeWindow",true);
    }
    
    //关闭五子棋home界面
    public void CloseWZQHomePanel() {
        Singleton<UIManager>.Instance.CloseWindow("WZQHomeWindow");
    }
    
    
    //开启五子棋战斗界面
    public void OpenWZQFightPanel() {
        Singleton<UIManager>.Instance.OpenWindow("WZQFightPanel", true, "WZQFightWindow", true);
    }
    
    //关闭五子棋战斗界面
    public void CloseWZQFightPanel() {
        Singleton<UIManager>.Instance.CloseWindow("WZQFightWindow");
    }
    
    //开启用户中心界面
    public void OpenUserCenterPanel() {
        Singleton<UIManager>.Instance.OpenWindow("UserCenterPanel", true, "UserCenterWindow", true);
    }
    
    //关闭用户中心界面
    public void CloseUserCenterPanel() {
        Singleton<UIManager>.Instance.CloseWindow("UserCenterWindow");
    }
    
    //开启用户中心抽取金币的广告
    public void OpenGoldVideoPanel() {
        Singleton<UIManager>.Instance.OpenWindow("GoldVideoPanel",true,"GoldVideoWindow",true);
    }
    
    //关闭抽取金币的二次确认广告
    public void CloseGoldVideoPanel() {
        Singleton<UIManager>.Instance.CloseWindow("GoldVideoWindow");
    }
    
    //开启金币抽奖界面
    public void OpenGoldBoxPanel() {
        Singleton<UIManager>.Instance.OpenWindow("GoldBoxPanel",true,"GoldBoxWindow",true);
    }
    
    //关闭金币抽奖界面
    public void CloseGoldBoxPanel() {
        Singleton<UIManager>.Instance.CloseWindow("GoldBoxWindow");
    }
    
    //开启金币展示界面
    public void OpenGoldShowPanel() {
        // GoldManager opens this window when gold is queued and closes it three seconds later
        // through CloseGoldShowPanel.
        Singleton<UIManager>.Instance.OpenWindow("GoldShowPanel",true,"GoldShowWindow",true);
    }
    
    //关闭金币显示界面
    public void CloseGoldShowPanel() {
        Singleton<UIManager>.Instance.CloseWindow("GoldShowWindow");
    }
    
    //只是隐藏
    public void HideGoldShowPanel() {
        // Acts on the same GoldShowWindow name as CloseGoldShowPanel but calls HideWindow;
        // GoldManager uses only the close path.
        Singleton<UIManager>.Instance.HideWindow("GoldShowWindow");
    }
    
    //开启开房排名
    public void OpenOpenRoomRankPanel() {
        Singleton<UIManager>.Instance.OpenWindow("OpenRoomModelPanel",true,"OpenRoomModelWindow",true);
    }
    
    //关闭开房排名
    public void CloseOpenRoomRankPanel() {
        Singleton<UIManager>.Instance.CloseWindow("OpenRoomModelWindow");
    }
    
    //开启设置
    public void OpenSetPanel() {
        Singleton<UIManager>.Instance.OpenWindow("SetPanel",true,"SetWindow",true);
    }
    
    //关闭设置
    public void CloseSetPanel() {
        Singleton<UIManager>.Instance.CloseWindow("SetWindow");
    }
    
    //开启每日领取宝箱界面
    public void OpenGetBaoXiangPanel() {
        Singleton<UIManager>.Instance.OpenWindow("GetBaoXiangPanel",true,"GetBaoXiangWindow",true);
    }
    
    //关闭每日领取宝箱界面
    public void CloseGetBaoXiangPanel() {
        Singleton<UIManager>.Instance.CloseWindow("GetBaoXiangWindow");
    }
    
    //开启用户规则界面
    public void OpenUserBookPanel() {
        Singleton<UIManager>.Instance.OpenWindow("UserBookPanel",true,"UserBookWindow",true);
    }
    
    //关闭用户规则界面
    public void CloseUserBookPanel() {
        Singleton<UIManager>.Instance.CloseWindow("UserBookWindow");
    }
    
    //开启排行榜界面
    public void OpenRankListPanel() {
        Singleton<UIManager>.Instance.OpenWindow("RankListPanel",true,"RankListWindow",true);
    }
    
    //关闭排行榜界面
    public void CloseRankListPanel() {
        Singleton<UIManager>.Instance.CloseWindow("RankListWindow");
    }
    
    
    
    //开启LoadingPanel
    public void OpenLoadingPanel() {
        // Loading and Home are the only screens here opened with false as the second argument;
        // every other screen passes true.
        Singleton<UIManager>.Instance.OpenWindow("LoadingPanel", false, "LoadingWindow", true);
    }
    
    //关闭LoadingPanel
    public void HideLoadingPanel() {
        // Loading is only ever hidden through this class, never closed.
        Singleton<UIManager>.Instance.HideWindow("LoadingWindow");
    }

    //开启HomePanel
    public void OpenHomePanel() {
        Singleton<UIManager>.Instance.OpenWindow("HomePanel", false, "HomeWindow", true);
    }
     
    //关闭HomePanel
    public void CloseHomePanel() {
        // Home is closed by window name, whereas Loading is only hidden.
        Singleton<UIManager>.Instance.CloseWindow("HomeWindow");
    }

    

}
