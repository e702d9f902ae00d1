using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pulses an image's colour from startColor to endColor and back while enabled. Enabling starts
/// from startColor; disabling stops the pulse where it is (callers set the colour they want).
/// </summary>
public class ImageYoyo : MonoBehaviour
{
    public Image image;
    public Color startColor = Color.white;
    public Color endColor = Color.white;
    /// <summary>Seconds from one colour to the other.</summary>
    public float time = 0.5f;
    public Ease ease = Ease.InOutSine;

    private Tween tween;

    private void Awake()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        tween?.Kill();
        image.color = startColor;
        tween = DOTween.To(() => image.color, (color) => image.color = color, endColor, time)
            .SetEase(ease)
            .SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
        tween?.Kill();
    }
}
