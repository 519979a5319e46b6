using ByteDance.Union;

//激励视频广告管理
public class AdManager
{
    private static AdManager instance;
    public static AdManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdManager();
            }
            return instance;
        }
    }

    //已加载好的视频，LoadRewardAd 之前为 null
    private RewardVideo rewardVideo;

    public void LoadRewardAd()
    {
        rewardVideo = RewardVideo.Load(OnRewardCallBack);
    }

    public bool GetRewardVideoAdIsFinish()
    {
        return rewardVideo != null;
    }

    /// <summary>
    /// A video plays once; the next one must be loaded again.
    /// </summary>
    public void ShowRewardAd()
    {
        if (rewardVideo != null)
        {
            RewardVideo video = rewardVideo;
            rewardVideo = null;
            video.Show();
        }
    }

    //看完视频，发放奖励
    private void OnRewardCallBack()
    {
        GameStartManager.ShowAD();
    }
}
