/*
 * Counts power loads onto the unit, one per load regardless of amount, while the once flag is
 * true. Every third load fires the skill's ITriangle.OnTriangle and the triangleTrigger event and
 * takes 3 off the count. The icon shows progress with three sprites (0, 1 or 2 loads) rather than
 * a number. Real and preview counters are separate. RefreshNum and PreviewEndOver choose which one
 * the icon shows.
 */
using UnityEngine;

public class Buff_Triangle : Buff, IPowerLoadedAfterOver
{
    Sprite triangle_0;
    Sprite triangle_1;
    Sprite triangle_2;

    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/Triangle";

        triangle_0 = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_0");
        triangle_1 = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_1");
        triangle_2 = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_2");

        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/Triangle";

        triangle_0 = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_0");
        triangle_1 = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_1");
        triangle_2 = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_triangle_2");

        CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(triangle_0);
    }

    protected override void InitData()
    {
        base.InitData();
        showNum = false;
        count.Value = 0;
        // Keeps the count from going negative.
        count.setLimitCallback += (val) => { return val >= 0 ? val : 0; };
        // Every change to count, including the -3 after a trigger, goes through TriangleHandler.
        count.callback += TriangleHandler;
    }

    protected override void InitDataPreview()
    {
        base.InitDataPreview();
        showNum = false;
        countPreview.Value = 0;
        countPreview.setLimitCallback += (val) => { return val >= 0 ? val : 0; };
        countPreview.callback += TriangleHandlerPreview;
    }

    /// <summary>
    /// Adds exactly 1 per load, whatever powerData.power is. The triangle event is raised after the
    /// increment, so listeners see the new count.
    /// </summary>
    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        if (!once.Value)
        {
            return;
        }
        if (powerData.shipUnitController == shipUnitController)
        {
            count.Value += 1;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.triangle, shipUnitController, powerData);
        }
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {
        if(!oncePreview.Value)
        {
            return;
        }
        if (powerData.shipUnitController == shipUnitController)
        {
            countPreview.Value += 1;
            Singleton<EventCenter>.Instance().EventTrigger(EventName.trianglePreview, shipUnitController, powerData);
        }
    }

    /// <summary>
    /// Does nothing while once is false.
    /// </summary>
    public void TriangleHandler()
    {
        if (!once.Value) return;

        TriangleHandle();
    }

    /// <summary>
    /// Trace from count 2: a load makes 3, OnTriangle runs, count becomes 0 and the icon shows
    /// triangle_0. Counts 1 and 2 show their own sprites; 0 and any other value fall to triangle_0.
    /// </summary>
    public void TriangleHandle()
    {
        if (count.Value >= 3)
        {
            (shipUnitController.skill as ITriangle).OnTriangle();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.triangleTrigger, shipUnitController);
            count.Value -= 3;
        }

        switch (count.Value)
        {
            case 1:
                exhibitController.image.sprite = triangle_1;
                break;
            case 2:
                exhibitController.image.sprite = triangle_2;
                break;
            default:
                exhibitController.image.sprite = triangle_0;
                break;
        }
    }

    public void TriangleHandlerPreview()
    {
        if (!oncePreview.Value) return;

        TriangleHandlePreview();
    }

    public void TriangleHandlePreview()
    {
        if (countPreview.Value >= 3)
        {
            (shipUnitController.skill as ITriangle).OnTrianglePreview();
            Singleton<EventCenter>.Instance().EventTrigger(EventName.triangleTriggerPreview, shipUnitController);
            countPreview.Value -= 3;
        }

        switch (countPreview.Value)
        {
            case 1:
                exhibitController.image.sprite = triangle_1;
                break;
            case 2:
                exhibitController.image.sprite = triangle_2;
                break;
            default:
                exhibitController.image.sprite = triangle_0;
                break;
        }
    }

    /// <summary>
    /// Chooses the preview or real counter from PreviewManager.isPreviewing and sets the matching
    /// progress sprite.
    /// </summary>
    public override void RefreshNum()
    {
        if(Singleton<PreviewManager>.Instance().isPreviewing)
        {
            switch (countPreview.Value)
            {
                case 1:
                    exhibitController.image.sprite = triangle_1;
                    break;
                case 2:
                    exhibitController.image.sprite = triangle_2;
                    break;
                default:
                    exhibitController.image.sprite = triangle_0;
                    break;
            }
        }
        else
        {
            switch (count.Value)
            {
                case 1:
                    exhibitController.image.sprite = triangle_1;
                    break;
                case 2:
                    exhibitController.image.sprite = triangle_2;
                    break;
                default:
                    exhibitController.image.sprite = triangle_0;
                    break;
            }
        }
    }

    /// <summary>
    /// Puts the icon back on the real count after a preview ends, because preview updates may have
    /// left a preview sprite showing.
    /// </summary>
    protected override void PreviewEndOver()
    {
        base.PreviewEndOver();

        switch (count.Value)
        {
            case 1:
                exhibitController.image.sprite = triangle_1;
                break;
            case 2:
                exhibitController.image.sprite = triangle_2;
                break;
            default:
                exhibitController.image.sprite = triangle_0;
                break;
        }
    }
}
