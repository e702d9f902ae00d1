/*
 * Builds FrameData from one animation at a time, or two when second is non-null.
 */
namespace SpriterDotNet
{
    public interface IFrameDataProvider
    {
        FrameData GetFrameData(float time, float deltaTime, float factor, SpriterAnimation first, SpriterAnimation second = null);
    }
}
