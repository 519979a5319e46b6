// Stands in for the ad SDK's dislike callback (written from AdDislike): the proxy that carries the
// listener to the Java side, of which there is none here.
using UnityEngine;

namespace ByteDance.Union
{
    internal sealed class DislikeInteractionCallback : AndroidJavaProxy
    {
        public DislikeInteractionCallback(IDislikeInteractionListener listener)
            : base("DislikeInteractionCallback")
        {
        }
    }
}
