/*
 * Raises the extra vacation days setting by one when added and lowers it when removed. If a
 * vacation is in progress and its panel exists, adding also gives the current process one more day
 * and refreshes the panel; removing changes only the setting.
 */
using UnityEngine;

public class TS_VacationDaysMore : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Define.defineValue.vacationDaysExtra++;
            var panel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
            if (panel != null && VacationEventPanel.onVacation)
            {
                Singleton<WantedManager>.Instance().wantedProcess.AddDays(1);
                panel.RefreshDays();
            }
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        Define.defineValue.vacationDaysExtra--;
    }
}
