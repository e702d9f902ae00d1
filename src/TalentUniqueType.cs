/// <summary>
/// Talents that other code names by ID: the value is the talent's DataTalent.ID, used for
/// exclusion lists and for the EventName.talentTrigger + ID event.
/// </summary>
public enum TalentUniqueType
{
    King = 50055,
    Aftermost = 50056,
    OffGuard = 50057,
}
