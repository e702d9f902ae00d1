/*
 * At battle end, passes args[0] to SetHP_Normal unless the hull is at zero HP or below.
 */
using static Define;

/// <summary>
/// 打碎恢复（船体）X点
/// </summary>
public class BE_BreakHeal : BattleEventSkill , IBattleEnd
{
    public void OnBattleEnd()
    {
        if (shipData.currentHP > 0)
        {
            shipData.SetHP_Normal(args[0]);
            Blink();
        }
    }
}
