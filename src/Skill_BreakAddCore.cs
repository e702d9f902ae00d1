/// <summary>
/// On break, adds one to the core weight and a white colour weight. The preview hook does nothing.
/// </summary>
public class Skill_BreakAddCore : ShipUnitSkill, IBreak
{
    public void OnBreak()
    {
        Singleton<PowerManager>.Instance().powerCore.AddWeight(1);
        Singleton<PowerManager>.Instance().powerColorCore.AddWeight(new PowerColors(PowerColor.White));
        SkillTextFlowSpecial();
    }

    public void OnBreakPreview()
    {
    }
}
