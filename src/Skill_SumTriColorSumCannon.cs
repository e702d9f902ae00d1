/*
 * Sums and tri-colour triggers both fire the Buff_Times buff cached at init, through
 * OnTriggerEffectByOther or its preview variant, and do nothing when the unit has no such buff. A
 * click instead loads args[0] extra power and shows the skill text.
 */
using UnityEngine;

/// <summary>
/// 聚炮：聚火（已压缩为倍生）：吸收自身和右侧一位相邻炮灰，如果不同时为任何色，则力量X2
/// </summary>
public class Skill_SumTriColorSumCannon : ShipUnitSkill, ISum, ITriColor, ITimes, IClick
{
    private Buff_Times buff;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        // The buff is looked up only once here, so a Buff_Times added after init is not seen by Do
        // or DoPreview.
        buff = this.GetBuff<Buff_Times>();
    }

    private void Do()
    {
        if (buff == null)
        {
            return;
        }

        buff.OnTriggerEffectByOther();
    }

    private void DoPreview()
    {
        if (buff == null)
        {
            return;
        }

        buff.OnTriggerEffectByOtherPreview();
    }


    public void OnSum()
    {
        Do();
    }

    public void OnSumPreview()
    {
        DoPreview();
    }

    public void OnTriColor()
    {
        Do();
    }

    public void OnTriColorPreview()
    {
        DoPreview();
    }

    public void OnClick()
    {

        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));

        SkillTextFlow();
    }


    public void OnClickPreview()
    {
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }
}
