/// <summary>
/// Raises the talent global value keyed by args[0] by args[1] when this treasure is added, and
/// lowers it by the same amount on removal. It then has the current pilot's talent with that ID
/// redraw its circle. Removal subtracts for each copy, so a value of 2 with args[1] = 1 becomes 3
/// and returns to 2.
/// </summary>
public class TS_Circle : TreasureSkill, IAdd {
    public void OnAdd(ItemTreasure itemTreasure) {
        if (itemTreasure == this.itemTreasure) {
            int value = GetTalentGlobalValue(args[0]);
            value += args[1];
            SetTalentGlobalValue(args[0], value);
            /// 刷新 添加的那块内容
            PlayerPilotData playerPilotData = Singleton<ShipDatasManager>.Instance().currentPilotData;
            if (playerPilotData != null) {
                // Only the first talent with that ID is refreshed, because the loop returns after
                // it.
                foreach (var item in playerPilotData.talentSkills) {
                    if (item.dataTalent.ID == args[0]) {
                        (item as TA_DrawACircle).RefreshCircle();
                        return;
                    }
                }
            }
        }
    }

    public override void OnRemove() {
        base.OnRemove();
        int value = GetTalentGlobalValue(args[0]);
        value -= args[1];
        SetTalentGlobalValue(args[0], value);
        PlayerPilotData playerPilotData = Singleton<ShipDatasManager>.Instance().currentPilotData;
        if (playerPilotData != null) {
            foreach (var item in playerPilotData.talentSkills) {
                if (item.dataTalent.ID == args[0]) {
                    (item as TA_DrawACircle).RefreshCircle();
                    return;
                }
            }
        }
    }
}
