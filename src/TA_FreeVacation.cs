/*
 * Rolls at each event start. On success, the event's day count is stored in num. When the event
 * ends, that many days are added back, a tip is shown, the talent blinks and num resets. A failed
 * roll stores 0, so nothing is given back.
 */
using Utils;

public class TA_FreeVacation : TalentSkill, IEventOver, IEventStart
{
    public void OnEventOver()
    {
        if (num.Value > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddDays(num.Value);
            Singleton<UIManager>.Instance().ShowTips("Talent/FreeVacation");
            Blink();
            num.Value = 0;
        }
    }

    public void OnEventStart(EventGroupItem eventGroupItem)
    {
        // The roll between 0 and 100 succeeds when it is at or below args[0].
        if (UtilsClass.RandomRange(0, 100, "key_" + GetType().Name) <= args[0])
        {
            num.Value = VacationButtonPanel.GetDataDays(eventGroupItem);
        }
        else
        {
            num.Value = 0;
        }
    }
}
