// Stands in for the ad SDK's dislike listener (written from AdDislike, which only passes it on).
namespace ByteDance.Union
{
    public interface IDislikeInteractionListener
    {
    }
}
