// Stand-in for DOTween (DG.Tweening): the enums the game names (Ease, LoopType, ShakeRandomnessMode,
// RotateMode), in DOTween's order so serialized values keep their meaning.
namespace DG.Tweening
{
    /// <summary>Easing curves; Unset falls back to DOTween's default, OutQuad.</summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom
    }

    /// <summary>How a looping tween starts its next loop.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    /// <summary>How shake offsets are picked: fully random, or alternating evenly.</summary>
    public enum ShakeRandomnessMode
    {
        Full,
        Harmonic
    }

    /// <summary>How DORotate reaches its end angles.</summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }
}
