/// <summary>
/// Each charge creates args[0] power in each of three colors (white, blue and purple); the preview
/// creates the same amounts through preview calls.
/// </summary>
public class Skill_DoubleCoreGenerate : ShipUnitSkill, ICharge
{
    public void OnCharge()
    {
        CreatePower(args[0], PowerColor.White);
        CreatePower(args[0], PowerColor.Blue);
        CreatePower(args[0], PowerColor.Purple);
        SkillTextFlow();
    }

    public void OnChargePreview()
    {
        CreatePowerPreview(args[0], PowerColor.White);
        CreatePowerPreview(args[0], PowerColor.Blue);
        CreatePowerPreview(args[0], PowerColor.Purple);
    }
}
