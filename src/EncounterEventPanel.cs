/*
 * Shows an encounter event. Init loads the event by ID, sets the title and the description, fills
 * "{n}" placeholders, clears every button and refreshes one button per option. If no option can be
 * chosen, it adds a close option so the event can still be left. Init also stores the final
 * description, and Show restarts the text effect with it, so Init has to run before Show. Show
 * also notifies the inventory panel when that panel is open, and Hide closes the item tips panel.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Localization;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Febucci.UI.Examples;
using UnityEngine.Events;

//事件面板
public class EncounterEventPanel : BasePanel
{
    // 选项表现
    public EncounterEventButton[] eventButtons;
    // 布局
    public VerticalLayoutGroup vertical;
    // 标题
    private TextMeshProUGUI head;
    // 描述
    private TextMeshProUGUI des;

    // 当前事件
    public EncounterEvent encounterEvent;

    //事件背景图片
    public Image background;
    /// <summary>
    /// Background sprite assigned in the scene, captured in Awake and restored by SetDefaultImage.
    /// </summary>
    private Sprite defaultSprite;
    //记录赏金事件的背景图片
    private static Sprite desBackgroundSprite;

    public GameObject badEvent;

    private SetTextOnEnable setTextOnEnable;
    private string tempDes;

    protected override void Awake()
    {
        base.Awake();

        if (desBackgroundSprite == null)
        {
            desBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_panel_event_desctription_support");
        }
        if (des == null)
        {
            des = GetController<TextMeshProUGUI>("Des");
        }
        if (head == null)
        {
            head = GetController<TextMeshProUGUI>("HeadText");
        }

        setTextOnEnable = des.GetComponent<SetTextOnEnable>();

        //default事件背景图片
        defaultSprite = background.sprite;
    }

    /// <summary>
    /// True when at least one option button can be chosen; Init returns it.
    /// </summary>
    private bool check;

    /// <param name="desReplaces">描述文字替换，请使用Tool.Database.DataTextManager.Instance().GetDataDesWithReplace()</param>
    public bool Init(int dataID, List<string> desReplaces)
    {
        // An ID with no event data logs an error, hides the panel and returns false.
        encounterEvent = new EncounterEvent(dataID);
        if (encounterEvent.dataEncounterEvents.Count == 0)
        {
            Debug.LogError("ID not found: " + dataID);
            Hide();
            return false;
        }
        SetEffect(dataID);
        encounterEvent.InitOptions();

        // Clears the unit left over from the previous event's hover.
        EncounterEventButton.currentUnit = null;

        // An empty event name leaves the previous title text in place.
        if (encounterEvent.eventName != "")
        {
            head.text = LeanLocalization.GetTranslationText(encounterEvent.eventName);
        }
        des.text = LeanLocalization.GetTranslationText(encounterEvent.des);
        if(des.text == null)
        {
            Debug.LogError(encounterEvent.ID + ": des is null");
        }
        // Placeholder {i} becomes desReplaces[i], so "{0}" takes the first entry.
        if(desReplaces != null && desReplaces.Count > 0)
        {
            for(int i = 0;i<desReplaces.Count;i++)
            {
                des.text = des.text.Replace("{" + i + "}", desReplaces[i]);
            }
        }

        // Every button is cleared first so buttons left from an event with more options don't stay
        // visible.
        for (int i = 0; i < eventButtons.Length; i++)
        {
            eventButtons[i].Clear();
        }

        check = false;
        // 刷新选项
        for (int i = 0; i < encounterEvent.options.Count; i++)
        {
            if(eventButtons[i].Refresh(encounterEvent.options[i], i, ref des))
            {
                check = true;
            }
        }
        // Fallback close option. count is the number of visible options, and noHideNum is the
        // index of the fifth visible option or 5 if there are fewer. With 3 visible options, the
        // close option goes into button 5 with index 3, so its fade delay is 0.2 s.
        if (!check)
        {
            int count = 0;
            int noHideNum = 5;
            for(int i = 0; i < encounterEvent.options.Count; i ++)
            {
                if (!encounterEvent.options[i].isHide)
                {
                    count++;
                    if(count == 5)
                    {
                        noHideNum = i;
                    }
                }
            }
            Option option = new Option(encounterEvent, new List<OptionContent>(), "EvenOptionDes/Close", encounterEvent.ID, count, 0);
            eventButtons[noHideNum].Clear();
            if (eventButtons[noHideNum].Refresh(option, count, ref des))
            {
                check = true;
            }
        }

        // Kept after all replacements so Show can restart the text effect with the final
        // description.
        tempDes = des.text;
        // By the code, IDs below 999 get the bounty background and 999 or above get the sprite
        // captured in Awake.
        if (dataID < 999)//默认情况，
        {           
            SetBountyEventImage();
        }
        else//999的时候为赏金猎人随机事件
        {
            SetDefaultImage();
        }
        return check;
    }

    private void SetEffect(int dataID)
    {
        // Switching off and then on makes Unity run the object's disable and enable again, so
        // whatever it plays on enable restarts even if it was already active.
        if (Tool.Database.DataEncounterEventsManager.Instance().GetDataByID(dataID).EnterType == 1)
        {
            badEvent.gameObject.SetActive(false);
            badEvent.gameObject.SetActive(true);
        }
        else
        {
            badEvent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置为赏金绘图
    /// </summary>
    private void SetBountyEventImage()
    {
        background.sprite = desBackgroundSprite;
    }

    /// <summary>
    /// 设置为默认绘图
    /// </summary>
    private void SetDefaultImage()
    {
        background.sprite = defaultSprite;
    }

    public override void Show()
    {
        base.Show();
        // StartCoroutine needs an active object, hence the check.
        if (gameObject.activeSelf)
        {
            StartCoroutine(Refresh());
        }
        // While the inventory is open, it is told an event is on and this panel is registered with
        // its bounty event panel.
        InventoryPanel panel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        if (panel.gameObject.activeInHierarchy)
        {
            panel.EventOn();
            panel.bountyEventPanel.SignBlock(this);
        }
        setTextOnEnable.Restart(tempDes);
    }
    public override void Hide()
    {
        base.Hide();
		// This closes the general item tips panel; the buttons close the event-specific one
		// themselves.
		Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
    /// <summary>
    /// Turns the layout off for one frame and back on so it recomputes after buttons were shown or
    /// hidden.
    /// </summary>
    IEnumerator Refresh()
    {
        vertical.enabled = false;
        yield return StaticTool.waitForEndOfFrame;
        vertical.enabled = true;
    }
}
