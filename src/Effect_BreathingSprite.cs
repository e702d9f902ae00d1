/*
 * Cycles a sprite's color through a gradient. A DOTween drives a float from 0 to 1 over time
 * seconds, looping forever (back and forth by default), and each update paints the gradient color
 * at that point onto the renderer. The tween is killed on destroy so it stops touching the
 * renderer.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Effect_BreathingSprite : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Gradient gradient;
    public float time = 2f;
    public Ease ease = Ease.Linear;
    public LoopType loop = LoopType.Yoyo;
    Tween tween;
    private void Awake()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        float startTime = 0;
        tween = DOTween.To(() => startTime
                         , (end) => startTime = end , 1, time)
                       .SetEase(ease)
                       .OnUpdate(() =>
                        {
                            Color color = gradient.Evaluate(startTime);
                            spriteRenderer.color = color;
                        }).SetLoops(-1, loop);
    }

    private void OnDestroy()
    {
        tween.Kill();
    }
}
