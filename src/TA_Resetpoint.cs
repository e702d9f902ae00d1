/// <summary>
/// On process init, sets the resetPoint flag and removes event 2360 from the event pool. If the
/// inventory panel exists, it refreshes its core panel's reset point display.
/// </summary>
public class TA_Resetpoint : TalentSkill, IProcessInited
{
	public void OnProcessInited()
	{
		Define.defineValue.resetPoint = true;
		Singleton<WantedManager>.Instance().wantedProcess.eventPool.Remove(2360);
		InventoryPanel panel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
		if (panel != null)
		{
			panel.corePanel.RefreshResetPoint();
		}
	}
}
