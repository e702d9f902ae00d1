/*
 * Battle choice that blocks the player's ship from moving up or down by registering itself in a
 * block list of the move cell. A static slot, set in AddListener and cleared on battle clear, lets
 * only one instance pass Check.
 */
using DG.Tweening;
using Tool.Database;
using UnityEngine;

public class BCO_BanMove : BattleChoiceOption
{
    static BCO_BanMove sign;
    public override bool Check()
    {
        if (sign != null)
            return false;
        return true;
    }

    public override void Do()
    {
        ShipMoveCell shipMoveCell = player.shipVisual.barPanel.shipMoveCell;
        // An args[0] of 1 blocks upward moves and -1 blocks downward ones; any other value adds no
        // block but still claims the slot.
        if (args[0] == 1)
            shipMoveCell.signBlockListUp.Add(this);
        else if (args[0] == -1)
            shipMoveCell.signBlockListDown.Add(this);
        AddListener();
    }
    public override void AddListener()
    {
        base.AddListener();
        sign = this;
    }
    public override void OnBattleClear()
    {
        base.OnBattleClear();
        sign = null;
    }

}
