/*
 * Shop event options that each open the shop panel with their own stock generators. Every Do marks
 * the option as hung up and shows ShopPanel on the middle layer. Once the panel is ready, Do hands
 * it the class's GetShipUnits and GetTreasures methods plus ToEventOver, then hides the item tips
 * panel. The classes differ only in the arguments given to the random pickers: item count, the
 * three values in the slots the defaults fill from the Rare1, Rare2 and Rare3 settings, the
 * upgrade value, the unit tag and the final tag string.
 */
using System.Collections.Generic;
using UnityEngine;
using Tool.Database;
using Lean.Localization;
using Utils;

public class OC_Shop_NoRare1 : OptionContent
{
    public override void Do()
    {
        // This is set before the panel opens, and ToEventOver is passed into the panel rather than
        // called here.
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, panel =>
        {
            // The generators go in as delegates, so stock is produced when the panel invokes them,
            // not at this point.
            panel.Init(GetShipUnits, GetTreasures, ToEventOver);
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        });
    }

    private List<UnitData> GetShipUnits()
    {
        // The 0 sits in the slot other shops fill with shopUnitRare1, and the configured Rare2 and
        // Rare3 values are kept.
        return ShopGetShipUnits(RandomTypes.RandomDataShipUnitsByRare, Define.defineValue.shopUnitNum, 0, Define.defineValue.shopUnitRare2, Define.defineValue.shopUnitRare3, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit, null, null, "Shop(Spec)");
    }

    private List<DataTreasure> GetTreasures()
    {
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, 0, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure, "Shop(Spec)");
    }
}

public class OC_Shop_Rare1 : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, panel =>
        {
            panel.Init(GetShipUnits, GetTreasures, ToEventOver);
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        });
    }

    private List<UnitData> GetShipUnits()
    {
        // Passing 100, 0, 0 in the three rarity slots puts the whole value on the first slot;
        // Rare2 and Rare3 below do the same for the second and third slots.
        return ShopGetShipUnits(RandomTypes.RandomDataShipUnitsByRare, Define.defineValue.shopUnitNum, 100, 0, 0, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit, null, null, "Shop(Spec)");
    }

    private List<DataTreasure> GetTreasures()
    {
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, 100, 0, 0, null, CheckShopTreasure, "Shop(Spec)");
    }
}

public class OC_Shop_Rare2 : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, panel =>
        {
            panel.Init(GetShipUnits, GetTreasures, ToEventOver);
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        });
    }

    private List<UnitData> GetShipUnits()
    {
        return ShopGetShipUnits(RandomTypes.RandomDataShipUnitsByRare, Define.defineValue.shopUnitNum, 0, 100, 0, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit, null, null, "Shop(Spec)");
    }

    private List<DataTreasure> GetTreasures()
    {
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, 0, 100, 0, null, CheckShopTreasure, "Shop(Spec)");
    }
}

public class OC_Shop_Rare3 : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, panel =>
        {
            // Only this class and OC_Shop_Support pass the longer Init form: 0, 0, 0.5f, a price
            // type and two banner paths. The other shops use the short form.
            panel.Init(GetShipUnits, GetTreasures, ToEventOver, 0, 0, 0.5f, null, null,ShopPriceType.Normal, "ShopPanel/Banner/RareLeft_1", "ShopPanel/Banner/RareRight_1");
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        });
    }

    private List<UnitData> GetShipUnits()
    {
        // Stock is two fewer than the configured count for both units and treasures; e.g. a
        // shopUnitNum of 6 rolls 4 units.
        return ShopGetShipUnits(RandomTypes.RandomDataShipUnitsByRare, Define.defineValue.shopUnitNum - 2, 0, 0, 100, Define.defineValue.shopUpgradeRate, ShipUnitTag.NoLimit, null, null, "Shop(Spec)");
    }

    private List<DataTreasure> GetTreasures()
    {
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum - 2, 0, 0, 100, null, CheckShopTreasure, "Shop(Spec)");
    }
}

public class OC_Shop_Support : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, panel =>
        {
            panel.Init(GetShipUnits, GetTreasures, ToEventOver, 2, 0, 0.5f, null, null, ShopPriceType.Normal, "ShopPanel/Banner/OffLeft_1", "ShopPanel/Banner/OffRight_1");
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        });
    }

    private List<UnitData> GetShipUnits()
    {
        // This calls RandomDataShipUnitsByRare directly instead of going through ShopGetShipUnits,
        // and it limits units with ShipUnitTag.Support.
        return RandomTypes.RandomDataShipUnitsByRare(Define.defineValue.shopUnitNum, Define.defineValue.shopUnitRare1, Define.defineValue.shopUnitRare2, Define.defineValue.shopUnitRare3, Define.defineValue.shopUpgradeRate, ShipUnitTag.Support, null, null, "Shop(Spec)");
    }

    private List<DataTreasure> GetTreasures()
    {
        // Treasures here use the defined rates and the "Shop(B)" tag, the same as in
        // OC_Shop_Upgraded.
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure, "Shop(B)");
    }
}

public class OC_Shop_Upgraded : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ShopPanel>(FilePath.shopPanel, UI_Layer.Middle, panel =>
        {
            panel.Init(GetShipUnits, GetTreasures, ToEventOver);
            Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        });
    }
    private List<UnitData> GetShipUnits()
    {
        // 1f replaces shopUpgradeRate in the upgrade slot, and the tag string is "Shop(A)" instead
        // of "Shop(Spec)".
        return ShopGetShipUnits(RandomTypes.RandomDataShipUnitsByRare, Define.defineValue.shopUnitNum, Define.defineValue.shopUnitRare1, Define.defineValue.shopUnitRare2, Define.defineValue.shopUnitRare3, 1f, ShipUnitTag.NoLimit, null, null, "Shop(A)");
    }

    private List<DataTreasure> GetTreasures()
    {
        return RandomTypes.RandomDataTreasuresByRare(Define.defineValue.shopTreasureNum, Define.defineValue.shopTreasureRare1, Define.defineValue.shopTreasureRare2, Define.defineValue.shopTreasureRare3, null, CheckShopTreasure, "Shop(B)");
    }
}
