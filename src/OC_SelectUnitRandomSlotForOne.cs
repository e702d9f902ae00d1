/*
 * Lets the player pick units that have power slots and fewer than six slot rares. One of the
 * picks, chosen at random, then gets a random refit, and the panel is closed.
 */
using System.Collections.Generic;
using Utils;
using Lean.Localization;

public class OC_SelectUnitRandomSlotForOne : OptionContent
{
    SelectUnitPanel selectUnitPanel;
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, delegate (SelectUnitPanel panel)
        {
            panel.Init(Select, End, ToEventOver, ToEventCancel, option.des, 3, true);
            selectUnitPanel = panel;
        });
    }

    UnitData Select(UnitData unitData)
    {
        if (unitData.GetData().PowerSlot.Length == 0)
        {
            return null;
        }
        // Six or more slot rares rules a unit out, so 5 passes and 6 returns null.
        if (UnitData.GetSlotsRares(unitData).Count>=6)
        {
            return null;
        }
        return unitData;
    }
    void End(List<UnitData> unitDatas)
    {
        // Both draws use the same key, and the unit draw comes before the refit draw.
        UnitData u = unitDatas.GetRandom("key_" + GetType().Name);
        int index = UtilsClass.RandomRange(0, 3, "key_" + GetType().Name);
        UnitData.AddSlotRefit(u, (SlotRefitType)index);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(u.GetData().Name), RareColor.GetColorByRare(u.GetData().Rare));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(UnitData.GetRefitString((SlotRefitType)index)));
        // selectUnitPanel is the reference saved in Do's callback.
        selectUnitPanel.Close();
    }

}
