/// <summary>
/// On process init, adds one to vacationDaysExtra and sets vacationDaysSave. Mid-run during an open
/// vacation, it also increments currentDays.
/// </summary>
public class TA_Traveler : TalentSkill, IProcessInited
{
	public void OnProcessInited()
	{
		Define.defineValue.vacationDaysExtra++;
		Define.defineValue.vacationDaysSave = true;
		if (Singleton<WantedManager>.Instance().wantedProcess.inited && Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel) != null && VacationEventPanel.onVacation)
		{
			Singleton<WantedManager>.Instance().wantedProcess.currentDays++;
		}
	}
}
