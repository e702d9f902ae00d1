/*
 * Adds one to Define.defineValue.raceDaysSubDays when its treasure is added and subtracts one on
 * removal. Each time it refreshes the vacation panel's days, if the panel exists and onVacation is
 * set. Each copy adds its own day.
 */
using UnityEngine;
using Tool.Database;

/// <summary>
/// 与IRaceDaysSub不同的是，该技能可以叠加使用
/// </summary>
public class TS_RaceDaysOff : TreasureSkill,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            Define.defineValue.raceDaysSubDays += 1;
        }

        // The refresh sits outside the check, so it runs on every OnAdd call, including calls for
        // other treasures.
        var panel = UIManager.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        if (panel != null && VacationEventPanel.onVacation)
        {
            panel.RefreshDays();
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();

        Define.defineValue.raceDaysSubDays -= 1;

        var panel = UIManager.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        if (panel != null && VacationEventPanel.onVacation)
        {
            panel.RefreshDays();
        }
    }




}
