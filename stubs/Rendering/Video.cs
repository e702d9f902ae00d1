// Stand-in for the Unity engine's video (UnityEngine.Video.VideoPlayer, VideoClip): value holders;
// no video is decoded.
namespace UnityEngine.Video
{
    /// <summary>A video asset.</summary>
    public class VideoClip : Object
    {
        public VideoClip()
        {
        }
    }

    /// <summary>Keeps its clip.</summary>
    public class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }
    }
}
