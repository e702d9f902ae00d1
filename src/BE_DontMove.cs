/*
 * Any move of the own ship sets num to 1 and marks the event failed. At battle end, if num was
 * never set, args[0] goes to SetMaxMove, and previewed moves never fail it.
 */
using static Define;

/// <summary>
/// 整场战斗不移动，战斗结束增加X点最大移动力
/// </summary>
public class BE_DontMove : BattleEventSkill, IBattleEnd, IMove
{
    public void OnBattleEnd()
    {
        if (num.Value != 1)
        {
            shipData.SetMaxMove(args[0]);
        }
    }

    public void OnMove(ShipController shipController, int y)
    {
        if (shipController == this.shipController)
        {
            num.Value = 1;
            SetFail();
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
    }
}
