/*
 * Drives one option row of an encounter event. Refresh fills the row from an Option and either
 * shows it enabled, shows it greyed out or hides it, and it returns whether the option can be
 * chosen. Hovering opens the item tips panel and slides the row sideways. If the option holds a
 * unit, hovering also raises pointEnter with it through the static currentUnit, which every button
 * shares; leaving the row and clicking it raise pointExit. Click runs option.Do only when
 * option.check is true. Clear empties the row before it is reused.
 */
using System;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Lean.Localization;

// 事件选项按钮
public class EncounterEventButton : MonoBehaviour
{
    public ButtonExtension button;
    public TextMeshProUGUI text;
    public Image background;
    // 不可用状态图片
    public Sprite disableSprite;
    // 正常状态图片
    public Sprite normalSprite;
    // 选项类
    public Option option;
    /// <summary>
    /// Static, so one value for all buttons: set by the last hovered option that holds a unit, and
    /// reset to null by EncounterEventPanel.Init.
    /// </summary>
    public static UnitData currentUnit;

    public UIAA_FadeInOut uiaa;

    /// <summary>
    /// Local X that the row slides to on hover; ExitAni slides it back to 0.
    /// </summary>
    public float offsetXAni = -30;
    public float duration = 0.2f;
    private Tween tween;
    public RectTransform rect;

    public Image raceMark;
    public Sprite race_0;
    public Sprite race_1;
    public Sprite race_2;
    public Sprite race_3;

    private void Start()
    {
        button.AddPointEnter(EnterShowInfo);
        button.AddPointExit(ExitShowInfo);
        button.AddPointEnter(EnterAni);
        button.AddPointExit(ExitAni);
        button.onClick.AddListener(Click);
    }

    // 刷新选项按钮内容
    public bool Refresh(Option option, int index, ref TextMeshProUGUI des)
    {
        this.option = option;
        // Staggers the fade-in by position: index 0 waits 0.05 s, index 3 waits 0.2 s.
        uiaa.showDelay = 0.05f * (index + 1);
        // The description passed in is the panel's shared text object, so each button's
        // placeholder replacements change the whole event description.
        if(option.currentDesReplaces.Count > 0)
        {
            foreach( var item in option.currentDesReplaces)
            {
                if (des.text.Contains(item.Key))
                {
                    des.text = des.text.Replace(item.Key, item.Value);
                }
            }
        }
        // 条件满足
        if (option.check && !option.isHide)
        {
            gameObject.SetActive(true);
            option.des = RareColor.BadGoodTextReplace(option.des);
            text.text = option.des;
            button.image.sprite = normalSprite;
            if (option.raceSpecial != 0)
            {
                SetRaceMark(option.raceSpecial);
                raceMark.gameObject.SetActive(true);
            }
            else
            {
                raceMark.gameObject.SetActive(false);
            }
            return true;
        }
        // 条件不满足时显示
        else if (!option.isHide)
        {
            gameObject.SetActive(true);
            text.text = option.des;
            text.text = RareColor.BadGoodTextGrayReplace(text.text);
            text.text = RareColor.GetColorForm(RareColor.eventGray, text.text);
            button.image.sprite = disableSprite;
            if (option.raceSpecial != 0)
            {
                SetRaceMark(option.raceSpecial);
                raceMark.gameObject.SetActive(true);
            }
            else
            {
                raceMark.gameObject.SetActive(false);
            }
            return false;
        }
        // 不满足且不显示时
        else if (option.isHide)
        {
            gameObject.SetActive(false);
            return false;
        }
        return false;
    }

    private void SetRaceMark(int raceSpecial)
    {
        // raceSpecial 1 to 4 selects race_0 to race_3, so 2 gives race_1; any other value keeps
        // the previous sprite.
        switch (raceSpecial)
        {
            case 1:
                raceMark.sprite = race_0;
                break;
            case 2:
                raceMark.sprite = race_1;
                break;
            case 3:
                raceMark.sprite = race_2;
                break;
            case 4:
                raceMark.sprite = race_3;
                break;
        }
    }

    private void EnterShowInfo()
    {
        // Options with no items show no tips.
        if (option == null || option.items.Count == 0)
            return;

        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanelEvent, UI_Layer.System, (ItemTipsPanel panel) =>
        {
            panel.SetPos(rect.transform.position, rect, 1.85f);
            panel.CreateTips(option.items, ShowDir.left);
        }, false);

        // Searching from the end makes the last ItemUnit in the list the current unit; if none is
        // found, currentUnit keeps its earlier value.
        for (int i = option.items.Count - 1; i >= 0; i--)
        {
            if (option.items[i] is ItemUnit)
            {
                currentUnit = (option.items[i] as ItemUnit).unitData;
                Singleton<EventCenter>.Instance().EventTrigger<UnitData>(EventName.pointEnter, currentUnit);
                break;
            }
        }
    }

    private void ExitShowInfo()
    {
        if (currentUnit != null)
        {
            Singleton<EventCenter>.Instance().EventTrigger<UnitData>(EventName.pointExit, currentUnit);
        }
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanelEvent);
    }

    public void Click()
    {
        if (option == null)
            return;
        if (!option.check)
            return;
        if (currentUnit != null)
        {
            Singleton<EventCenter>.Instance().EventTrigger<UnitData>(EventName.pointExit, currentUnit);
        }
        Singleton<UIManager>.Instance().HidePanel(FilePath.itemTipsPanelEvent);
        option.Do();
    }

    private void EnterAni()
    {
        // The running tween is killed before the checks, so hovering an unavailable option still
        // stops a slide that is in progress and leaves the row where it is.
        if (tween != null)
        {
            tween.Kill();
        }

        if (option == null)
            return;
        if (!option.check)
            return;
        if(rect == null)
            return;

        tween = rect.transform.DOLocalMoveX(offsetXAni, duration);
    }

    private void ExitAni()
    {
        if (tween != null)
        {
            tween.Kill();
        }

        // No option check here: the row always tweens back to 0, even if it never moved.
        tween = rect.transform.DOLocalMoveX(0, duration);
    }

    private void OnDisable()
    {
        if (tween != null)
        {
            tween.Kill();
        }
        // Snaps the row back so that a reused or re-enabled button starts unshifted.
        rect.transform.localPosition = Vector3.zero;
        Singleton<UIManager>.Instance().HidePanel(FilePath.itemTipsPanelEvent);
    }

    // 防止复用。
    public void Clear()
    {
        // With option null, Click and the hover tips return early until the next Refresh.
        option = null;
        this.gameObject.SetActive(false);
        button.OnDeselect(null);
    }
}
