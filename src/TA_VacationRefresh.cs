/*
 * Turns on the global vacation refresh flag. While the vacation event panel exists and a vacation
 * is in progress, it also refreshes the panel's refresh button. This happens at process init, but
 * only if the wanted process is already initialized, and again at each vacation start.
 */
using UnityEngine;
using Utils;

public class TA_VacationRefresh : TalentSkill, IVacationStart, IProcessInited
{
    public void OnProcessInited()
    {
        if (!Singleton<WantedManager>.Instance().wantedProcess.inited)
        {
            return;
        }
        Define.defineValue.vacationRefresh = true;
        VacationEventPanel eventPanel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        if (eventPanel != null && VacationEventPanel.onVacation)
        {
            eventPanel.RefreshRefreshButton();
        }
    }

    public void OnVacationStart()
    {
        Define.defineValue.vacationRefresh = true;
        VacationEventPanel eventPanel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        if (eventPanel != null && VacationEventPanel.onVacation)
        {
            eventPanel.RefreshRefreshButton();
        }
    }
}
