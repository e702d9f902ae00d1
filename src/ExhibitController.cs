/*
 * Displays one buff as a UI icon with an optional number. Init binds the buff and sprite, and
 * shows the count only when the buff's showNum is set. SetNum and SetNumPreview update the text
 * and play an in-tween when the value changes; the preview version first kills any running tweens.
 * Show and Hide toggle the object and ask the owning ShipUnitVisual to refresh its exhibit layout.
 * OnDisable and OnDestroy kill all DOTween tweens on the object and its image and text.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExhibitController : MonoBehaviour
{
    public Image image;
    public TextMeshProUGUI text;
    public Buff buff;
    /// <summary>
    /// Holds the last value shown, so a tween plays only when the value changes.
    /// </summary>
    private int num =0;

    Tween numTween;
    Tween imageTween;

    private ShipUnitVisual shipUnitVisual;

    private void Awake()
    {
        // Init, SetNum and the tween calls rely on these components being found here.
        image = GetComponent<Image>();
        text = GetComponentInChildren<TextMeshProUGUI>();
    }
    public void Init(Buff buff, Sprite sprite,ShipUnitVisual shipUnitVisual)
    {
        this.buff = buff;
        this.shipUnitVisual = shipUnitVisual;
        // A null sprite keeps the image's current sprite.
        if (sprite != null)
        {
            image.sprite = sprite;
        }

        if(buff.showNum)
        {
            text.gameObject.SetActive(true);
            SetNum(buff.count.Value);
        }
        else
        {
            text.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        if(shipUnitVisual!=null)
        {
            shipUnitVisual.RefreshExhibitContent();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Setting -100 makes the next SetNum with any other value play the tween when the icon
        // reappears.
        num = -100;
        if (shipUnitVisual != null)
        {
            shipUnitVisual.RefreshExhibitContent();
        }
    }

    public void ShowText()
    {
        text.gameObject.SetActive(true);
    }

    public void HideText()
    {
        text.gameObject.SetActive(false);
    }

    public void SetNum(int val)
    {
        // The value is compared before num is updated. Example: with num at 3, SetNum(3) plays
        // nothing and SetNum(4) animates.
        if (val != num)
        {
            AniTween();
        }
        num = val;
        text.text = num.ToString();
    }

    public void AniTween()
    {
        numTween = Singleton<UIManager>.Instance().TextEffectIn(text.gameObject, 2f, 0.5f); ;
        imageTween = Singleton<UIManager>.Instance().ImageEffectIn(image, 2f);
    }

    public void SetNumPreview(int val)
    {

        // Running tweens are killed without completing before new ones start, so rapid preview
        // updates do not stack effects.
        if (val != num)
        {
            if(numTween!=null)
            {
                numTween.Kill(false);
            }
            if (imageTween != null)
            {
                imageTween.Kill(false);
            }

            numTween = Singleton<UIManager>.Instance().TextEffectIn(text.gameObject, 2f, 0.5f); ;
            imageTween = Singleton<UIManager>.Instance().ImageEffectIn(image, 2f);
        }
        num = val;
        text.text = num.ToString();
    }
    public void SetText(string stringText)
    {
        text.text = stringText;
    }    
    public void DestroySelf()
    {
        // The object is removed at once rather than at the end of the frame.
        DestroyImmediate(this.gameObject);
    }

    private void OnDisable()
    {
        // Tweens are killed on disable as well as destroy, so none keeps running on an inactive
        // object.
        if (numTween != null)
        {
            numTween.Kill(false);
        }
        if (imageTween != null)
        {
            imageTween.Kill(false);
        }
        if (image != null)
        {
            image.transform.DOKill(false);
        }
        if (text != null)
        {
            text.transform.DOKill(false);
        }
        transform.DOKill(false);
    }

    private void OnDestroy()
    {
        if(numTween != null)
        {
            numTween.Kill(false);
        }
        if (imageTween != null)
        {
            imageTween.Kill(false);
        }
        if(image!=null)
        {
            image.transform.DOKill(false);
        }
        if(text!=null)
        {
            text.transform.DOKill(false);
        }
        transform.DOKill(false);
    }
}
