/*
 * On overclock, loads an extra power of args[0] into this unit and switches to the active sprite
 * with the SmokeToon effect's Open flag on. The next player-turn start switches both back. The
 * trigger flag is marked CopyThis so the state carries over, and the overclock effect of its
 * Buff_Overclock is turned off.
 */
using UnityEngine;
using UnityEngine.VFX;
public class Skill_OverclockPowerOverLimit : ShipUnitSkill, IOverclock, IPlayerTurnInit
{
	[CopyThis]
	private bool trigger = false;

	private VisualEffect smoke;

	private Sprite normal;

	private Sprite active;

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		normal = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_overheat");
		active = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_overheat_active");
		GetBuff<Buff_Overclock>().SetHasNoOverclockEffect(true);
		trigger = false;
	}

	public override void InitControllerAfter()
	{
		base.InitControllerAfter();
		smoke = FindModPartComponentByName<VisualEffect>("SmokeToon");
		// Applied here rather than in OnInitController because smoke is looked up only now;
		// applying earlier would miss the effect.
		Trigger(trigger);
	}

	public void OnOverclock(PowerData powerData)
	{
		shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
		SkillTextFlow();
		Trigger(val: true);
	}

	/// <summary>
	/// Stores the state, then applies it, skipping a sprite that failed to load or a missing smoke
	/// part.
	/// </summary>
	private void Trigger(bool val)
	{
		trigger = val;
		if (val)
		{
			if (active != null)
			{
				ChangeSprite(active);
			}
			if (smoke != null)
			{
				smoke.SetBool("Open", value: true);
			}
		}
		else
		{
			if (normal != null)
			{
				ChangeSprite(normal);
			}
			if (smoke != null)
			{
				smoke.SetBool("Open", value: false);
			}
		}
	}

	public void OnOverclockPreview(PowerData powerData)
	{
		shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
	}

	public void OnPlayerTurnInit()
	{
		Trigger(val: false);
	}
}
