/*
 * Has the player pick two units without slot rares and gives a clone of one of them, chosen at
 * random, as a new item. Check needs at least two such units, Select admits only those, and
 * SelectOver does the draw.
 */
using System.Collections.Generic;
using Utils;

public class OC_SelectTwoUnitRandomOneToOther : OptionContent
{
    public override bool Check()
    {
        List<UnitData> temp = UnitData.GetPlayerUnits();
        int index = 0;
        foreach (var item in temp)
        {
            if (UnitData.GetSlotsRares(item).Count == 0)
            {
                index++;
            }
        }
        if (index >= 2)
        {
            return true;
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, delegate (SelectUnitPanel panel)
        {
            panel.Init(Select, SelectOver, ToEventOver, ToEventCancel, option.des, 2,true);
        });
    }

    UnitData Select(UnitData unitData)
    {
        if (UnitData.GetSlotsRares(unitData).Count == 0)
        {
            return unitData;
        }
        return null;
    }
    void SelectOver(List<UnitData> unitDatas)
    {
        // A result of 0 clones the first pick, and any other result clones the second. The picked
        // units stay as they are; only the clone goes to ItemManager.
        if (UtilsClass.RandomRange(0, 2, "key_" + GetType().Name)==0)
        {
            UnitData unitData = UnitData.Clone(unitDatas[0]);
            Singleton<ItemManager>.Instance().AddItem(unitData);
        }
        else
        {
            UnitData unitData = UnitData.Clone(unitDatas[1]);
            Singleton<ItemManager>.Instance().AddItem(unitData);
        }
    }
}
