/*
 * Base for shop slots. It wires the item image's ButtonExtension to hover, click and select
 * handlers, and shows or hides the item content depending on whether the slot holds an item. It
 * also writes the sold, stolen or lacking price text. Init runs Refresh before the flash so that
 * overrides can check item, and stores the click callback last. A static field records which shop
 * cell is selected.
 */
using DG.Tweening;
using Lean.Localization;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.VFX;

public class ShopBaseCell : BasePanel
{
    public Item item;

    public TextMeshProUGUI textMesh;

    public TextMeshProUGUI price;

    protected Image itemImage;

    protected Image underLightImage;

    public System.Action callback;

    protected EventTrigger eventTrigger;

    public ButtonExtension buttonExtension;

    protected VisualEffect equiptEffectForUI;

    BaseUIAnimAuto animAuto;

    public CanvasGroup itemContent;

    public Image background;

    /// <summary>
    /// Shared by every shop cell. Select sets it, and Deselecting clears it only if no other cell
    /// has taken it in the meantime.
    /// </summary>
    public static ShopBaseCell selecting;

    protected override void Awake()
    {
        base.Awake();
        // Awake needs a direct child named UI_UnitEquiptDash that has a VisualEffect, and a
        // ButtonExtension on the Image control; otherwise the lookups below throw.
        equiptEffectForUI = transform.Find("UI_UnitEquiptDash").GetComponent<VisualEffect>();
        animAuto = GetComponent<BaseUIAnimAuto>();
        textMesh = GetController<TextMeshProUGUI>("ItemName");
        itemImage = GetController<Image>("Image");
        if (eventTrigger == null)
        {
            eventTrigger = itemImage.gameObject.GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                eventTrigger = itemImage.gameObject.AddComponent<EventTrigger>();
            }
        }
        buttonExtension = itemImage.GetComponent<ButtonExtension>();
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);
        buttonExtension.AddOnClick(OnPointClick);
        buttonExtension.AddOnSelect(Select);
        buttonExtension.AddOnDeselect(Deselect);
    }

    public void BackgroundEffect()
    {
        Singleton<UIManager>.Instance().ImageEffect(background, 1.2f, 0.5f);
    }

    public virtual void VFXEffectEquipt(float time, string sound = null)
    {
        if (!gameObject.activeInHierarchy)
            return;
        equiptEffectForUI.SetVector4("Color", RareColor.rareColor_0);

        equiptEffectForUI.gameObject.SetActive(true);

        // showAni is switched on for this one Show call only, so any later Show call sees it false
        // again.
        animAuto.showAni = true;
        animAuto.Show();
        animAuto.showAni = false;

        // This counts the local time down to zero as a timer; for Init's 0.5 the effect is hidden
        // after half a second.
        DOTween.To(() => time, (end) => time = end, 0f, time).SetEase(Ease.OutQuart)
        .OnComplete(() => equiptEffectForUI.gameObject.SetActive(false));

        if (sound != null)
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
    }

    public virtual void Init(Item item, System.Action callback)
    {
        Refresh(item);
        //如果初始化就是空的，不用特效
        VFXEffectEquipt(.5f);
        this.callback = callback;
    }

    public virtual void Refresh(Item item)
    {
        this.item = item;
        // For an empty slot the content is hidden, the button is disabled and the price shows the
        // localized lack text. Subclasses return right after this when item is null.
        if (item == null)
        {
            itemContent.gameObject.SetActive(false);
            buttonExtension.interactable = false;
            price.text = LeanLocalization.GetTranslationText("ShopPanel/Lack");
            price.color = ShopPrice.soldAndLackColor;
            return;
        }
        itemContent.gameObject.SetActive(true);
        buttonExtension.interactable = true;
    }

    public void SoldOut(ShopPrice shopPrice)
    {
        item = null;
        buttonExtension.interactable = false;
        // Only a steal price that is not free reads as stolen; a free steal or any other price
        // reads as sold.
        if (shopPrice is ShopPrice_Steal && !shopPrice.free)
            price.text = LeanLocalization.GetTranslationText("ShopPanel/Stealed");
        else
            price.text = LeanLocalization.GetTranslationText("ShopPanel/Sold");
        price.color = ShopPrice.soldAndLackColor;
        itemContent.gameObject.SetActive(false);
        // This calls the virtual exit handler, so subclass overrides also drop their hover visuals
        // when the slot sells.
        OnPointExit();
    }

    public virtual void OnPointEnter()
    {
        itemImage.material = Materials.GetMaterial(FilePath.outlineUI);
    }

    public virtual void OnPointExit()
    {
        itemImage.material = null;
    }

    public virtual void Select()
    {
        StopCoroutine(Deselecting());
        selecting = this;
    }

    public virtual void Deselect()
    {
        StartCoroutine(Deselecting());
    }

    /// <summary>
    /// Waiting until the end of the frame lets a Select on another cell in the same frame claim
    /// selecting first, and the check then leaves that cell in place.
    /// </summary>
    IEnumerator Deselecting()
    {
        yield return StaticTool.waitForEndOfFrame;
        if (selecting == this) selecting = null;
    }

    protected virtual void OnDisable()
    {
        itemImage.material = null;
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    public virtual void OnPointClick()
    {
        // On touch input, the callback and the click sound never run from here.
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen) return;
        if (callback != null)
            callback();
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Item_Click");
    }
}
