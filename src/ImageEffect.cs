/*
 * Adds a copy of an Image as a child effect and tweens its scale from startScale to endScale, plus
 * its color if the two colors differ, over time seconds after delay, using the chosen eases. The
 * effect is created on the first enable by loading FilePath.imageEffect, reused on later enables,
 * hidden on disable and destroyed in OnDestroy. When a Selectable is assigned, Update shows the
 * effect only while that Selectable is interactable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ImageEffect : MonoBehaviour
{
    public Image image;
    public Ease scaleEase = Ease.Linear;
    public Ease colorEase = Ease.Linear;
    public float time = 1f;
    public float startScale = 1.0f;
    public float endScale = 1.5f;
    public Color startColor;
    public Color endColor;
    public float delay;
    Tween scaleTween, colorTween;
    public Image effect;
    public Selectable selectable;
    private void OnEnable()
    {
        if (image == null)
            image = GetComponent<Image>();
        if (effect == null)
            CreateEffect();
        else
            effect.gameObject.SetActive(true);
        Effect();
    }

    private void Update()
    {
        if(selectable != null && effect != null)
        {
            if (selectable.IsInteractable())
                effect.gameObject.SetActive(true);
            else
                effect.gameObject.SetActive(false);
        }
    }

    void Effect()
    {
        if (!gameObject.activeSelf)
            return;
        //恢复特效
        Utils.UtilsClass.UIRestartScale(effect.transform, ref scaleTween, startScale, endScale, time, scaleEase, delay);
        // Equal start and end colors skip the color tween, leaving the color copied from the
        // image.
        if (startColor != endColor)
            Utils.UtilsClass.UIRestartColor(effect, ref colorTween, startColor, endColor, time, colorEase, delay);
    }

    private void OnDisable()
    {
        //恢复再显示
        if (scaleTween != null)
        {
            // Killing the tweens on disable lets OnEnable restart them from their start values.
            scaleTween.Kill();
            scaleTween = null;
        }
        if (colorTween != null)
        {
            colorTween.Kill();
            colorTween = null;
        }
        if (effect != null)
            effect.gameObject.SetActive(false);
    }


    private void OnDestroy()
    {
        if (scaleTween != null)
        {
            scaleTween.Kill();
            scaleTween = null;
        }
        if (colorTween != null)
        {
            colorTween.Kill();
            colorTween = null;
        }
        // Destroys the effect object held by this component along with it.
        if (effect != null)
            Destroy(effect.gameObject);
    }


    /// <summary>
    /// 创建特效图片
    /// </summary>
    public void CreateEffect()
    {
        effect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.imageEffect).GetComponent<Image>();
        // Sprite and color are copied once, at creation; later changes to the source image are not
        // carried over.
        effect.sprite = image.sprite;
        effect.color = image.color;
        effect.name = "ImageEffect";
        // Parenting with worldPositionStays false keeps the local layout, and the scale is reset
        // to 1 before any tween runs.
        effect.transform.SetParent(image.transform, false);
        effect.transform.localScale=Vector3.one;
    }
}
