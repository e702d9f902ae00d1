/*
 * Applies a random slot refit to one chosen unit that has power slots. It then reports the unit
 * and the refit in the next description and closes the panel. The class has no Check override.
 */
using System.Collections.Generic;
using Utils;
using Lean.Localization;

public class OC_SelectUnitRandomRefit : OptionContent
{
    SelectUnitPanel selectUnitPanel;
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, delegate (SelectUnitPanel panel)
        {
            panel.Init(Select, End, ToEventOver, ToEventCancel, option.des, 1, true);
            // Kept so End can close the panel itself.
            selectUnitPanel = panel;
        });
    }

    UnitData Select(UnitData unitData)
    {
        if (unitData.GetData().PowerSlot.Length == 0)
        {
            return null;
        }
        return unitData;
    }
    void End(List<UnitData> unitDatas)
    {
        // The random index is cast straight to SlotRefitType. The same value feeds both the refit
        // and its text, so the two always match.
        int index = UtilsClass.RandomRange(0, 7, "key_" + GetType().Name);
        UnitData.AddSlotRefit(unitDatas[0],(SlotRefitType) index);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(UnitData.GetRefitString((SlotRefitType)index)));
        selectUnitPanel.Close();
    }

}
