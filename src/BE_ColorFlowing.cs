/*
 * The first slot use, latched through num, adds that slot's color to every energy in hand except
 * the one being dragged. The preview path does the same over the preview hand, with its own latch
 * in numPreview. Once num is set, the next turn init closes the event panel.
 */
using static Define;

/// <summary>
/// 一旦有一个卡槽到位，则其余放入的能源都带本色
/// </summary>
public class BE_ColorFlowing : BattleEventSkill , IPlayerTurnInit, IColorSlotUse
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<int, EnergyData>(EventName.colorSlotListUse, OnColorSlotUse);
        Singleton<EventCenter>.Instance().AddEventListener<int, EnergyDataPreview>(EventName.colorSlotListUsePreview, OnColorSlotUsePreview);
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<int, EnergyData>(EventName.colorSlotListUse, OnColorSlotUse);
        Singleton<EventCenter>.Instance().RemoveEventListener<int, EnergyDataPreview>(EventName.colorSlotListUsePreview, OnColorSlotUsePreview);
    }

    public void OnColorSlotUse(int slotRare, EnergyData energyData)
    {
        // num acts as a one-shot flag: later slot uses return here, so only the first slot's color
        // spreads.
        if (num.Value == 1) return;
        num.Value = 1;
        foreach(EnergyData ed in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            // The slot rarity is cast straight to PowerColor, so the color added is the enum value
            // equal to slotRare.
            if (ed.powerController != PowerController.draggingPowerController)
                ed.AddColor((PowerColor)slotRare);
        }
    }

    public void OnColorSlotUsePreview(int slotRare, EnergyDataPreview energyDataPreview)
    {
        if (numPreview.Value == 1) return;
        numPreview.Value = 1;
        foreach (EnergyDataPreview ed in Singleton<PowerManager>.Instance().GetHandPowersPreview())
        {
            // Previews with no backing energy are always included, while ones backed by the
            // dragged energy are skipped.
            if (ed.energyData == null || ed.energyData != null && ed.energyData.powerController != PowerController.draggingPowerController)
                ed.AddColor((PowerColor)slotRare);
        }
    }

    public void OnPlayerTurnInit()
    {
        if (num.Value == 1)
        {
            SetOver();
        }
    }
}
