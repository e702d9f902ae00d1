/*
 * A cannon tied to the ship's Skill_Revive unit. At each player turn start, once the revive's
 * times value is at or below args[0], it plays a gravestone animation and removes itself.
 */
using DG.Tweening;
using UnityEngine;

public class Skill_DeathCannon : ShipUnitSkill, IPlayerTurnPre
{
    private Skill_Revive revive;
    public SpriteRenderer rip;
    

    /// <summary>
    /// Takes the first unit whose skill is Skill_Revive. It then finds the sprite named rip_x_y
    /// from this unit's coordinates and hides it.
    /// </summary>
    public override void OnInitProperty(bool upgrade = false)
    {
        base.OnInitProperty(upgrade);
        foreach (var shipUnit in GetShipUnits())
        {
            if (shipUnit.skill is Skill_Revive)
            {
                revive = shipUnit.skill as Skill_Revive;
                break;
            }
        }

        rip = this.FindShipControllerModPartByName<SpriteRenderer>(
                "rip_" + shipUnitController.coor.x + "_" + shipUnitController.coor.y);
        rip.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Shows the gravestone at double scale and fully transparent. It fades to white over 0.2s,
    /// shrinks to normal scale over 0.5s, then shakes briefly.
    /// </summary>
    public void RIP()
    {
        if (rip == null)
        {
            return;
        }

        rip.gameObject.SetActive(true);
        rip.transform.localScale=new Vector3(2f,2f, 2f);
        rip.color = RareColor.alphaZero;
        rip.DOColor(Color.white, 0.2f);
        rip.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.InCubic).OnComplete(delegate
        {
            rip.transform.DOShakePosition(0.1f,0.1f);
        });
    }
    

    public void OnPlayerTurnPre()
    {
        // Without a revive unit, this skill never fires.
        if (revive == null)
        {
            return;
        }

        if (revive.times.Value <= args[0])
        {
           RIP();
           shipController.RemoveUnit(shipUnitController);
           SkillTextFlow();
        }
    }
}
