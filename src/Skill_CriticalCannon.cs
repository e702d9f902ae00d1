/// <summary>
/// On countdown, adds a power-rate buff source and switches to the crit sprite. Clearing the load
/// resets the flag, and InitControllerAfter picks the sprite from isCrit.
/// </summary>
public class Skill_CriticalCannon : ShipUnitSkill, ICountDown, IClearLoadEnd
{
    [CopyThis] private bool isCrit;

    public override void InitControllerAfter()
    {
        if (isCrit)
        {
            ChangeSprite("Sprites/Units/cannon_crit_active");
        }
        else
        {
            ChangeSprite("Sprites/Units/cannon_crit");
        }
    }

    public void OnClearLoadEnd()
    {
        isCrit = false;
        InitControllerAfter();
    }

    public void OnCountDown()
    {
        shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();
        isCrit = true;
        InitControllerAfter();
        SkillTextFlowSpecial();
    }
}
