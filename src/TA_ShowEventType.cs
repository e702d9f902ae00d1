/// <summary>
/// Raises extraShowEventNum by 10 on process init. If the vacation map is open, it tags each shown
/// button whose showID is 0 and then fires afterShowTag.
/// </summary>
public class TA_ShowEventType : TalentSkill, IProcessInited
{
	public void OnProcessInited()
	{
		Define.defineValue.extraShowEventNum += 10;
		VacationEventPanel panel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
		if (panel != null && VacationEventPanel.onVacation)
		{
			foreach (VacationButtonPanel showButton in panel.vacationMapPanel.showButtons)
			{
				if (showButton.eventGroupItem.showID == 0)
				{
					panel.vacationMapPanel.ShowTag(showButton, showButton.data);
				}
			}
			Singleton<EventCenter>.Instance().EventTrigger(EventName.afterShowTag);
		}
	}
}
