// Stands in for the ad SDK's screen orientation (written from AdOrientationAndroid).
namespace ByteDance.Union
{
    public enum AdOrientation
    {
        Vertical,
        Horizontal
    }
}
