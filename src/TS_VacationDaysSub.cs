/*
 * Raises the vacation day reduction setting by one when added and lowers it when removed. Each
 * time, it refreshes the vacation panel's day display if a vacation is in progress. Neither path
 * changes the current day count directly.
 */
using UnityEngine;

public class TS_VacationDaysSub : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Define.defineValue.vacationDaysSub++;
            var panel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
            if (panel != null && VacationEventPanel.onVacation)
            {
                panel.RefreshDays();
            }
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        Define.defineValue.vacationDaysSub--;
        var panel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        if (panel != null && VacationEventPanel.onVacation)
        {
            panel.RefreshDays();
        }
    }
}
