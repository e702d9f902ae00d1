
/// <summary>
/// Reacts to healing on the player ship, to HP lost over an event, and to a few treasures. count
/// holds a snapshot of the ship's HP, taken when an event or bounty event starts, and OnEventOver
/// compares it with the current HP.
/// </summary>
public class PM_10001 : PilotMono, IHealDamage_Normal, IEventStart, IEventBountyStart, IEventOver, IAdd
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10001/Init_1", "PilotMono/10001/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10001/Idle_1", "PilotMono/10001/Idle_2", "PilotMono/10001/Idle_3");
    }

    public void OnHealDamage_Normal(ShipData shipData, int heal)
    {
        // Heals on other ships are ignored, and only the current player ship's data triggers a
        // line.
        if (shipData != Singleton<ShipDatasManager>.Instance().currentPlayerShipData)
        {
            return;
        }

        Say("PilotMono/10001/TriggerTalent_1", "PilotMono/10001/TriggerTalent_2", "PilotMono/10001/TriggerTalent_3");
    }

    public void OnEventStart(EventGroupItem eventGroupItem)
    {
        count = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP;
    }

    public void OnEventBountyStart(int id)
    {
        count = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP;
    }

    public void OnEventOver()
    {
        // Fires when 8 or more HP was lost since the snapshot. 30 at start and 21 now gives 9,
        // which speaks; 30 and 23 gives 7, which does not. Healing during the event lowers the
        // difference.
        if (count - Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP >= 8)
        {
            Say("PilotMono/10001/EventDamage");
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Any of these five treasure IDs gives the same line.
        if(itemTreasure.treasureID == 3021 ||
            itemTreasure.treasureID == 3022 ||
            itemTreasure.treasureID == 3014 ||
            itemTreasure.treasureID == 3015 ||
            itemTreasure.treasureID == 4018)
        {
            Say("PilotMono/10001/GetTreasure");
        }
    }
}
