/*
 * A cannon that swaps places each player turn with the cell directly below (num 1, y−1) or above
 * (num 2, y+1) it. If that cell is missing, the direction flips first, so the unit bounces between
 * the ends. UpdateDirString keeps the arrow text, chain scale and sprite in step with num. The
 * preview path instead uses numPreview and a forced teleport. OnPreviewStart records the position
 * and OnPreviewEnd teleports back to it.
 */
using Steamworks;
using UnityEngine;
public class Skill_SharkCannon : ShipUnitSkill, IPlayerTurn, IPreviewEnd, IPreviewStart
{
    Transform chain;


    /// <summary>
    /// Arrow text, registered in extraArgs so descriptions can show the current direction.
    /// </summary>
    DynamicValue<string> dir = new DynamicValue<string>();
    /// <summary>
    /// Position saved at preview start; the teleport target when the preview ends.
    /// </summary>
    Vector2Int initCoor = Vector2Int.down;


    /// <summary>
    /// Flipping the y scale mirrors the chain vertically for the upward direction.
    /// </summary>
    Vector3 up = new Vector3(1, -1, 1);
    Vector3 down = new Vector3(1, 1, 1);

    Sprite upSprite;
    Sprite downSprite;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // num starts at args[0], and the callback redraws on every change. args[1] picks the chain
        // child and the sprite variant, offset by one.
        num.Value = args[0];
        num.callback += UpdateDirString;
        extraArgs.Add(dir);
        upSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>($"Sprites/Units/cannon_tooth_" + (args[1] + 1)+"_up");
        downSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>($"Sprites/Units/cannon_tooth_" + (args[1] + 1) + "_down");
    }
    public override void OnInitProperty(bool upgrade = false)
    {
        base.OnInitProperty(upgrade);


        // The chain may not be found. Every later use checks for null.
        chain = this.FindShipControllerModPartByName<Transform>("ship_shark").Find("ship_shark_chain"+args[1]);

        // Redrawn again here because the chain only now exists.
        UpdateDirString();

    }

    public override void InitControllerAfter()
    {
        base.InitControllerAfter();

        UpdateDirString();
    }

    void UpdateDirString()
    {
        if (num.Value == 1)
        {
            dir.Value = "↓";
            if (chain != null)
            {

                chain.transform.localScale = down;
            }
            ChangeSprite(downSprite);
        }
        else if (num.Value == 2)
        {
            dir.Value = "↑";
            if (chain != null)
            {
                chain.transform.localScale = up;
            }
            ChangeSprite(upSprite);

        }
    }

    void UpdateDirStringPreview()
    {
        if (numPreview.Value == 1)
        {
            dir.Value = "↓";
            if (chain != null)
            {

                chain.transform.localScale = down;
            }
            ChangeSprite(downSprite);
        }
        else if (numPreview.Value == 2)
        {
            dir.Value = "↑";
            if (chain != null)
            {
                chain.transform.localScale = up;
            }
            ChangeSprite(upSprite);

        }
    }

    public void OnPlayerTurn()
    {
        Exchange();
    }



    /// <summary>
    /// Example: a unit at (3,0) with num 1 targets (3,−1). If that cell is absent, num becomes 2
    /// and the target is (3,1). If that is also absent, no swap happens, but the flipped direction
    /// stays.
    /// </summary>
    public void Exchange()
    {
        Vector2Int c = shipUnitController.coor;
        if (num.Value == 1)
            c = new Vector2Int(shipUnitController.coor.x, shipUnitController.coor.y - 1);
        else if (num.Value == 2)
            c = new Vector2Int(shipUnitController.coor.x, shipUnitController.coor.y + 1);

        if (GetShipCell(c.x, c.y) == null)
        {
            if (num.Value == 1)
                num.Value = 2;
            else if (num.Value == 2)
                num.Value = 1;
        }

        UpdateDirString();

        if (num.Value == 1)
            c = new Vector2Int(shipUnitController.coor.x, shipUnitController.coor.y - 1);
        else if (num.Value == 2)
            c = new Vector2Int(shipUnitController.coor.x, shipUnitController.coor.y + 1);

        ShipCell c1 = GetShipCell(c.x, c.y);
        if (c1 == null)
        {
            return;
        }

        shipController.Exchange(shipUnitController.coor, c1.coor);


    }

    public void ExchangePreview()
    {
        Vector2Int c = shipUnitController.coor;
        if (numPreview.Value == 1)
            c = new Vector2Int(shipUnitController.coor.x, shipUnitController.coor.y - 1);
        else if (numPreview.Value == 2)
            c = new Vector2Int(shipUnitController.coor.x, shipUnitController.coor.y + 1);

        if (GetShipCell(c.x, c.y) == null)
        {
            if (numPreview.Value == 1)
                numPreview.Value = 2;
            else if (numPreview.Value == 2)
                numPreview.Value = 1;
        }

        // Redraws from numPreview, so the preview arrow and sprite show the previewed direction.
        UpdateDirStringPreview();
        if (numPreview.Value == 1)
            c = new Vector2Int(shipUnitController.coor.x, shipUnitController.coor.y - 1);
        else if (numPreview.Value == 2)
            c = new Vector2Int(shipUnitController.coor.x, shipUnitController.coor.y + 1);
        var  cc = GetShipCell(c.x, c.y);

        if (cc == null)
        {
            return;
        }



        (shipController as EnemyShipController).StartTeleportForce(shipUnitController.shipCell.coor, cc.coor);
    }

    public void OnPreviewEnd()
    {
        (shipController as EnemyShipController).StartTeleportForce(shipUnitController.shipCell.coor, initCoor);
        UpdateDirString();
    }


    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        // The parameter shadows the field, so `this.` is needed to read this unit's own
        // coordinate.
        initCoor = this.shipUnitController.coor;
    }
}
