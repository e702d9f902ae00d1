/*
 * Presents one battle choice option as a hoverable, clickable button. Refresh fills the title and
 * description from a BattleChoiceOption and reports whether the option passed its check. Hovering
 * shows a tooltip with the description and the option's items, turns on the option's range effect
 * and tweens the button up; leaving undoes both. A click runs the option, then advances
 * BattleChoiceGroup and raises battleChoiceChoosen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;
using Lean.Localization;
using DG.Tweening;
using Utils;

public class BattleChoiceButton : MonoBehaviour
{
    public ButtonExtension button;
    public TextMeshProUGUI title;
    public TextMeshProUGUI text;
    public BattleChoiceOption option;
    /// <summary>
    /// Shared by every button. When it is set, a click first raises pointExit for it;
    /// BattleChoicePanel.Init resets it to null.
    /// </summary>
    public static UnitData currentUnit;
    public RectTransform rect;
    public float offsetYAni = 30;
    public float duration = 0.2f;
    Tween tween;
    /// <summary>
    /// Holds the description after good/bad colouring but before keyword replacement, and this is
    /// the text the hover tooltip shows.
    /// </summary>
    string rawDes;

    void Start()
    {
        button.AddPointEnter(EnterShowInfo);
        button.AddPointExit(ExitShowInfo);

        button.AddPointEnter(EnterAni);
        button.AddPointExit(ExitAni);

        button.onClick.AddListener(Click);

    }

    /// <summary>
    /// When option.check is false, the button is hidden and false is returned, so the caller can
    /// tell whether anything is on screen; index is not read.
    /// </summary>
    public bool Refresh(BattleChoiceOption option, int index)
    {
        this.option = option;
        if(option.check == true){
        gameObject.SetActive(true);
        option.des = RareColor.BadGoodTextReplace(option.des);

        rawDes = option.des;

        // The keyword list is static and shared by all buttons, so it is emptied before
        // ReplaceKeyWord runs on this description.
        KeyWord.dataKeyWords.Clear();
        option.des = KeyWord.ReplaceKeyWord(option.des);
        title.text = option.title;
        text.text = option.des;

        return true;
        }else{
            gameObject.SetActive(false);

            return false;
        }
    }

    void EnterShowInfo()
    {
        if (option == null)
            return;
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanelEvent, UI_Layer.System, (panel) =>
        {
            panel.CreateTip(rawDes, ShowDir.up, rect.transform);
            if(option.items.Count != 0)
            {
                panel.CreateTips(option.items, ShowDir.up, null);
            }
            panel.SetPos(rect.transform.position, rect, 1.5f);
        });
        option.RangeEffectOn();
    }

    void ExitShowInfo()
    {
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanelEvent);
        option.RangeEffectOff();
    }



    public void Click()
    {
        if (option == null)
            return;
        if (!option.check)
            return;
        if(currentUnit != null)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.pointExit, currentUnit);
        }
        // The tooltip is hidden and the option's effect runs before the group advances and
        // listeners hear of the choice.
        Singleton<UIManager>.Instance().HidePanel(FilePath.itemTipsPanelEvent);

        option.Do();
        option.RangeEffectOff();

        BattleChoiceGroup.Next();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.battleChoiceChoosen, option);
    }

    void EnterAni()
    {
        // Any running tween is killed before the guards, so a pending exit tween stops even when
        // no rise follows.
        if(tween != null)
            tween.Kill();
        if (option == null)
            return;
        if (!option.check)
            return;
        if (rect == null)
            return;

        tween = rect.transform.DOLocalMoveY(offsetYAni, duration);
    }

    void ExitAni()
    {
        if(tween != null)
            tween.Kill();

        tween = rect.transform.DOLocalMoveY(0, duration);
    }

    private void OnDisable()
    {
        if(tween != null)
            tween.Kill();
        // Snaps back to the resting Y of 0, so a button disabled mid-tween reappears in place.
        rect.transform.localPosition = Vector3.zero;
        Singleton<UIManager>.Instance().HidePanel(FilePath.itemTipsPanelEvent);
    }

    public void Clear()
    {
        option = null;
        gameObject.SetActive(false);
        button.OnDeselect(null);
    }
}
