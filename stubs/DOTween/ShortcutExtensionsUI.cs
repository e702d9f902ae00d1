// Stand-in for DOTween's UI and TextMeshPro modules (DG.Tweening): DOColor on a UI Graphic, which
// covers Image and the TMP texts (TextMeshPro, TextMeshProUGUI).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Shortcut tweens on UI graphics.</summary>
    public static class ShortcutExtensionsUI
    {
        /// <summary>Tweens the colour of an Image or a TMP text.</summary>
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Tweener tween = new ValueTweener<Color>(() => target.color, v => target.color = v, endValue, duration,
                Lerp.Col, Lerp.NextColor);
            tween.target = target;
            return TweenManager.Add(tween);
        }
    }
}
