/// <summary>
/// Adds args[1] to the talent global value keyed by args[0] when this treasure is added, and
/// subtracts it on removal. For example, with args[1] = 2 a value of 5 becomes 7, then 5 again.
/// </summary>
public class TS_AddTalentValue : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            int value = GetTalentGlobalValue(args[0]);
            value += args[1];
            SetTalentGlobalValue(args[0], value);
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        int value = GetTalentGlobalValue(args[0]);
        value -= args[1];
        SetTalentGlobalValue(args[0], value);
    }
}
