/*
 * Keeps num in step with the remaining times of the first Skill_Revive found on this ship's units.
 * At the start of each player turn, if that count has fallen below num, num catches up, the unit
 * gains args[0] added power, and the cannon part is moved and enlarged for the new stage.
 * OnInitProperty must run first so that revive is set. With no revive skill found, the turn hook
 * does nothing.
 */
using UnityEngine;
using Utils;
using DG.Tweening;

public class Skill_DeathEliteCannon : ShipUnitSkill, IPlayerTurnPre
{
    private Skill_Revive revive;
    private GameObject cannon;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // Starts at 2 and keeps that value only when OnInitProperty finds no Skill_Revive.
        num.Value = 2;
        cannon = FindModPartByName("cannon");
    }

    public override void OnInitProperty(bool upgrade = false)
    {
        base.OnInitProperty(upgrade);
        // The first unit whose skill is a Skill_Revive wins, and any later ones are ignored.
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is Skill_Revive)
            {
                revive = unit.skill as Skill_Revive;
                break;
            }
        }

        if (revive == null)
        {
            return;
        }

        num.Value = revive.times.Value;
    }

    public void OnPlayerTurnPre()
    {
        if (revive == null)
        {
            return;
        }

        // This fires at most once per turn. If times falls from 2 to 0 in one turn, power is added
        // once with args[0] and the cannon jumps straight to the 0 stage.
        if (revive.times.Value < num.Value)
        {
            num.Value = revive.times.Value;
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));

            if (cannon != null)
            {
                // Only stages 0 and 1 change the cannon. Any other value leaves its transform as
                // it is.
                if (num.Value == 0)
                {
                    cannon.transform.localPosition = new Vector3(-0.2f, 0, 0);
                    cannon.transform.localScale = new Vector3(2f, 2f, 2f);
                }
                else if (num.Value == 1)
                {
                    cannon.transform.localPosition = new Vector3(-0.1f, 0, 0);
                    cannon.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
            }

            SkillTextFlow();
        }
    }
}
