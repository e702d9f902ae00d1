/// <summary>
/// When this treasure is added, adds bounty event args[0] to the current wanted process.
/// </summary>
public class TS_CallForHelp : TreasureSkill, IAdd {
    public void OnAdd(ItemTreasure itemTreasure) {
        if (itemTreasure == this.itemTreasure) {
            Singleton<WantedManager>.Instance().wantedProcess.AddBountyEvent(args[0]);
        }
    }
}
