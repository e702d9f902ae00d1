/*
 * Adds extra power to the cannons on this unit's right when clicked, and shows one of four sprites
 * based on the count of its Buff_Times. Through the buff's callbacks, real count changes call
 * Refresh and preview count changes call RefreshPreview. InitControllerAfter sets the starting
 * sprite. OnPreviewEndOver calls Refresh, so the sprite goes back to the real count once a preview
 * ends.
 */
using UnityEngine;

public class Skill_TimesDoublePowerFront : ShipUnitSkill, ITimes, IClick, IRangeEffectUnit, IPreviewEndOver
{
    Sprite sprite_0;
    Sprite sprite_1;
    Sprite sprite_2;
    Sprite sprite_3;
    Buff_Times times;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        sprite_0 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_triple_burst");
        sprite_1 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_triple_burst_1");
        sprite_2 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_triple_burst_2");
        sprite_3 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_triple_burst_3");

        times = GetBuff<Buff_Times>();
        times.count.callback += Refresh;
        times.countPreview.callback += RefreshPreview;
    }

    public override void InitControllerAfter()
    {
        base.InitControllerAfter();
        Refresh();
    }

    void Refresh()
    {
        if(times == null)
        {
            return;
        }
        // Mapping: 3 or more shows sprite_0, 2 shows sprite_1, 1 shows sprite_2, and 0 or a
        // negative count shows sprite_3.
        if(times.count.Value >= 3)
        {
            ChangeSprite(sprite_0);
        }
        else if(times.count.Value == 2)
        {
            ChangeSprite(sprite_1);
        }
        else if(times.count.Value == 1)
        {
            ChangeSprite(sprite_2);
        }
        else
        {
            ChangeSprite(sprite_3);
        }
    }

    void RefreshPreview()
    {
        if (times == null)
        {
            return;
        }
        // Same mapping on the preview count, so a preview count of 1 shows sprite_2 even while the
        // real count is still 2.
        if (times.countPreview.Value >= 3)
        {
            ChangeSprite(sprite_0);
        }
        else if (times.countPreview.Value == 2)
        {
            ChangeSprite(sprite_1);
        }
        else if (times.countPreview.Value == 1)
        {
            ChangeSprite(sprite_2);
        }
        else
        {
            ChangeSprite(sprite_3);
        }
    }

    public void OnClick()
    {
        // Each cannon in the right direction gets its own PowerExtra of args[0], and the tag
        // filters out non-cannon units.
        GetDirUnitsAction((unit) => 
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        }, ShipUnitTag.Cannon, Vector2Int.right);
        SkillTextFlow();
    }

    public void OnClickPreview()
    {
        GetDirUnitsAction((unit) =>
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }, ShipUnitTag.Cannon, Vector2Int.right);
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((unit) =>
        {
            {
                action(unit);
            }
        }, ShipUnitTag.Cannon, Vector2Int.right);
    }

    public void OnPreviewEndOver()
    {
        Refresh();
    }
}
