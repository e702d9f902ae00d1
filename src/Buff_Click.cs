/// <summary>
/// A buff the player triggers by clicking its unit (Buff_Use, Buff_Times). ShipUnitSkill.Clicked
/// and ClickedPreview check CheckClickable or CheckClickablePreview and then call OnTrigger or
/// OnTriggerPreview, which run the skill's IClick effect on the committed or the preview values.
/// </summary>
public abstract class Buff_Click : Buff
{
    /// <summary>
    /// Set by the skill while its click has a target or a cost it can pay; a unit that is not
    /// useable cannot be clicked.
    /// </summary>
    public bool useable = true;
    /// <summary>
    /// useable as it stood when the running preview started.
    /// </summary>
    public bool useablePreview = true;
    /// <summary>
    /// When several click buffs fire at the same moment, lower orders go first.
    /// </summary>
    public int sameTimeOrder;

    public abstract bool CheckClickable();

    public abstract bool CheckClickablePreview();

    /// <summary>
    /// Runs the click effect; false when the buff refuses it.
    /// </summary>
    public abstract bool OnTrigger();

    public abstract bool OnTriggerPreview();

    protected override void PreviewStart()
    {
        base.PreviewStart();
        useablePreview = useable;
    }
}
