/*
 * Shows a warning icon without a number on a unit, and removes itself whenever power is cleared
 * through IClearPower.
 */
using UnityEngine;

public class Buff_ReadyToLoad : Buff, IClearPower
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/ReadyToLoad";
        this.showNum = false;
        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/ReadyToLoad";
        this.showNum = false;
        CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_load_warning"));
    }

    /// <summary>
    /// Every clear-power call removes the buff.
    /// </summary>
    public void OnClearPower()
    {
        Remove();
    }
}
