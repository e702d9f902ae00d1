/*
 * Deals damage to the opposing controller equal to each rise in this unit's total stored power.
 * last and lastPreview hold the total seen at the previous check. Check or CheckPreview compares
 * the current TotalPower against them whenever power enters the container or OnPowerChange fires.
 * A drop only lowers the stored mark, so only gains above the lowest recent total count.
 */
using UnityEngine;
/// <summary>
/// 恼：霸威：若你方力量炮每提升X点，则敌方本源受到伤害（可叠加）
/// </summary>


public class Skill_PowerDamageEnemy : ShipUnitSkill, IPowerToContainer, IPowerChange
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        // Hands both marks to SignInDynamicValuePair as a live and preview pair.
        SignInDynamicValuePair(last, lastPreview);
    }

    [CopyThis]

    DynamicValue<int> last = new DynamicValue<int>(0);
    [CopyThis]

    DynamicValue<int> lastPreview = new DynamicValue<int>(0);

    private void Check()
    {
        num.Value = shipUnitController.powerDataContainer.TotalPower();


        // Example: last is 4 and the total is now 7, so 3 damage is dealt and last becomes 7.
        if (num.Value > last.Value)
        {
            var damage = new DamageMaker(OppositeController(), shipController, (num.Value - last.Value));

            damage.Damage(true);
            SkillTextFlow();
        }

        last.Value = num.Value;



    }

    private void CheckPreview()
    {
        numPreview.Value = shipUnitController.powerDataContainer.TotalPower();

        if (numPreview.Value > lastPreview.Value)
        {
            OppositeController().SignDamagePreview(numPreview.Value - lastPreview.Value);
        }





        lastPreview.Value = numPreview.Value;
    }

    public void OnPowerToContainer(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        Check();
    }

    public void OnPowerToContainerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        CheckPreview();
    }


    int updateTemp = 0;
    public void OnPowerChange()
    {
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            updateTemp = shipUnitController.powerDataContainer.TotalPower();

            // A falling total only resets the mark and deals no damage: with last 7 and a total of
            // 5, last becomes 5, so a later rise to 6 deals 1.
            if (last.Value > updateTemp)
            {
                last.Value = updateTemp;
                return;
            }

            Check();
        }
        else
        {
            updateTemp = shipUnitController.powerDataContainer.TotalPower();

            if (lastPreview.Value > updateTemp)
            {
                lastPreview.Value = updateTemp;
                return;
            }

            CheckPreview();
        }
    }
}
