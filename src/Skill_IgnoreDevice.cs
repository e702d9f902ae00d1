/*
 * Makes one row of the ship reject power while this unit holds a loaded power, and switches the
 * row's visuals to match. A real load into this unit sets trigger, and a preview load sets
 * triggerPreview. CaculateResult is registered on every row's PowerDataLineContainer and returns
 * false for this unit's own row while either flag is set. Refresh fades the row's line sprites,
 * tweens the jet effect's "Ghost" value and sends OnMark to each IMark skill in the row.
 * OnClearPower resets both flags and runs Refresh again, so every visual change is reversed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.VFX;

public class Skill_IgnoreDevice : ShipUnitSkill, IPowerLoaded, IBattleClear, IClearPower, IMark
{
	/// <summary>
	/// Set only by a real load into this unit, and cleared only by OnClearPower.
	/// </summary>
	private DynamicValue<bool> trigger = new DynamicValue<bool>(false);

	/// <summary>
	/// Set by a preview load into this unit; CaculateResult reads it together with trigger.
	/// </summary>
	private DynamicValue<bool> triggerPreview = new DynamicValue<bool>(false);

	private SpriteRenderer lineEnable;

	private SpriteRenderer lineDisable;

	private VisualEffect jet;

	private Tween spriteEnableTween;

	private Tween spriteDisableTween;

	private Tween jetTween;

	private SpriteRenderer deviceSpriteDisable;

	private SpriteRenderer deviceSpriteEnable;

	private Tween deviceSpriteEnableTween;

	private Tween deviceSpriteDisableTween;

	/// <summary>
	/// White with zero alpha, so a DOColor tween toward it fades a sprite out without changing its
	/// tint.
	/// </summary>
	private Color transparency = new Color(1f, 1f, 1f, 0f);

	private float duration = 0.5f;

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		// From how OnMark uses them, "0" is the device sprite shown while unmarked and "1" is the
		// one shown while marked.
		deviceSpriteEnable = FindModPartComponentByName<SpriteRenderer>("0");
		deviceSpriteDisable = FindModPartComponentByName<SpriteRenderer>("1");
	}

	public override void OnInitProperty(bool upgrade = false)
	{
		base.OnInitProperty(upgrade);
		// Line sprites are looked up by row, so row 3 uses "3_1" (shown while idle) and "3_0"
		// (shown while triggered); if the part is missing, the line fields stay null and Refresh
		// returns early.
		Transform transform = FindShipControllerModPartByName<Transform>("ship_transparency");
		if ((bool)transform)
		{
			int y = shipUnitController.coor.y;
			lineEnable = transform.Find(y + "_1").GetComponent<SpriteRenderer>();
			lineDisable = transform.Find(y + "_0").GetComponent<SpriteRenderer>();
			// Only rows 1 and 3 get a jet effect; on other rows jet stays null and Refresh skips
			// the VFX tween.
			if (y == 1)
			{
				jet = FindShipControllerModParticlePartByName<Transform>("Jet").Find("Jet_Ghost_1").GetComponent<VisualEffect>();
			}
			else if (y == 3)
			{
				jet = FindShipControllerModParticlePartByName<Transform>("Jet").Find("Jet_Ghost_0").GetComponent<VisualEffect>();
			}
		}
		// Applies the current trigger state to the sprites that were just found.
		Refresh();
	}

	private void Refresh()
	{
		// Returning here also skips the OnMark calls, so row units are not marked when the line
		// sprites are missing or the ship is dead.
		if (!lineEnable || !lineDisable || shipController.isDead)
		{
			return;
		}
		// Kills any tween still running, so toggling quickly never leaves two tweens driving the
		// same colour or value.
		if (spriteEnableTween != null)
		{
			spriteEnableTween.Kill();
		}
		if (spriteDisableTween != null)
		{
			spriteDisableTween.Kill();
		}
		if (jetTween != null)
		{
			jetTween.Kill();
		}
		if (trigger.Value)
		{
			spriteEnableTween = lineEnable.DOColor(transparency, duration);
			spriteDisableTween = lineDisable.DOColor(Color.white, duration);
			if ((bool)jet)
			{
				// The local val is tweened from 0 to 1 over duration, and OnUpdate pushes it to
				// the effect each frame, because DOTween only animates the captured variable.
				jet.SetFloat("Ghost", 0f);
				float val = 0f;
				jetTween = DOTween.To(() => val, delegate(float end)
				{
					val = end;
				}, 1f, duration).OnUpdate(delegate
				{
					jet.SetFloat("Ghost", val);
				});
			}
			// Marks every row unit whose skill implements IMark with the new state; here that
			// state is true.
			foreach (ShipUnitController lineUnit in GetShipUnitsByLine(shipUnitController.coor.y))
			{
				if (lineUnit.skill is IMark)
				{
					(lineUnit.skill as IMark).OnMark(trigger.Value);
				}
			}
			return;
		}
		// Reverse path: the idle line fades back in and Ghost tweens from 1 down to 0; 0.5f is the
		// same as the default duration.
		spriteEnableTween = lineEnable.DOColor(Color.white, 0.5f);
		spriteDisableTween = lineDisable.DOColor(transparency, 0.5f);
		if ((bool)jet)
		{
			jet.SetFloat("Ghost", 1f);
			float val = 1f;
			jetTween = DOTween.To(() => val, delegate(float end)
			{
				val = end;
			}, 0f, duration).OnUpdate(delegate
			{
				jet.SetFloat("Ghost", val);
			});
		}
		// trigger.Value is false on this path, so marked row units switch back.
		foreach (ShipUnitController lineUnit in GetShipUnitsByLine(shipUnitController.coor.y))
		{
			if (lineUnit.skill is IMark)
			{
				(lineUnit.skill as IMark).OnMark(trigger.Value);
			}
		}
	}

	public override void InitBattleSkill()
	{
		base.InitBattleSkill();
		SignInDynamicValuePair(trigger, triggerPreview);
		// CaculateResult is added to every row's container, and it filters to this unit's row
		// itself.
		foreach (KeyValuePair<int, PowerDataLineContainer> powerDataLineContainer in shipController.powerDataLineContainers)
		{
			powerDataLineContainer.Value.AddCaculateResult(CaculateResult);
		}
		battleClearSelfRemoveListener = true;
	}

	protected override void RemoveBattleSkill()
	{
		base.RemoveBattleSkill();
		// The ship may already be destroyed; in that case the callbacks are not removed from its
		// containers.
		if (!shipController)
		{
			return;
		}
		foreach (KeyValuePair<int, PowerDataLineContainer> powerDataLineContainer in shipController.powerDataLineContainers)
		{
			powerDataLineContainer.Value.RemoveCaculateResult(CaculateResult);
		}
	}

	public void OnBattleClear()
	{
		NormalBattleDynamicRemoves();
	}

	private bool CaculateResult(PowerDataLineContainer powerDataLineContainer)
	{
		// Any other row's container is left to its other rules; for example, a unit on row 2 never
		// blocks row 1.
		if (powerDataLineContainer != GetPowerDataLineContainer(shipUnitController.coor.y))
		{
			return true;
		}
		if (trigger.Value || triggerPreview.Value)
		{
			return false;
		}
		return true;
	}

	public void OnPowerLoaded(PowerData powerData)
	{
		// The double negation means "only when the loaded unit is this one".
		if (!(shipUnitController != powerData.shipUnitController))
		{
			trigger.Value = true;
			Refresh();
			// Yell is passed three yell keys.
			Yell("CustomYell/307_1", "CustomYell/307_2", "CustomYell/307_3");
			SkillTextFlowSpecial();
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (!(shipUnitController != powerData.shipUnitController))
		{
			// Only the preview flag changes here; visuals update only on a real load.
			triggerPreview.Value = true;
		}
	}

	public void OnClearPower()
	{
		trigger.Value = false;
		triggerPreview.Value = false;
		Refresh();
	}

	/// <summary>
	/// Hides slot backgrounds and shadows when marked and restores them when unmarked. It swaps
	/// which device sprite acts as the unit's slotBasedRenderer and spriteRenderers[0], so code
	/// that reads those fields works on the visible sprite.
	/// </summary>
	public void OnMark(bool trigger)
	{
		// Kills the device tweens, so a quick second OnMark call overrides the first one.
		if (deviceSpriteEnableTween != null)
		{
			deviceSpriteEnableTween.Kill();
		}
		if (deviceSpriteDisableTween != null)
		{
			deviceSpriteDisableTween.Kill();
		}
		if (trigger)
		{
			foreach (ShipUnitSlot unitSlot in shipUnitController.unitSlots)
			{
				unitSlot.slotVisual.background.enabled = false;
			}
			List<SpriteRenderer> shadows = shipUnitController.shipUnitVisual.shipUnitMod.shadows;
			foreach (SpriteRenderer shadow in shadows)
			{
				shadow.gameObject.SetActive(false);
			}
			// The material moves only when the renderer actually changes: the old renderer's
			// material goes to the new one, and the old renderer gets defaultMaterial. A repeated
			// OnMark(true) therefore leaves the material where it is.
			if (shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer != deviceSpriteDisable)
			{
				deviceSpriteDisable.material = shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer.material;
				shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer.material = shipUnitController.shipUnitVisual.shipUnitMod.defaultMaterial;
			}
			shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer = deviceSpriteDisable;
			shipUnitController.shipUnitVisual.shipUnitMod.spriteRenderers[0] = deviceSpriteDisable;
			deviceSpriteEnableTween = deviceSpriteEnable.DOColor(transparency, duration);
			deviceSpriteDisableTween = deviceSpriteDisable.DOColor(Color.white, duration);
		}
		else
		{
			foreach (ShipUnitSlot unitSlot in shipUnitController.unitSlots)
			{
				unitSlot.slotVisual.background.enabled = true;
			}
			List<SpriteRenderer> shadows = shipUnitController.shipUnitVisual.shipUnitMod.shadows;
			foreach (SpriteRenderer shadow in shadows)
			{
				shadow.gameObject.SetActive(true);
			}
			if (shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer != deviceSpriteEnable)
			{
				deviceSpriteEnable.material = shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer.material;
				shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer.material = shipUnitController.shipUnitVisual.shipUnitMod.defaultMaterial;
			}
			shipUnitController.shipUnitVisual.shipUnitMod.slotBasedRenderer = deviceSpriteEnable;
			shipUnitController.shipUnitVisual.shipUnitMod.spriteRenderers[0] = deviceSpriteEnable;
			deviceSpriteDisableTween = deviceSpriteDisable.DOColor(transparency, duration);
			deviceSpriteEnableTween = deviceSpriteEnable.DOColor(Color.white, duration);
		}
	}
}
