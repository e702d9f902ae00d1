/*
 * Sets Define.defineValue.noLoseHPOut when its treasure is added. On removal it clears the flag
 * only if no treasure with the same data ID is still listed in ItemManager. While the normal skill
 * is active, it listens to noDamage_normal and shows an explosion effect, a damage sound and
 * localized no-damage flow text at the refit controller's position.
 */
using UnityEngine;
using Tool.Database;
using Lean.Localization;

public class TS_NoLoseHPOut : TreasureSkill, IAdd
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.noDamage_normal, TextShow);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.noDamage_normal, TextShow);
    }

    void TextShow()
    {
        // Skipped when no refit controller exists, since every effect is placed at its transform.
        if (ShipRefitController.shipRefitController == null)
        {
            return;
        }

        var pos = ShipRefitController.shipRefitController.transform.position;
        Singleton<UIManager>.Instance().VFXUIEffect("UI_Explosion", pos, 3, "Laser_Explosion");

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + @"Damage/Damage");
        Singleton<UIManager>.Instance().CreateFlow(LeanLocalization.GetTranslationText("Property/NoDamage"), FilePath.healFlow, pos, Vector3.up, 1.25f + 1f, 0.75f * 2, 0.75f, DG.Tweening.Ease.OutQuart);
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(this.itemTreasure == itemTreasure)
        {
            Define.defineValue.noLoseHPOut = true;
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();

        // If any listed treasure still has the same ID, the method returns and the flag stays set.
        foreach (var item in ItemManager.Instance().treasures)
        {
            if (item.dataTreasure.ID == dataTreasure.ID)
            {
                return;
            }
        }

        Define.defineValue.noLoseHPOut = false;
    }
}
