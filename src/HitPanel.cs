/*
 * Flashes the panel's Image in a given color. The alpha fades from 0 up to the target in 0.25 s,
 * holds for hitTime, then fades back to 0 and the panel hides itself. Calling Init again kills the
 * running tween and starts over from transparent; with the defaults (alpha 1, time 0.5) one flash
 * lasts about 1 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HitPanel : BasePanel
{
    private float lerpTime = 0.25f;
    private float alpha = 0.5f;
    private Color color;

    private float hitTime;
    private Image image;

    public void Init(Color color,float alpha = 1f,float time = 0.5f)
    {
        this.color = color;
        hitTime = time;
        this.alpha = alpha;
        if(image == null)
            image = GetComponent<Image>();
        StartHit();
    }

    void StartHit()
    {
        if (tween != null)
        {
            tween.Kill();
        }
        image.color = new Color(color.r, color.g, color.b, 0);
        tween = image.DOColor(new Color(color.r, color.g, color.b, alpha), lerpTime).OnComplete(()=> {
            tween = image.DOColor(new Color(color.r, color.g, color.b, 0.0f), lerpTime).SetDelay(hitTime).OnComplete(() => {
                tween = null;
                Hide();
            });
        });
        
    }
}
