/*
 * When two cells are exchanged and either holds the owner unit, fails the battle panel's event if
 * its ID is 10023, then removes Buff_ShopLocation from every unit GetShipUnits returns. The
 * preview handler only removes the buffs in preview and leaves the panel alone.
 */
using UnityEngine;

public class Buff_ShopLocation : Buff, IExchange
{
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/ShopLocation";
        this.showNum = false;
        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/ShopLocation";
        CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_location"));
    }

    public void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        // Either cell can match, so the owner moving in either direction counts.
        if (shipCell_1.shipUnitController == shipUnitController
            || shipCell_2.shipUnitController == shipUnitController)
        {
            BattlePanel battlePanel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
            if (battlePanel != null && battlePanel.eventPanel.eventID == 10023)
            {
                battlePanel.eventPanel.SetFail();
            }
            // Removal covers every unit that has the buff, not only the owner.
            foreach (ShipUnitController i in GetShipUnits())
            {
                if (i.GetBuff<Buff_ShopLocation>() != null)
                {
                    i.RemoveBuff<Buff_ShopLocation>();
                }
            }
        }
    }

    public void OnExchangePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (shipCell_1.shipUnitController == shipUnitController
            || shipCell_2.shipUnitController == shipUnitController)
        {
            // Preview removes through RemoveBuffPreview and does not touch the event panel.
            foreach (ShipUnitController i in GetShipUnits())
            {
                if (i.GetBuff<Buff_ShopLocation>() != null)
                {
                    i.RemoveBuffPreview<Buff_ShopLocation>();
                }
            }
        }
    }
}
