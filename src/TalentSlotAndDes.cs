/*
 * Shows a talent with its name and description, and can make it clickable through a callback given
 * to Refresh. Tooltips follow the last input device: on a touchscreen they open on select and
 * close on deselect, and on other devices they open on pointer enter and close on exit. While a
 * touch tooltip is open, Update asks for deselection once the slot has scrolled further than
 * offsetLimit. Empty or locked slots never show a tooltip.
 */
using Lean.Localization;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Utils;
using Tool.Database;
using TMPro;

public class TalentSlotAndDes : MonoBehaviour
{
    public TalentSlot talentSlot;

    public TextMeshProUGUI talentName;
    public TextMeshProUGUI des;
    public Image baseSprite;
    public ButtonExtension buttonExtension;

    public GameObject selectableMark;
    private string rawDes;
    private DataShipUnit dataShipUnit;
    private RectTransform rect;
    private DataTalent dataTalent;
    private bool unlock;
    private Action<DataTalent> selectAction;

    void Awake()
    {
        buttonExtension.AddPointEnter(PointEnter);
        buttonExtension.AddPointExit(PointExit);
        buttonExtension.AddOnSelect(Select);
        buttonExtension.AddOnDeselect(Deselect);

        rect = GetComponent<RectTransform>();
    }
    /// <summary>
    /// y stores the slot's vertical position when the tooltip opens, and offsetLimit is the allowed
    /// drift from it.
    /// </summary>
    protected float offsetLimit = Define.mobile_scrollrolloffsetlimit;
    protected float y;
    protected bool selecting;
    protected float offset;

    protected void Update()
    {
        if (selecting)
        {
            // Example: y = 100 and offsetLimit = 20; at a position of 125 the drift is 25, which
            // is over 20, so the current selection is cleared.
            if (transform.position.y - y > offsetLimit || transform.position.y - y < -offsetLimit)
            {
                Singleton<UIControllerManager>.Instance().DeselectCurrent();
            }
        }
    }
    /// <summary>
    /// Lets another object anchor the tooltip at its own transform and direction. The default
    /// offset is 1.5.
    /// </summary>
    public void OtherPointEnterMe(Transform baseTran, RectTransform rectTran, ShowDir showDir, float offset = 1.5f)
    {
        if (dataTalent == null || !unlock) return;
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            panel.CreateTip(rawDes, showDir, baseTran);
            if (dataShipUnit != null) 
                panel.CreateTip(dataShipUnit, showDir, baseTran);
            panel.SetPos(baseTran.position, rectTran,offset);
        });
    }
    private void Enter()
    {
        if (dataTalent == null || !unlock) return;
        // selecting turns on the scroll check in Update until Exit clears it.
        selecting = true;
        y = transform.position.y;
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            panel.CreateTip(rawDes, ShowDir.left, transform);
            if (dataShipUnit != null) 
                panel.CreateTip(dataShipUnit, ShowDir.left, transform);
            panel.SetPos(transform.position, rect,2);
        });
    }

    public void Exit()
    {
        if (dataTalent == null || !unlock) return;
        selecting = false;
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }

    private void PointEnter()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        Enter();
    }

    public void PointExit()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
            return;
        Exit();
    }

    void Select()
    {
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen))
            return;
        Enter();
    }

    public void Deselect()
    {
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen))
            return;
        Exit();
    }

    private void Click()
    {
        if (selectAction != null)
            selectAction(dataTalent);
    }

    /// <summary>
    /// The click list is cleared before Click is added, so repeated Refresh calls do not stack
    /// handlers.
    /// </summary>
    private void EnableClick()
    {
        if (selectAction != null)
        {
            selectableMark.SetActive(true);
            buttonExtension.ClearOnClick();
            buttonExtension.AddOnClick(Click);
        }
    }
    private void DisableClick()
    {
        selectableMark.SetActive(false);
        buttonExtension.ClearOnClick();
    }

    /// <summary>
    /// Without a callback the slot cannot be clicked and its selectable mark is hidden. A null
    /// talent that is unlocked hides the whole object. A null talent that is locked shows the
    /// unlock title. A locked talent shows only its name, and rawDes is left unchanged because
    /// tooltips are blocked anyway.
    /// </summary>
    public void Refresh(DataTalent dataTalent, bool unlock, Action<DataTalent> selectAction = null)
    {
        this.selectAction = selectAction;
        if (selectAction == null)
        {
            DisableClick();
        }
        else
        {
            EnableClick();
        }
        talentSlot.RefreshInfo(dataTalent, unlock);
        dataShipUnit = null;
        this.dataTalent = dataTalent;
        this.unlock = unlock;
        if (dataTalent == null)
        {
            if (unlock)
            {
                gameObject.SetActive(false);
            }
            else
            {
                talentName.text = LeanLocalization.GetTranslationText("TalentPanel/TalentUnlock");
                des.text = "";
            }
        }
        else
        {
            if (unlock)
            {
                talentName.text = LeanLocalization.GetTranslationText(dataTalent.Name);
                rawDes = TalentSlot.FormatDescription(LeanLocalization.GetTranslationText(dataTalent.Des), dataTalent);
                des.text = rawDes;
                // The text passes through number colouring and then keyword replacement.
                // ReplaceUnitInfo then reads the finished text, and a non-null result adds a
                // second tooltip.
                des.text = RareColor.ReplayceNumColor(des.text, RareColor.treasureNumColor);
                // The static keyword list is emptied before each replacement.
                KeyWord.dataKeyWords.Clear();
                des.text = KeyWord.ReplaceKeyWord(des.text);
                dataShipUnit = KeyWord.ReplaceUnitInfo(des);
            }
            else
            {
                talentName.text = LeanLocalization.GetTranslationText(dataTalent.Name);
                des.text = "";
            }
        }

    }

    public void SetUnlockLVDes(int limit)
    {
        talentSlot.SetUnlockLVDes(limit);
    }
}
