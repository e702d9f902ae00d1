/*
 * Gives a UI element hover feedback. Awake finds the target image, remembers its starting sprite,
 * and registers pointer enter and exit handlers on an EventTrigger. On enter it swaps in the hover
 * sprite, plays the hover sound, and shows either the linked panel or the shared CommonTips panel
 * filled with des. On exit it restores the sprite and hides whichever of the two panels applies.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Utils;

public class BaseHover : BasePanel
{
    public Sprite hoverSprite;
    [TextArea(4, 6)]
    public string des;
    public BasePanel showGameObject;
    public bool translated;

    public ShowDir showDir=ShowDir.down;
    public string hoverSound = "Button/Button_Hover";
    public Image targetImage { get; private set; }
    protected EventTrigger eventTrigger;

    public bool center;
    
    Sprite baseSprite;

    protected override void Awake()
    {
        base.Awake();

        // The image comes from this object or, if there is none, from the first Image among its
        // children. Its sprite at Awake is what OnPointExit restores.
        if (targetImage == null)
        {
            targetImage = GetComponent<Image>();
        }

        if (targetImage == null)
        {
            targetImage = GetComponentInChildren<Image>();
        }

        baseSprite = targetImage.sprite;

        // An existing EventTrigger is reused, and one is added only when none exists, before the
        // enter and exit handlers are registered on it.
        if (eventTrigger == null)
        {
            eventTrigger = GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                eventTrigger = gameObject.AddComponent<EventTrigger>();
            }
        }

        UtilsClass.SetEventTrigger(EventTriggerType.PointerEnter, eventTrigger, OnPointEnter);
        UtilsClass.SetEventTrigger(EventTriggerType.PointerExit, eventTrigger, OnPointExit);
    }

    public virtual void OnPointEnter(BaseEventData baseEventData)
    {
        // With nothing to show, the sprite swap and the sound are skipped as well. OnPointExit
        // still runs and hides the shared tips panel.
        if (string.IsNullOrEmpty(des) && showGameObject == null)
            return;

        if (hoverSprite != null)
            targetImage.sprite = hoverSprite;
        if (!string.IsNullOrEmpty(hoverSound))
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + hoverSound);
        }

        // A linked panel takes the place of the shared tips panel entirely.
        if (showGameObject != null)
        {
            showGameObject.Show();
            
            return;
        }

        Singleton<UIManager>.Instance().ShowPanel<CommonTips>(FilePath.commonTips, UI_Layer.System,
            (CommonTips panel) =>
            {
                panel.Init(280, showDir, GetComponent<RectTransform>());
                if (!translated)
                    panel.Refresh(transform, showDir, des);
                else
                    panel.RefreshTranslated(transform, showDir, des);
            });
       
    }

    public virtual void OnPointExit(BaseEventData baseEventData)
    {
        if (hoverSprite != null)
            targetImage.sprite = baseSprite;

        if (showGameObject!=null)
        {
            showGameObject.Hide();
        }
        else
        {
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.commonTips);
        }
    }
}
