/*
 * Wraps an Android Java ad object so C# code can open its dislike dialog and register a listener
 * for that dialog.
 */
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 不喜欢
    /// </summary>
    public sealed class AdDislike
    {
        private readonly AndroidJavaObject ad;

        internal AdDislike(AndroidJavaObject ad)
        {
            this.ad = ad;
        }

        /// <summary>
        /// 弹出不喜欢弹窗
        /// </summary>
        public void ShowDislikeDialog()
        {
            ad.Call("showDislikeDialog");
        }

        /// <summary>
        /// 设置不喜欢弹窗回调
        /// </summary>
        /// <param name="listener"></param>
        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            var obj = new DislikeInteractionCallback(listener);
            // The C# listener is wrapped in a DislikeInteractionCallback first, so the Java side
            // receives that wrapper object instead of the interface itself.
            ad.Call("setDislikeInteractionCallback", obj);
        }
    }
}
