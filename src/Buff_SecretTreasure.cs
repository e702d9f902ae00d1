/*
 * At battle end, draws a random treasure, adds its ID to the current wanted entry and passes it to
 * RemoveTreasurePool. On a loss, removes itself and marks the battle panel's event as failed when
 * that event's ID is 10001.
 */
using UnityEngine;

public class Buff_SecretTreasure : Buff, IBattleEnd, ILose
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/SecretTreasure";
        this.showNum = false;
        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/SecretTreasure";
        this.showNum = false;
        CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_treasure"));
    }

    public void OnBattleEnd()
    {
        // Nothing happens without an active wanted process.
        if (Singleton<WantedManager>.Instance().wantedProcess == null)
        {
            return;
        }
        // The random key is built from the runtime class name, giving key_Buff_SecretTreasure for
        // this type.
        Tool.Database.DataTreasure t = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, null, "key_" + GetType().Name);
        // When no treasure is drawn, nothing is recorded.
        if (t == null)
        {
            return;
        }
        int treasureID = t.ID;
        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.treasureIDs.Add(treasureID);
        // After recording the ID, the same ID is looked up and passed to RemoveTreasurePool.
        Singleton<WantedManager>.Instance().wantedProcess.RemoveTreasurePool(Tool.Database.DataTreasureManager.Instance().GetDataByID(treasureID));
    }

    public void OnLose(DamageMaker damageMaker)
    {
        Remove();
        BattlePanel battlePanel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
        // The panel is null-checked before eventPanel is read.
        if (battlePanel != null && battlePanel.eventPanel.eventID == 10001)
        {
            battlePanel.eventPanel.SetFail();
        }
    }
}
