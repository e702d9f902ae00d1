/*
 * A hoverable notice icon: Init wires pointer enter and exit on the image, starts an image effect
 * through UIManager and subscribes Disable to the clearLoadEnd event. Hovering outlines the icon
 * and shows an item tip to its left, and leaving removes both. When clearLoadEnd fires, Disable
 * plays a longer effect and afterwards hides the icon, closing the tip if the pointer is still
 * over it.
 */
using Febucci.UI;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;
using Lean.Localization;

public class NoticeCell : BasePanel
{
    protected Image itemImage;

    protected EventTrigger eventTrigger;

    bool hovering = false;

    protected override void Awake()
    {
        base.Awake();

        itemImage = GetController<Image>("Image");
        // The EventTrigger is placed on the image's own object, so the pointer events fire only
        // over the image.
        if (eventTrigger == null)
        {
            eventTrigger = itemImage.gameObject.AddComponent<EventTrigger>();
        }


    }

    /// <summary>
    /// Needs Awake to have run first, since it uses itemImage and eventTrigger; OnDestroy removes
    /// the listener added here.
    /// </summary>
    public void Init()
    {
        UtilsClass.SetEventTrigger(EventTriggerType.PointerEnter, eventTrigger, OnPointEnter);
        UtilsClass.SetEventTrigger(EventTriggerType.PointerExit, eventTrigger, OnPointExit);

        Singleton<UIManager>.Instance().ImageEffect(itemImage, 2f, 0.5f);

        EventCenter.Instance().AddEventListener(EventName.clearLoadEnd, Disable);
    }

    private void OnDestroy()
    {
        EventCenter.Instance().RemoveEventListener(EventName.clearLoadEnd, Disable);
    }

    public void Enable()
    {
        itemImage.enabled = true;
        // GetComponent searches the image's own GameObject, so this activates that object and not
        // a child.
        itemImage.GetComponent<ImageEffect>().gameObject.SetActive(true);
    }

    void Disable()
    {
        Singleton<UIManager>.Instance().ImageEffectTimes(itemImage, 5f, 1f, 5f, 0.25f,
            () =>
            {
                // Unity's null check covers the image being destroyed before the effect finishes
                // and calls back.
                if (itemImage != null)
                {
                    itemImage.enabled = false;
                    itemImage.GetComponent<ImageEffect>().gameObject.SetActive(false);

                    if (hovering)
                    {
                        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
                    }

                }

                
            }
            );
    }

    public virtual void OnPointEnter(BaseEventData baseEventData)
    {
        itemImage.material = Materials.GetMaterial(FilePath.outlineUI);

        hovering = true;

        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System,
            panel =>
            {
                panel.SetPos(transform.position + Vector3.left * 0.5f, null, 1.5f);
                panel.CreateTip("NoticeCell/Title", "NoticeCell/Des", ShowDir.left, transform);
            }
        );
    }
    public virtual void OnPointExit(BaseEventData baseEventData)
    {
        itemImage.material = null;
        hovering = false;

        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
}
