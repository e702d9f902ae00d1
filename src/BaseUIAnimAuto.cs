using DG.Tweening;
using UnityEngine;

/// <summary>
/// The base of the UI animations that play by themselves when their object is shown: enabling the
/// object calls Show. With showAni on, Show plays the show animation (after showDelay); with it
/// off, the object is simply put in its shown state, so code can raise showAni around one Show
/// call to play the animation only then. The base animation is a pop: the scale grows from zero
/// to the object's own scale. UIAAHideController plays Hide before it hides the object.
/// </summary>
public class BaseUIAnimAuto : MonoBehaviour
{
    public bool showAni = true;
    public float showDelay;
    public float showTime = 0.25f;
    public float hideTime = 0.2f;
    public Ease showEase = Ease.OutBack;
    public Ease hideEase = Ease.InQuad;

    protected Tween tween;
    private Vector3 showScale;

    protected virtual void Awake()
    {
        showScale = transform.localScale;
    }

    protected virtual void OnEnable()
    {
        Show();
    }

    protected virtual void OnDisable()
    {
        tween?.Kill();
    }

    public void Show()
    {
        tween?.Kill();
        if (!showAni)
        {
            SetShowState();
            return;
        }
        SetHideState();
        tween = ShowTween().SetDelay(showDelay).SetEase(showEase);
    }

    /// <summary>
    /// Plays the hide animation and returns how long it takes.
    /// </summary>
    public float Hide()
    {
        tween?.Kill();
        tween = HideTween().SetEase(hideEase);
        return hideTime;
    }

    protected virtual void SetShowState()
    {
        transform.localScale = showScale;
    }

    protected virtual void SetHideState()
    {
        transform.localScale = Vector3.zero;
    }

    protected virtual Tween ShowTween()
    {
        return transform.DOScale(showScale, showTime);
    }

    protected virtual Tween HideTween()
    {
        return transform.DOScale(Vector3.zero, hideTime);
    }
}
