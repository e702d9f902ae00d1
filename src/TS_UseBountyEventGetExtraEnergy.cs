/*
 * Counts finished bounty events and, at the next battle start, creates two powers for each counted
 * event; two events give four powers. The count resets when the battle ends.
 */
using UnityEngine;

public class TS_UseBountyEventGetExtraEnergy : TreasureSkill, IBountyEventFinished, IBattleStart, IBattleEnd
{
    public void OnBattleEnd()
    {
        count.Value = 0;
    }

    public void OnBattleStart()
    {
        if (count.Value > 0)
        {
            for (int i = 0; i < count.Value * 2; i++)
            {
                CreatePower();
            }
            Blink();
        }
    }

    public void OnBountyEventFinished()
    {
        count.Value += 1;
        Blink();
    }
}
