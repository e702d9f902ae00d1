/*
 * A candidate slot for TalentSelectPanel. It always draws the icon as unlocked, fills in the name
 * and the formatted description, and passes a click to the callback only when canSelect is true.
 * Tooltips open on pointer enter and close on exit, with no touchscreen branch.
 */
using Lean.Localization;
using System;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class TalentSlotAndDesSelect : MonoBehaviour
{
    public TalentSlot talentSlot;

    public TextMeshProUGUI talentName;
    public TextMeshProUGUI des;
    public Image baseSprite;
    public ButtonExtension buttonExtension;
    private string rawDes;
    private DataShipUnit dataShipUnit;
    private RectTransform rect;
    private DataTalent dataTalent;
    private Action<DataTalent> action;
    private bool canSelect; // 可选择的

    void Awake()
    {
        buttonExtension.AddPointEnter(PointEnter);
        buttonExtension.AddPointExit(PointExit);
        // Click is registered once here, and Refresh only swaps the callback, so handlers never
        // stack.
        buttonExtension.AddOnClick(Click);
        rect = GetComponent<RectTransform>();
    }

    void Click()
    {
        if (!canSelect) return;
        if (action != null)
            action(dataTalent);
    }

    private void PointEnter()
    {
        if (dataTalent == null) return;
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            panel.CreateTip(rawDes, ShowDir.left, transform);
            if (dataShipUnit != null) 
                panel.CreateTip(dataShipUnit, ShowDir.left, transform);
            panel.SetPos(transform.position, rect,2);
        });
    }

    public void PointExit()
    {
        if (dataTalent == null) return;
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
    public void Refresh(DataTalent dataTalent, bool canSelect, Action<DataTalent> action)
    {
        // A null talent hides the slot and returns early, so the earlier talent, callback and
        // canSelect values stay in place.
        if (dataTalent == null)
        {
            gameObject.SetActive(false);
            return;
        }
        this.canSelect = canSelect;
        this.action = action;
        talentSlot.RefreshInfo(dataTalent, true);
        dataShipUnit = null;
        this.dataTalent = dataTalent;
        talentName.text = LeanLocalization.GetTranslationText(dataTalent.Name);
        rawDes = TalentSlot.FormatDescription(LeanLocalization.GetTranslationText(dataTalent.Des), dataTalent);
        des.text = rawDes;
        // Uses the same colouring, keyword and unit steps as TalentSlotAndDes.Refresh, so both
        // slot types show the description the same way.
        des.text = RareColor.ReplayceNumColor(des.text, RareColor.treasureNumColor);
        KeyWord.dataKeyWords.Clear();
        des.text = KeyWord.ReplaceKeyWord(des.text);
        dataShipUnit = KeyWord.ReplaceUnitInfo(des);
    }
}
