/*
 * Each LateUpdate, makes every player unit button interactable again, then handles each mist from
 * the enemy ship's Skill_Mist units. For a mist that is active, open and at a player unit's
 * position, it recolours that unit's highlighted slots, disables its button and hides its ve
 * object. During an exchange it also hides the ve of empty player cells under such a mist. When
 * the player's turn ends while the round is 1, it shows the ship's Mist and MistFast objects with
 * Open set to false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;
using UnityEngine.Events;

public class MistAIC : AIController, IPlayerTurnEnd
{
    /// <summary>
    /// Filled once in InitBattleSkill from the enemy ship's units; units whose skill changes later
    /// are not picked up.
    /// </summary>
    public List<Skill_Mist> mistskills = new();
    PlayerShipController player;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        player = Singleton<BattleManager>.Instance().playerShip;
        foreach (var i in Singleton<BattleManager>.Instance().enemyShip.shipUnitControllers)
        {
            if (i.skill is Skill_Mist)
            {
                mistskills.Add(i.skill as Skill_Mist);
            }
        }
        MonoManager.Instance().AddLateUpdateListener(LateUpdater);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        MonoManager.Instance().RemoveLateUpdateListener(LateUpdater);
    }

    void LateUpdater()
    {
        // The reset runs before the mist check, so a unit no longer under an open mist regains
        // input on the next LateUpdate.
        foreach (var unit in player.shipUnitControllers)
        {
            unit.shipUnitVisual.buttonExtension.interactable = true;
        }
        foreach (var ship in player.shipUnitControllers)
        {
            if (ship == null) continue;
            foreach (var j in mistskills)
            {
                foreach (var i in j.mists)
                {
                    // Unity's Vector3 == allows a tiny tolerance, so the mist and the unit must
                    // sit at effectively the same point.
                    if (i.gameObject.activeSelf
                    && i.GetBool(RareColor.open)
                    && i.transform.position == ship.transform.position)
                    {
                        foreach (var slot in ship.unitSlots)
                        {
                            if (slot.slotVisual.highlight)
                                slot.slotVisual.SetColor();
                        }
                        ship.shipUnitVisual.buttonExtension.interactable = false;
                        if (ship.shipUnitVisual.ve.gameObject.activeSelf)
                        {
                            ship.shipUnitVisual.ve.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        // Empty cells are checked only while an exchange preview runs; cells holding a unit were
        // handled above.
        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            player.shipData.grid.TraversalGridContent((ShipCell shipCell) =>
            {
                if (shipCell.obj != null && shipCell.shipUnitController == null)
                {
                    var componendet = shipCell.obj.GetComponentInChildren<ShipCellVisual>();
                    if (componendet != null)
                    {
                        foreach (var j in mistskills)
                        {
                            foreach (var i in j.mists)
                            {
                                if (i.gameObject.activeSelf
                                     && i.GetBool(RareColor.open)
                                     && i.transform.position == componendet.transform.position
                                     && componendet.ve.gameObject.activeSelf)
                                {
                                    componendet.ve.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            });
        }
    }

    public void OnPlayerTurnEnd()
    {
        // Each of the two objects is optional under the ship model. Each found object is activated
        // with Open set to false and its effect's first child hidden.
        if(Singleton<BattleManager>.Instance().round==1&& shipController!=null)
        {
            var mist = shipController.shipVisual.shipMod.transform.Find("Mist");
            if (mist != null)
            {
                mist.gameObject.SetActive(true);
                var ve = mist.GetChild(0).GetComponent<VisualEffect>();
                ve.SetBool("Open", false);
                ve.transform.GetChild(0).gameObject.SetActive(false);
            }
            var mistFast = shipController.shipVisual.shipMod.transform.Find("MistFast");
            if (mistFast != null)
            {
                mistFast.gameObject.SetActive(true);
                var ve = mistFast.GetChild(0).GetComponent<VisualEffect>();
                ve.SetBool("Open", false);
                ve.transform.GetChild(0).gameObject.SetActive(false);

            }
        }
    }
}
