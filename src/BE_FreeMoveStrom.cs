/*
 * Each turn calculation randomly picks up or down into isUp, shows the matching wind effect and
 * hides the other. Each move check and preview then sets the static ShipMoveCell free-move flag
 * for that direction. Init loads both effects and makes the first pick, and removal destroys them.
 */
using Tool.Database;
using UnityEngine;
using Utils;
using static Define;

/// <summary>
/// 每回合，随机一个方向的第三格免费
/// </summary>
public class BE_FreeMoveStrom : BattleEventSkill , ITurnCaculateEnd, IMoveCheck
{
    /// <summary>
    /// These effect objects are loaded in Init and destroyed in RemoveBattleSkill.
    /// </summary>
    UnityEngine.VFX.VisualEffect up;
    UnityEngine.VFX.VisualEffect down;

    bool isUp;

    public override void Init(DataBattleEvent dataBattleEvent, ShipData shipData, ShipController shipController)
    {
        base.Init(dataBattleEvent, shipData, shipController);

        up = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectBattleEvent + "WindFieldUp").GetComponent<UnityEngine.VFX.VisualEffect>();
        down = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectBattleEvent + "WindFieldDown").GetComponent<UnityEngine.VFX.VisualEffect>();
        up.transform.position = Vector3.zero;
        down.transform.position = Vector3.zero;
        up.SetBool("Open", false);
        down.SetBool("Open", false);
        // The first pick is made here so a direction and its effect are set before any move check.
        // It must come after the loads because it toggles both effects.
        OnTurnCaculateEnd();
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<MonoManager>.Instance().Destroy(up.gameObject);
        Singleton<MonoManager>.Instance().Destroy(down.gameObject);
    }
    public void OnMoveCheck(ShipController shipController)
    {
        if (isUp)
        {
            ShipMoveCell.freeMoveUp = true;
        }
        else
        {
            ShipMoveCell.freeMoveDown = true;
        }
    }

    public void OnMoveCheckPreview(ShipController shipController)
    {
        if (isUp)
        {
            ShipMoveCell.freeMoveUp = true;
        }
        else
        {
            ShipMoveCell.freeMoveDown = true;
        }
    }

    public void OnTurnCaculateEnd()
    {
        // A draw of 0 picks down, and any other value picks up.
        if(0 == UtilsClass.RandomRange(0, 2,"key_" + this.GetType().Name) ){
            isUp = false;
        }
        else
        {
            isUp = true;
        }

        if (isUp == false)
        {
            up.SetBool("Open", false);
            down.SetBool("Open", true);
        }
        else
        {
            up.SetBool("Open", true);
            down.SetBool("Open", false);
        }
        Blink();
    }
}
