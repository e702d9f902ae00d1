/*
 * When its own treasure is added, it raises the global talent value keyed by args[0] by args[1],
 * then fires the talentTrigger event combined with 50052.
 */
using UnityEngine;
using Tool.Database;


public class TS_Nitpick : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            var value = GetTalentGlobalValue(args[0]);
            value += args[1];
            SetTalentGlobalValue(args[0], value);

            Singleton<EventCenter>.Instance().EventTrigger(EventName.talentTrigger + 50052);
        }
    }
}
