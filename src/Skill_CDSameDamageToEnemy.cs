/*
 * A mirror device that, once its countdown fires, answers damage to its ship until the next player
 * turn init. num is 1 while active. OnCountDown sets it, swaps in the active sprite and shows a
 * notice. OnPlayerTurnInit resets all three. damagePreview is registered with the opposite
 * controller so that its damage preview includes the mirrored amount.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;

public class Skill_CDSameDamageToEnemy : ShipUnitSkill, ICountDown,ITurnCaculate_Damaged,IPlayerTurnInit, IPowerChange
{
    private Sprite normal;
    private Sprite active;
    /// <summary>
    /// Shared with the opposite controller's static damage previews from init until RemoveListener.
    /// Zero while the mirror is inactive.
    /// </summary>
    [CopyThis] private DynamicValue<int> damagePreview = new DynamicValue<int>(0);
    private UIAAHideController notice;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        OppositeController().staticDamagePreviews.Add(damagePreview);
        normal = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_mirror");
        active = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_mirror_active");
        UpdateSpecial(false);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        if (OppositeController() != null)
        {
            OppositeController().staticDamagePreviews.Remove(damagePreview);
        }

        if (notice != null)
        {
            notice.HideAndDestroy();
        }
    }
    
    public void OnCountDown()
    {
        num.Value = 1;
        Yell(new string[] { "CustomYell/606_1", "CustomYell/606_2" });
        ChangeSprite(active);
        UpdateSpecial(true);
    }

    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        if (damageMaker.target != shipController)
        {
            return;
        }
        if (num.Value != 1)
        {
            return;
        }

        // Mirrors the full damage amount as a new DamageMaker between the opposite controller and
        // this ship.
        new DamageMaker(OppositeController(),shipController,damageMaker.damage).Damage();
        SkillTextFlow();
    }

    public void OnPlayerTurnInit()
    {
       if (num.Value == 1)
       {
           num.Value = 0;
           ChangeSprite(normal);
           UpdateSpecial(false);
       }
    }

    public void OnPowerChange()
    {
        // While active, the preview equals the battle's total enemy-damaged value; otherwise it is
        // zero.
        if (num.Value == 1)
        {
            damagePreview.Value = Singleton<BattleManager>.Instance().GetEnemyDamagedTotal();
        }
        else
        {
            damagePreview.Value = 0;
        }
    }

    private void UpdateSpecial(bool open)
    {
        // The notice is loaded into the top UI layer on the first call and hidden straight away,
        // then reused. RemoveListener destroys it.
        if (notice == null)
        {
            notice = Singleton<ResourcesManager>.Instance()
                .Load<GameObject>(
                    FilePath.effectUnit +
                    "UI_CDSameDamageToEnemy", Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.Top).transform)
                .GetComponentInChildren<UIAAHideController>();
            notice.gameObject.SetActive(false);
        }

        if (open)
        {
            notice.Show();
            notice.GetComponentInChildren<TextMeshProUGUI>().text =
                LeanLocalization.GetTranslationText("ExtraDes/92068_1");
        }
        else
        {
            notice.Hide();
        }

    }
}
