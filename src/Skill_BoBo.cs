/*
 * Blocks the player ship from moving on the battle round given by args[0], unless a TS_BoBo
 * treasure is held. On that same round it also adds one to the BattleManager turn count after the
 * player turn ends. The block works by adding this skill to both block lists of the ship move cell
 * at turn init. The skill takes itself out again at any other turn init and when it is removed.
 */
using UnityEngine;

public class Skill_BoBo : ShipUnitSkill,IPlayerTurnEndAfter,IPlayerTurnInit
{
    /// <summary>
    /// Recomputed in InitBattleSkill for each battle; false when a TS_BoBo treasure is held.
    /// </summary>
    private bool banMove = true;

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        banMove = true;
        foreach (var treasure in ItemManager.Instance().treasures)
        {
            if (treasure.skill is TS_BoBo)
            {
                banMove = false;
                break;
            }
        }
    }
    public void OnPlayerTurnEndAfter()
    {
        if (IsBattleRoundEqualTo(args[0]))
        {
            BattleManager.Instance().turnCaculateCount++;
        }
    }
    public void OnPlayerTurnInit()
    {
        if (IsBattleRoundEqualTo(args[0]) && banMove)
        {
            ShipMoveCell shipMoveCell = BattleManager.Instance().playerShip.shipVisual.barPanel.shipMoveCell;
            if (shipMoveCell != null)
            {
                shipMoveCell.signBlockListUp.Add(this);
                shipMoveCell.signBlockListDown.Add(this);
            }
        }
        else
        {
            // On any round other than args[0], or when banMove is false, this skill's own entry is
            // removed, so the block lasts a single round.
            ShipMoveCell shipMoveCell = BattleManager.Instance().playerShip.shipVisual.barPanel.shipMoveCell;
            if (shipMoveCell != null)
            {
                shipMoveCell.signBlockListUp.Remove(this);
                shipMoveCell.signBlockListDown.Remove(this);
            }
        }
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        // Skipped outside battle or when the ship has no visual, because the move cell is reached
        // through shipVisual.
        if (BattleManager.Instance().inBattle && BattleManager.Instance().playerShip.shipVisual!=null)
        {
            ShipMoveCell shipMoveCell = BattleManager.Instance().playerShip.shipVisual.barPanel.shipMoveCell;
            if (shipMoveCell != null)
            {
                shipMoveCell.signBlockListUp.Remove(this);
                shipMoveCell.signBlockListDown.Remove(this);
            }
        }
    }
}
