/*
 * Stores the opposing ship at battle start. Whenever this unit is loaded, moves that ship by
 * args[0] if it exists and is not dead. The preview path calls the preview move, and the
 * preview-end hook calls OnMovePreviewEnd on the same target.
 */
using UnityEngine;

/// <summary>
/// 搭载二
/// 搭载时，敌方船体向前移动x格
/// </summary>
public class Skill_MoveEnemyPlayer : ShipUnitSkill, IPowerLoaded,IPreviewEnd
{
    /// <summary>
    /// Looked up once in InitBattleSkill. Every use checks it for null and isDead first.
    /// </summary>
    ShipController target;

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController!=shipUnitController)
        {
            return ;
        }
        if (target != null && !target.isDead)
        {
            target.OnMove(args[0]);
        }
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (target != null && !target.isDead)
        {
            target.OnMovePreview(args[0]);
        }
    }

    public void OnPreviewEnd()
    {
        if (target != null && !target.isDead)
        {
            target.OnMovePreviewEnd();
        }
    }
}
