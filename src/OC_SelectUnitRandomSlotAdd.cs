/*
 * Adds a random refit, cast from RandomRange(0, 3), to a chosen unit that can take one. Check
 * fills the shared add list with the single value 0 and looks for any refitable player unit.
 * Select applies the same test to each candidate.
 */
using System.Collections.Generic;
using Utils;
using Lean.Localization;

public class OC_SelectUnitRandomSlotAdd : OptionContent
{
    /// <summary>
    /// Check rebuilds this list on every call and Select reads it, so it is empty until Check has
    /// run.
    /// </summary>
    List<int> add = new List<int>();
    SelectUnitPanel selectUnitPanel;
    public override bool Check()
    {
        add.Clear();
        add.Add(0);
        foreach (var item in UnitData.GetPlayerUnits())
        {
            if (UnitData.CheckSlotRefitable(item, add))
            {
                return true;
            }
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, delegate (SelectUnitPanel panel)
        {
            panel.Init(Select, SelectOver, ToEventOver, ToEventCancel, option.des, 1, true);
            selectUnitPanel = panel;
        });
    }

    UnitData Select(UnitData unitData)
    {
        if (UnitData.CheckSlotRefitable(unitData, add))
        {
            return unitData;
        }
        return null;
    }
    void SelectOver(List<UnitData> unitDatas)
    {
        foreach (var item in unitDatas)
        {
            // A new draw is made per selected unit, so several picks could each get a different
            // refit.
            int index = UtilsClass.RandomRange(0, 3, "key_" + GetType().Name);
            UnitData.AddSlotRefit(item, (SlotRefitType)index);
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(item.GetData().Name), RareColor.GetColorByRare(item.GetData().Rare));
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(UnitData.GetRefitString((SlotRefitType)index)));
        }
    }

}
