using DG.Tweening;
using UnityEngine;

/// <summary>
/// Fades its object in through a CanvasGroup when shown (after showDelay, so a list can fade in
/// one item after another) and out when hidden.
/// </summary>
public class UIAA_FadeInOut : BaseUIAnimAuto
{
    private CanvasGroup canvasGroup;

    protected override void Awake()
    {
        base.Awake();
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    protected override void SetShowState()
    {
        canvasGroup.alpha = 1f;
    }

    protected override void SetHideState()
    {
        canvasGroup.alpha = 0f;
    }

    protected override Tween ShowTween()
    {
        return DOTween.To(() => canvasGroup.alpha, (value) => canvasGroup.alpha = value, 1f, showTime);
    }

    protected override Tween HideTween()
    {
        return DOTween.To(() => canvasGroup.alpha, (value) => canvasGroup.alpha = value, 0f, hideTime);
    }
}
