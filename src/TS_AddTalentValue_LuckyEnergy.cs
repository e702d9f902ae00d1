/// <summary>
/// Adjusts the talent global value keyed by args[0] by args[1], adding when this treasure is added
/// and subtracting on removal. It then refreshes each of the current pilot's talents whose data ID
/// equals args[0], treating each one as TA_LuckyEnergy.
/// </summary>
public class TS_AddTalentValue_LuckyEnergy : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            int value = GetTalentGlobalValue(args[0]);
            value += args[1];
            SetTalentGlobalValue(args[0], value);

            // The refresh is skipped when there is no current pilot, but the global value has
            // already changed by then.
            PlayerPilotData pilotData = Singleton<ShipDatasManager>.Instance().currentPilotData;
            if (pilotData != null)
            {
                foreach (TalentSkill ta in pilotData.talentSkills)
                {
                    if (ta.dataTalent.ID == args[0])
                    {
                        (ta as TA_LuckyEnergy).Refresh();
                    }
                }
            }
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        int value = GetTalentGlobalValue(args[0]);
        value -= args[1];
        SetTalentGlobalValue(args[0], value);

        PlayerPilotData pilotData = Singleton<ShipDatasManager>.Instance().currentPilotData;
        if (pilotData != null)
        {
            foreach (TalentSkill ta in pilotData.talentSkills)
            {
                if (ta.dataTalent.ID == args[0])
                {
                    (ta as TA_LuckyEnergy).Refresh();
                }
            }
        }
    }
}
