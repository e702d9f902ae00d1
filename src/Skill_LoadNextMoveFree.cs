/*
 * Before battle starts, raises the ship's maximum moves for the battle by args[0] and tracks those
 * bonus steps in a counter, so spent moves use up the bonus first. Every instance adds its counter
 * to a static list shared by all instances, and a static pointer marks the counter being spent.
 * Only the first instance in that list reacts to move changes. At battle clear, any bonus left is
 * taken back from the move and max-move values, and the shared list is emptied.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 搭载六
/// 战斗开始前，下一次移动增加x步，等效于免x次移动
/// </summary>
public class Skill_LoadNextMoveFree : ShipUnitSkill, IBattleStartPre, IBattleClear, IMoveNumChange
{
    /// <summary>
    /// Bonus steps this instance still has to give. num separately holds the max-move bonus it has
    /// granted.
    /// </summary>
    DynamicValue<int> count = new DynamicValue<int>();
    /// <summary>
    /// The counter that negative move changes are taken from. It is set by the most recent
    /// OnBattleStartPre.
    /// </summary>
    static DynamicValue<int> currentCount;
    static List<DynamicValue<int>> countList = new List<DynamicValue<int>>();
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        num.Value = 0;
        count.Value = 0;
        countList.Add(count);
        battleClearSelfRemoveListener = true;
    }

    public void OnBattleClear()
    {
        // Unspent bonus steps are taken off the current move count, and the granted maximum is
        // reversed. For example, args[0] = 2 with one step used leaves count 1 and num 2.
        if (count.Value > 0)
        {
            (shipController.shipData as PlayerShipData).SetMove_Battle(-count.Value);
            count.Value = 0;
        }
        if (num.Value > 0)
        {
            (shipController.shipData as PlayerShipData).SetMaxMove_Battle(-num.Value);
            num.Value = 0;
        }
        NormalBattleDynamicRemoves();
        countList.Clear();
    }

    protected override void SelfRemoveListenerBeforeBattleClear()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStartPre, new UnityEngine.Events.UnityAction(OnBattleStartPre));
    }

    public void OnBattleStartPre()
    {
        num.Value += args[ 0 ];
        count.Value += args[ 0 ];
        currentCount = count;
        (shipController.shipData as PlayerShipData).SetMaxMove_Battle(args[0]);
        SkillTextFlow();
    }

    public void OnMoveNumChange(ShipData shipData, int offset)
    {
        if (shipData!=this.shipData)
        {
            return ;
        }
        if (!Singleton<BattleManager>.Instance().inBattle)
        {
            return ;
        }
        if (offset>=0)
        {
            return ;
        }
        // Only the first registered instance reacts and spends from the current counter, so each
        // move is deducted once.
        if (currentCount == null || countList.IndexOf(count) != 0)
        {
            return ;
        }
        
        if (currentCount.Value>0)
        {
            // Only a counter with steps left absorbs the move. For example, count 2 with offset -3
            // leaves -1 for CheckCurrent to carry over.
            currentCount.Value += offset;
        }
        CheckCurrent();
    }

    void CheckCurrent()
    {
        // A spent counter hands its remainder, zero or negative, to another counter with steps
        // left, and that counter becomes current. The check repeats if that counter then drops to
        // zero or below.
        if (currentCount.Value <= 0)
        {
            foreach (DynamicValue<int> c in countList)
            {
                if (c.Value > 0 && c!=currentCount)
                {
                    c.Value += currentCount.Value;
                    currentCount.Value = 0;
                    currentCount = c;
                    if (currentCount.Value <= 0)
                    {
                        CheckCurrent();
                    }
                }
            }
        }
    }

    public void OnMoveNumChangePreview(ShipData shipData, int offset)
    {
        
    }
}
