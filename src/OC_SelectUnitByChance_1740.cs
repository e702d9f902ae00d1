/*
 * Upgrades chosen units, each with a chance set by args[0]. Check needs a draw of three
 * upgradeable units to return three. Do opens the change panel sized 2 plus the upgrade limit.
 * Change previews a level-up, and OverHandle decides each outcome once the player finishes.
 */
using System;
using System.Collections.Generic;
using Utils;

public class OC_SelectUnitByChance_1740 : OptionContent
{
    public override bool Check()
    {
        // The draw runs twice, once for the null test and once for the count.
        if (GetRandomUpgradeableUnits(3, null, "poll_shipunit_default")==null|| GetRandomUpgradeableUnits(3, null, "poll_shipunit_default").Count<3)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, delegate (ChangeUnitPanel panel)
        {
            panel.Init(Change, ToEventOver, ToEventCancel,option.des, 2+Define.defineValue.upgradeLimit, true);
            panel.overAction = OverHandle;
        });
    }
    UnitData Change(UnitData unitData)
    {
        // A clone is raised, so the real unit stays untouched; null if it cannot level up.
        UnitData u = UnitData.Clone(unitData);
        if (!u.LvUp())
        {
            return null;
        }
        return u;
    }
    void OverHandle(List<UnitData> inputs, List<UnitData> outputs, List<UnitSelectSlot> slots)
    {
        List<UnitData> outs = new List<UnitData>();
        List<UnitData> ins = new List<UnitData>();
        for (int i = 0; i < inputs.Count; i++)
        {
            // An upgrade is kept when the roll exceeds args[0]. With args[0]=30, a roll of 31
            // keeps it, while 30 reverts it: the input is put back as the output and the slot's
            // input is cleared.
            if (args[0]<UtilsClass.RandomRange(0,100,"key_" + GetType().Name))
            {
                outs.Add(outputs[i]);
            }
            else
            {
                ins.Add(inputs[i]);
                outputs[i] = inputs[i];
                slots[i].unitDataInput = null;
            }

        }
        // option.jumpID grows by the number of kept upgrades, so 2 of 3 kept adds 2.
        option.jumpID+=outs.Count;
        // Names of reverted units go into the description before those of upgraded ones.
        for (int i = 0; i < ins.Count; i++)
        {
            AddNextDesTranslatedRalace(Lean.Localization.LeanLocalization.GetTranslationText(ins[i].GetData().Name), RareColor.GetColorByRare(ins[i].GetData().Rare));
        }
        for (int i = 0;i< outs.Count;i++)
        {
            AddNextDesTranslatedRalace(Lean.Localization.LeanLocalization.GetTranslationText(outs[i].GetData().Name), RareColor.GetColorByRare(outs[i].GetData().Rare));
        }
    }
}
