/*
 * Lets the enemy load the owning unit while the buff is present, and draws attention to its icon.
 * InitData sets enemyLoadable and Remove clears it. InitBattleSkill subscribes the drag start and
 * end handlers, and RemoveBattleSkill unsubscribes the same ones. Each player turn start plays an
 * icon effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class Buff_Permission : Buff, IPlayerTurnInit
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/Permission";
        this.showNum = false;
        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/Permission";
        this.showNum = false;
        CreateExhibitController();
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<PowerController>(EventName.powerDragStart, DragStart);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.powerDragEnd, DragEnd);
    }

    /// <summary>
    /// While power is dragged, the icon grows to 1.6 times its size and plays an effect. DragEnd
    /// brings it back to scale 1.
    /// </summary>
    private void DragStart(PowerController powerController)
    {
        exhibitController.image.transform.localScale = 1.6f * Vector3.one;
        Singleton<UIManager>.Instance().ImageEffect(exhibitController.image, 2, 0.5f);
    }

    private void DragEnd()
    {
        exhibitController.image.transform.localScale = Vector3.one;
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<PowerController>(EventName.powerDragStart, DragStart);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.powerDragEnd, DragEnd);
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_accessible"));
    }

    protected override void InitData()
    {
        base.InitData();
        shipUnitController.enemyLoadable = true;
    }

    public override void Remove()
    {
        base.Remove();
        // The flag is cleared after base removal, so the unit is no longer loadable by the enemy
        // once the buff is gone.
        shipUnitController.enemyLoadable = false;
    }

    public void OnPlayerTurnInit()
    {
        // The guard skips the effect when no icon exists.
        if (exhibitController != null)
        {
            Singleton<UIManager>.Instance().ImageEffect(exhibitController.image, 4, 1);
        }
    }
}
