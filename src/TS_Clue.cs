/// <summary>
/// When this treasure is added, adds clue args[0] through the wanted manager.
/// </summary>
public class TS_Clue : TreasureSkill, IAdd {

    public void OnAdd(ItemTreasure itemTreasure) {
        if (this.itemTreasure != itemTreasure) {
            return;
        }
        Singleton<WantedManager>.Instance().AddClue(args[0]);
    }
}
