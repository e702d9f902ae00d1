/*
 * A two-step click skill: the first step opens a panel listing the ship's units, and picking a
 * target adds 1 power to every ship cannon and removes the chosen unit. The panel gets Do for the
 * real action and OnClickPreview(target) for previews, and Do hides the panel afterwards.
 */
using System.Collections.Generic;

public class Skill_DestroyUnitCreatePower : ShipUnitSkill, ITwoStepUse, ITwoStepClick, IClick, IUse, IRangeEffectUnit
{
    public bool OnTwoStepClick()
    {
        if (shipUnitController is PlayerShipUnitController)
        {
            List<ShipUnitController> list = GetShipUnits();
            // With no units to pick, returns false and opens no panel; a controller that is not a
            // PlayerShipUnitController skips the panel and returns true.
            if(list.Count == 0)
            {
                return false;
            }
            Singleton<UIManager>.Instance().ShowPanel<ShipDirPanel>(FilePath.shipDirPanel, UI_Layer.Middle, (panel) =>
            {
                panel.Init(list, Do, OnClickPreview);
            }, false);
        }
        return true;
    }

    public void OnClick()
    {
        SkillTextFlow();
    }

    public void OnClickPreview(ShipUnitController target)
    {
        OnClickTriggerPreview();
        foreach (var cannon in GetShipCannons())
        {
            cannon.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, 1));
        }
        ((PlayerShipController)target.shipController).RemoveUnitPreview(target);
    }

    public void OnClickPreview()
    {
        
    }

    void Do(ShipUnitController target)
    {
        OnClickTrigger();
        foreach (var cannon in GetShipCannons())
        {
            cannon.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
        }
        ((ShipController)target.shipController).RemoveUnit(target);
        Singleton<UIManager>.Instance().HidePanel(FilePath.shipDirPanel);
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController unit in GetShipUnits())
        {
            action(unit);
        }
    }
}
