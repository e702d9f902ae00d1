/*
 * Drives the click handling and outline look of one ship unit's clickable skill. Init caches the
 * skill, its visual and the outline materials, and Add hooks OnClick and Select onto the unit's
 * button. Mouse and keyboard clicks go straight to Handle. Touch selection first opens a
 * TouchIClickPanel, and its confirm calls Handle. Each frame OnUpdate records any power being
 * dragged, which blocks clicks, and switches the unit between the orange "usable" outline and the
 * plain lit material.
 */
using System.Collections;
using DG.Tweening;
using Lean.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ShipUnitSkillActiveHandler : MonoBehaviour
{
    //技能
    public ShipUnitSkill skill;

    private ShipUnitVisual visual;

    private Material outlineUnit;
    private Material outlineUnitNoSlot;
    private Material lit;
    private Material outlineUnitOringe;
    private Material outlineUnitOringeNoSlot;
    private Material outlineUnitOringeLighter;
    private Material outlineUnitOringeLighterNoSlot;
    private Buff_Click buff;
    /// <summary>
    /// Holds the power being dragged as seen in the last OnUpdate. While it is non-null, Handle and
    /// Select do nothing, so a drag is not taken as a skill click.
    /// </summary>
    private PowerController thisFramePower;

    /// <summary>
    /// Holds the last look applied: 0 for none yet, 1 for the usable orange outline, 2 for plain
    /// lit. OnUpdate uses it to write materials only when the state changes rather than every
    /// frame.
    /// </summary>
    private int useableShowSwitch;

    public void Add(ShipUnitVisual visual)
    {
        this.visual = visual;
        visual.buttonExtension.AddOnClick(OnClick);
        visual.buttonExtension.AddOnSelect(Select);
    }

    public void Remove()
    {
        // Does nothing while visual is unset, because no handlers were attached.
        if (visual == null) return;
        visual.buttonExtension.RemoveOnClick(OnClick);
        visual.buttonExtension.RemoveOnSelect(Select);
    }

    public void OnClick()
    {
        // Touch input goes through Select and the confirm panel, so a touch click is ignored here.
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen) return;
        Handle();
    }

    private void Handle()
    {
        // The buff is looked up on first use and then cached.
        if (buff == null) buff = skill.shipUnitController.GetBuff<Buff_Click>();
        if (buff.isPlayer && buff.CheckClickable() &&
            thisFramePower == null)
        {
            // An open preview of this unit is closed before the real click runs.
            if (Singleton<PreviewManager>.Instance().previewUnit == visual.shipUnitController)
                Singleton<PreviewManager>.Instance().EndPreview();
            Click();
            // The preview restarts only if the skill can still be clicked and is not a two-step
            // click.
            if (buff.CheckClickable() && !(skill is ITwoStepClick)) skill.shipUnitController.StartPreview();
        }
    }

    private void Select()
    {
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)) return;

        // The touch panel is offered only during the player's turn.
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn) return;
        if (buff == null) buff = skill.shipUnitController.GetBuff<Buff_Click>();
        if (buff.isPlayer && thisFramePower == null)
        {
            // If the skill is not clickable yet, DelayShow checks once more at the end of the
            // frame and shows the panel only if it has become clickable.
            if (buff.CheckClickable())
                Singleton<UIManager>.Instance().ShowPanel<TouchIClickPanel>(FilePath.touchIClickPanel, UI_Layer.Middle, panel =>
                {
                    // The panel is anchored to this unit and shows the buff's icon and keyword
                    // text. Confirming calls Handle, which runs all of its checks again.
                    panel.Refresh(transform,
                        buff.exhibitController.image.sprite,
                        buff.keyWordString, Handle);
                }, false);
            else StartCoroutine(DelayShow());
        }
    }

    private IEnumerator DelayShow()
    {
        yield return StaticTool.waitForEndOfFrame;
        if (buff.CheckClickable())
            Singleton<UIManager>.Instance().ShowPanel<TouchIClickPanel>(FilePath.touchIClickPanel, UI_Layer.Middle, panel =>
            {
                panel.Refresh(transform,
                    buff.exhibitController.image.sprite,
                    buff.keyWordString, Handle);
            }, false);
    }

    /// <summary>
    /// Runs the skill's real click and passes back its result. ClickPreview does the same for the
    /// preview path.
    /// </summary>
    public bool Click()
    {
        return skill.Clicked();
    }

    public bool ClickPreview()
    {
        return skill.ClickedPreview();
    }

    public void Init(ShipUnitSkill shipUnitSkill, bool isPlayer)
    {
        skill = shipUnitSkill;
        if (shipUnitSkill.shipUnitController != null)
            visual = shipUnitSkill.shipUnitController.shipUnitVisual;

        // The materials are cached once here. OnUpdate and GetNoSlotByHasSlot compare against and
        // assign these shared materials.
        outlineUnit = Materials.GetMaterial(FilePath.outlineUnitEquiptYellow);
        outlineUnitNoSlot = Materials.GetMaterial(FilePath.outlineUnitEquiptYellowNoSlot);
        lit = Materials.GetMaterial(FilePath.lit);
        outlineUnitOringe = Materials.GetMaterial(FilePath.outlineUnitOringe);
        outlineUnitOringeNoSlot = Materials.GetMaterial(FilePath.outlineUnitOringeNoSlot);
        outlineUnitOringeLighter = Materials.GetMaterial(FilePath.outlineUnitOringeLighter);
        outlineUnitOringeLighterNoSlot = Materials.GetMaterial(FilePath.outlineUnitOringeLighterNoSlot);
        buff = skill.shipUnitController.GetBuff<Buff_Use>();
        // Runs one update at once so the unit gets its outline without waiting for the next frame.
        OnUpdate();
    }

    /// <summary>
    /// Maps a yellow or orange outline to its no-slot variant by name. Unity names per-renderer
    /// material copies with a " (Instance)" suffix, so the suffix is removed before comparing. For
    /// example, a copy of outlineUnitOringe yields outlineUnitOringeNoSlot. Any other material,
    /// including lit, is returned unchanged.
    /// </summary>
    public Material GetNoSlotByHasSlot(SpriteRenderer spriteRenderer)
    {
        string name = spriteRenderer.material.name.Replace(" (Instance)", "");
        if (name == outlineUnit.name) return outlineUnitNoSlot;

        if (name == outlineUnitOringe.name) return outlineUnitOringeNoSlot;

        if (name == outlineUnitOringeLighter.name) return outlineUnitOringeLighterNoSlot;

        return spriteRenderer.material;
    }

    private void Update()
    {
        OnUpdate();
    }

    private void OnUpdate()
    {
        // These guards skip units whose skill is not clickable, units with no visual or controller
        // yet, and units being destroyed.
        if (skill == null) return;
        if (!(skill is IClick)) return;
        if (visual == null) return;
        if (visual.shipUnitController == null) return;
        if (skill.shipUnitController == null) return;
        if (skill.shipUnitController.destroying || skill.shipUnitController.destroyed) return;
        if (buff == null) buff = skill.shipUnitController.GetBuff<Buff_Click>();
        if (buff == null) return;
        // Sampled every frame so that Handle and Select can refuse clicks while a power is being
        // dragged.
        thisFramePower = PowerController.draggingPowerController;
        // The orange look is used in two cases: a player skill that is usable or preview-usable,
        // clickable, and on an active unit during the player turn; or any enemy skill during the
        // enemy turn. Every other case takes the lit branch.
        if ((visual.shipUnitController.shipUnitActive
             && (buff.useable || buff.useablePreview) && buff.isPlayer && buff.CheckClickable() && skill.isPlayer &&
             Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn) ||
            (!skill.isPlayer && Singleton<BattleManager>.Instance().turnStatus == TurnStatus.EnemyTurn))
        {
            if (useableShowSwitch != 1)
            {
                useableShowSwitch = 1;
                // enterMaterial is cleared on each switch. Units without slots get the NoSlot
                // variants, and only the hover field for that case is written.
                visual.shipUnitMod.enterMaterial = null;
                if (visual.shipUnitController.unitSlots.Count == 0)
                {
                    visual.shipUnitMod.SetSpritesMaterial(outlineUnitOringeNoSlot);
                    visual.shipUnitMod.defaultMaterial = outlineUnitOringeNoSlot;
                    visual.shipUnitMod.hoverMaterialNoSlot = outlineUnitOringeLighterNoSlot;
                }
                else
                {
                    visual.shipUnitMod.SetSpritesMaterial(outlineUnitOringe);
                    visual.shipUnitMod.defaultMaterial = outlineUnitOringe;
                    visual.shipUnitMod.hoverMaterial = outlineUnitOringeLighter;
                }
            }
        }
        else if (useableShowSwitch != 2)
        {
            // The unusable look shows the plain lit sprite and keeps the yellow outline only as
            // the hover material.
            useableShowSwitch = 2;
            visual.shipUnitMod.enterMaterial = null;
            visual.shipUnitMod.defaultMaterial = lit;
            visual.shipUnitMod.SetSpritesMaterial(lit);
            if (visual.shipUnitController.unitSlots.Count == 0)
                visual.shipUnitMod.hoverMaterialNoSlot = outlineUnitNoSlot;
            else
                visual.shipUnitMod.hoverMaterial = outlineUnit;
        }
    }
}
