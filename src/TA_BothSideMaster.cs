/*
 * Turns coins gained into bounty events. Each coin added raises the count, and each time the count
 * reaches the threshold, bounty event 300 is added and the threshold is subtracted.
 */
using Tool.Database;

public class TA_BothSideMaster : TalentSkill, IAddCoin
{
    public override void Init(ShipData shipData, Talent talent, DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        // Hooks count changes to the progress text, then runs Check so that a saved count already
        // at the threshold pays out at once.
        SignProcessText();
        Check();
    }

    public void OnAddCoin(int addNum)
    {
        count.Value += addNum;

        Check();
    }

    /// <summary>
    /// The threshold is args[0] unless this talent ID has a nonzero global value. Example:
    /// threshold 5 and count 12 add one event (count 7), recurse, add another (count 2), then
    /// blink. countLimit mirrors the threshold for the text.
    /// </summary>
    public void Check()
    {
        var defaultValue = args[0];
        var value = GetTalentGlobalValue(dataTalent.ID);
        if (value != 0)
        {
            defaultValue = value;
        }

        if (count.Value >= defaultValue)
        {
            AddBountyEvent(300);
            count.Value -= defaultValue;
            if (count.Value >= defaultValue)
                Check();
            else
                Blink();
        }

        if (countLimit.Value != defaultValue) countLimit.Value = defaultValue;
    }
}
