/*
 * Base class for a reward cell. Awake finds the name text, icon, button and an optional equip
 * visual effect by child name. Init stores the item through Refresh, plays the equip effect, then
 * wires the button's pointer, click, select and deselect events to the virtual handlers. Hovering
 * swaps in an outline material, and clicking runs the stored callback and closes the tips panel.
 * The static selecting field tracks which cell is currently selected.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.VFX;

public class RewardBaseCell : BasePanel
{
    public Item item;
    public TMPro.TextMeshProUGUI textMesh;
    protected Image itemImage;
    protected Image underLightImage;
    public Action callback;
    protected EventTrigger eventTrigger;
    public ButtonExtension buttonExtension;
    protected VisualEffect equiptEffectForUI;
    private BaseUIAnimAuto animAuto;
    private Coroutine deselectingRoutine;

    protected override void Awake()
    {
        base.Awake();
        // The effect child is optional; when it is absent, equiptEffectForUI stays null and
        // VFXEffectEquipt returns early.
        var equiptEffectForUITF = transform.Find("UI_UnitEquiptDash");
        if(equiptEffectForUITF != null)
        {           
            equiptEffectForUI = equiptEffectForUITF.GetComponent<VisualEffect>();
        }

        animAuto = GetComponent<BaseUIAnimAuto>(); 

        textMesh = GetController<TMPro.TextMeshProUGUI>("ItemName");
        itemImage = GetController<Image>("Image");
        buttonExtension = GetController<ButtonExtension>("ImageButton");
    }
    public virtual void VFXEffectEquipt(float time, string sound = null)
    {
        if (!gameObject.activeInHierarchy || equiptEffectForUI == null)
        {
            return;
        }
        equiptEffectForUI.SetVector4("Color", RareColor.rareColor_0);
        equiptEffectForUI.gameObject.SetActive(true);
        // showAni is true only for this one Show call and is reset straight after it.
        animAuto.showAni = true;
        animAuto.Show();
        animAuto.showAni = false;
        // The tween only counts a local copy of time down to zero over time seconds, acting as a
        // timer: with 0.5 the effect object is hidden again after half a second.
        DOTween.To(() => time, (end) => time = end, 0, time).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            equiptEffectForUI.gameObject.SetActive(false);
        });
        if (sound != null)
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + sound);
        
    }
    public virtual void Init(Item item, Action callback)
    {
        // Refresh runs before the effect so that overrides reading item, such as the rarity-based
        // colour, see the new item.
        Refresh(item);
        VFXEffectEquipt(0.5f);

        // The EventTrigger is fetched or added once and then cached for later Init calls.
        if (eventTrigger == null)
        {
            eventTrigger = buttonExtension.GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                eventTrigger = buttonExtension.gameObject.AddComponent<EventTrigger>();
            }
        }
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);
        buttonExtension.AddOnClick(OnPointClick);
        buttonExtension.AddOnSelect(Select);
        buttonExtension.AddOnDeselect(Deselect);
        this.callback = callback;
    }

    public virtual void Refresh(Item item)
    {
        this.item = item;
    }

    public virtual void OnPointEnter()
    {
        itemImage.material = Materials.GetMaterial(FilePath.outlineUI);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Button/Button_Hover_3");
    }
    public virtual void OnPointExit()
    {
        itemImage.material = null;
    }
    public static RewardBaseCell selecting;
    public virtual void Select()
    {
        // Cancels a pending Deselecting from this cell, so a cell reselected within the same frame
        // stays the selection.
        if (deselectingRoutine != null)
            StopCoroutine(deselectingRoutine);
        selecting = this;
    }
    public virtual void Deselect()
    {
        deselectingRoutine = StartCoroutine(Deselecting());
    }

    IEnumerator Deselecting()
    {
        // Waiting to the end of the frame lets another cell's Select in the same frame claim
        // selecting first; the field is cleared only if it still points at this cell.
        yield return StaticTool.waitForEndOfFrame;

        if (ReferenceEquals(selecting, this))
        {
            selecting = null;
        }
    }

    public virtual void OnPointClick()
    {
        // Clicks from touch input are ignored here; the subclasses open their tips through Select
        // on a touchscreen instead.
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        callback?.Invoke();
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Item_Click");
    }

    protected void OnDestroy()
    {
        if(tweenVE != null)
        {
            // Kill(false) stops the stored tween without firing its OnComplete, so that callback
            // never reaches the effect object after destruction.
            tweenVE.Kill(false);
        }
    }
    protected Tween tweenVE;
}
