/// <summary>
/// When this treasure is added, adds args[0] days. If the vacation event panel exists and a
/// vacation is running, it also refreshes that panel's day display.
/// </summary>
public class TS_Days : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddDays(args[0]);
            var vacationEvent = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
            if (vacationEvent != null && VacationEventPanel.onVacation)
            {
                vacationEvent.RefreshDays();
            }
        }

    }
}
