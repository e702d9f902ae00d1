/*
 * Each time trigger is set, animates the float _Process on the image's material from startNum to
 * endNum with a DOTween tween. On enable, trigger is cleared and the value is put back to
 * startNum.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimationTriggerMaterial : MonoBehaviour
{
    public bool trigger;
    public float startNum;
    public float endNum;
    public float duration;
    public Ease ease = Ease.Linear;
    public Image image;

    private float temp;
    private Tween tween;

    private void OnEnable()
    {
        trigger = false;
        image.material.SetFloat("_Process", startNum);
    }

    private void Update()
    {
        if (trigger)
        {
            // While a tween runs, trigger is left set, so a request made mid-tween starts a new
            // tween as soon as OnComplete clears this one.
            if (tween != null)
            {
                return;
            }

            trigger = false;
            temp = startNum;
            tween = DOTween.To(() => temp, end => temp = end, endNum, duration).SetEase(ease).OnUpdate(() =>
            {
                image.material.SetFloat("_Process", temp);
            }).OnComplete(() =>
            {
                tween = null;
            });
        }
    }
}
