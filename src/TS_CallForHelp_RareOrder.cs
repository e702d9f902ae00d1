/// <summary>
/// When this treasure is added, adds bounty event args[0] to the wanted process. If process
/// statistics exist, it also records treasure 5050 as shown.
/// </summary>
public class TS_CallForHelp_RareOrder : TreasureSkill, IAdd {
    public void OnAdd(ItemTreasure itemTreasure) {
        if (itemTreasure == this.itemTreasure) {
            Singleton<WantedManager>.Instance().wantedProcess.AddBountyEvent(args[0]);
            if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.processStatistics != null) {
                Singleton<WantedManager>.Instance().wantedProcess.processStatistics.treasuresShowed.Add(5050);
            }
        }
    }
}
