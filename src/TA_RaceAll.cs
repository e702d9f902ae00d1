/// <summary>
/// On process init, sets the current pilot's race to Race.All. If the wanted process is already
/// running and the vacation panel is on vacation, it also refreshes that panel's days.
/// </summary>
public class TA_RaceAll : TalentSkill, IProcessInited
{
	public void OnProcessInited()
	{
		if (Singleton<ShipDatasManager>.Instance().currentPilotData.race != Race.All)
		{
			Singleton<ShipDatasManager>.Instance().currentPilotData.race = Race.All;
		}
		if (Singleton<WantedManager>.Instance().wantedProcess.inited)
		{
			VacationEventPanel panel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
			if (panel != null && VacationEventPanel.onVacation)
			{
				panel.RefreshDays();
			}
		}
	}
}
