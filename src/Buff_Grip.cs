/*
 * Gives a unit the Grip buff, which carries no number. The battle set-up and the preview set-up
 * follow the same steps: each runs the base set-up, sets the Grip keyword, turns showNum off and
 * then builds the display from the common buff_grip sprite.
 */
using UnityEngine;

/// <summary>
/// 
/// </summary>
public class Buff_Grip : Buff
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        keyWordString = "KeyWord/Grip";
        showNum = false;
        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        keyWordString = "KeyWord/Grip";
        showNum = false;
        CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_grip"));
    }
}
