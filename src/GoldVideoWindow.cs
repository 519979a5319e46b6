/*
 * Window with three actions: play a reward ad through AdManager, ask UIManagerTools to open the
 * gold box panel when coinkey is above 0, or close. The coinkey label is refreshed on awake and
 * whenever GameHallHandler.openReturnHandler or onGetBoxCallBack fires. OnClose removes both
 * subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldVideoWindow : Window
{
    private GoldVideoPanel videoPanel;
    private int countVideo;
    public override void OnAwake(params object[] parms)
    {
        base.OnAwake(parms);
        videoPanel = MyGameObj.GetComponent<GoldVideoPanel>();

        AddButtonClickListener(videoPanel.btnClose, OnCloseClick);
        AddButtonClickListener(videoPanel.btnVideo, OnVideoClick);
        AddButtonClickListener(videoPanel.btnOpenBX, OnOpenBXClick);

        GameHallHandler.openReturnHandler += OnVideoClickCallBack;
        GameHallHandler.onGetBoxCallBack += OnGetBoxCallBackVideo;
        countVideo = 0;
        ShowGeShuTx();
    }

    private void OnGetBoxCallBackVideo()
    {
        ShowGeShuTx();
    }

    private void OnVideoClickCallBack()
    {
        ShowGeShuTx();
    }

    public override void OnClose()
    {
        base.OnClose();
        GameHallHandler.openReturnHandler -= OnVideoClickCallBack;
        GameHallHandler.onGetBoxCallBack -= OnGetBoxCallBackVideo;
    }

    private void OnVideoClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        if (AdManager.Instance.GetRewardVideoAdIsFinish())
        {
            AdManager.Instance.ShowRewardAd();
        }
        else
        {
            GameStartManager.DebugLog("视频正在加载请稍后重试...");
             // countVideo is 0 before this increment, so the check below always passes. Each click
             // made while no ad is ready logs both messages and calls LoadRewardAd, and countVideo
             // ends back at 0.
             countVideo++;
            if (countVideo >=1)
            {
                countVideo = 0;
                AdManager.Instance.LoadRewardAd();
                GameStartManager.DebugLog("视频尝试重新刷新下载...");
            }

        }
    }

    public void ShowGeShuTx()
    {
        // With no user data, the previous label text is kept.
        if (WQZUserCenter.Instance.GetUserData()!=null)
        {
            videoPanel.geShuTx.text = "拥有:" + WQZUserCenter.Instance.GetUserData().coinkey.ToString() + "个";
        }
    }

    private void OnOpenBXClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnClickAudio();
        // A coinkey of 0 or less only logs a message and keeps this window open.
        if (WQZUserCenter.Instance.GetUserData().coinkey > 0)
        {
            Singleton<UIManagerTools>.Instance.OpenGoldBoxPanel();
        }
        else
        {
            GameStartManager.DebugLog("请先看视频获取宝箱。");
        }
    }

    private void OnCloseClick()
    {
        MonoSingleton<AudioManager>.Instance.PlayBtnCloseAudio();
        Singleton<UIManagerTools>.Instance.CloseGoldVideoPanel();
       
        
     
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
