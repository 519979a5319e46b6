// Stands in for the ad SDK's reward video (written from AdManager's needs): it loads at once and
// reports its reward when shown.
using System;
using UnityEngine;

namespace ByteDance.Union
{
    public sealed class RewardVideo
    {
        private readonly Action onReward;

        private RewardVideo(Action onReward)
        {
            this.onReward = onReward;
        }

        public static RewardVideo Load(Action onReward)
        {
            return new RewardVideo(onReward);
        }

        public void Show()
        {
            Debug.Log("reward video shown");
            onReward();
        }
    }
}
