/*
 * On each power change, every battle result line is scanned. Where the player's total exceeds 21,
 * the opposing cannons on that line fall asleep; where the enemy's total exceeds 21, this ship's
 * own cannons on that line do. Only units without a Buff_Sleep get one, with its count raised by
 * one. Outside preview these buffs are real and give feedback; while previewing, the same rules
 * only raise the preview count.
 */
using UnityEngine;

public class Skill_Clear21 : ShipUnitSkill, IPowerChange
{
    
    /// <summary>
    /// Set when any unit was put to sleep in this pass, and reset at the start of each real pass.
    /// </summary>
    private bool check = false;
    /// <summary>
    /// Set when one of this ship's own cannons was put to sleep; nothing in this class sets it back
    /// to false.
    /// </summary>
    private bool checkEnemy = false;
    public void OnPowerChange()
    {
        if (!PreviewManager.Instance().isPreviewing)
        {
            check = false;
            foreach (var item in BattleManager.Instance().battleResultInfos)
            {
                if (item.Value.playerTotal > 21)
                {
                    foreach (var element in GetOppositeCannonsByLine(item.Value.playerLine))
                    {
                        // Units already asleep are skipped, so running again on the same totals
                        // adds no further sleep.
                        if (element.GetBuff<Buff_Sleep>() == null)
                        {
                            element.AddBuff<Buff_Sleep>().count.Value += 1;
                            check = true;
                        }
                    }
                }
                if (item.Value.enemyTotal > 21)
                {
                    foreach (var element in GetShipCannonsByLine(item.Value.enemyLine))
                    {
                        if (element.GetBuff<Buff_Sleep>() == null)
                        {
                            element.AddBuff<Buff_Sleep>().count.Value += 1;
                            check = true;
                            checkEnemy = true;
                        }
                    }
                }

            }
            // Any sleep shows the skill text, but the yells depend on checkEnemy.
            if (check)
            {
                if (checkEnemy)
                {
                    this.Yell("CustomYell/805_1", "CustomYell/805_2", "CustomYell/805_3");
                   
                }
                this.SkillTextFlow();
            }
        }
        else
        {
            // Mirrors the real branch but writes countPreview through AddBuffPreview and gives no
            // yell or text. The real Buff_Sleep still decides which units are skipped.
            foreach (var item in BattleManager.Instance().battleResultInfos)
            {
                if (item.Value.playerTotal > 21)
                {
                    foreach (var element in GetOppositeCannonsByLine(item.Value.playerLine))
                    {
                        if (element.GetBuff<Buff_Sleep>() == null)
                        {
                            element.AddBuffPreview<Buff_Sleep>().countPreview.Value += 1;
                          
                        }
                    }
                }
                if (item.Value.enemyTotal > 21)
                {
                    foreach (var element in GetShipCannonsByLine(item.Value.enemyLine))
                    {
                        if (element.GetBuff<Buff_Sleep>() == null)
                        {
                            element.AddBuffPreview<Buff_Sleep>().countPreview.Value += 1;
                         
                        }
                    }
                }

            }
        }
    }
}
