/*
 * A countdown unit. Each countdown destroys the frontmost cells of both its own ship and the
 * opposing ship, with a burning effect at each cell. It then triggers the ship's destroy animation
 * and raises num, which picks the yell line. A UI panel with three count images and a text is
 * built lazily on the first player-turn init. Every update refreshes the panel from
 * Buff_CountDown, and it is hidden and destroyed when listeners are removed. The range effect
 * reports the cells the countdown would destroy.
 */
using System;
using System.Collections.Generic;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;
using Utils;

public class Skill_Snap : ShipUnitSkill, ICountDown, IPlayerTurnInit, IUpdater, IRangeEffectCell
{
	List<Image> images = new List<Image>();
	Animator a;

	GameObject fireDust;

	TextMeshProUGUI text;

	Buff_CountDown buff;

	/// <summary>
	/// Colour for remaining count images and the text. The grey one below marks used images.
	/// </summary>
	private Color red = UtilsClass.GetColor255(255f, 76f, 76f, 200f);

	private Color redalhpa = UtilsClass.GetColor255(176f, 176f, 176f, 50f);

	string desExtra;

	public void OnPlayerTurnInit()
	{
		// The text doubles as the "panel built" flag, so the panel, images and buff are set up
		// only once.
		if (!(text != null))
		{
			GameObject obj = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectUnit + "UI_Snap", Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.Top).transform);
			obj.transform.localScale = Vector3.one;
			images.Add(obj.transform.Find("Count1").GetComponent<Image>());
			images.Add(obj.transform.Find("Count2").GetComponent<Image>());
			images.Add(obj.transform.Find("Count3").GetComponent<Image>());
			text = obj.GetComponentInChildren<TextMeshProUGUI>();
			text.color = red;
			buff = shipUnitController.GetBuff<Buff_CountDown>();
			desExtra = LeanLocalization.GetTranslationText("ExtraDes/92069_1");
		}
	}

	private void Refresh()
	{
		// Does nothing until the panel exists, which also keeps buff from being read before it is
		// assigned.
		if (!(text == null))
		{
			text.text = string.Format(desExtra, buff.count.Value);
			// Example: limit 3 and count 1 give 2 remaining, so the first two images are red and
			// the third is faded.
			int num = buff.countLimit.Value - buff.count.Value;
			for (int i = 0; i < images.Count; i++)
			{
				if (i < num)
				{
					images[i].color = red;
				}
				else
				{
					images[i].color = redalhpa;
				}
			}
		}
	}

	public override void RemoveListener()
	{
		base.RemoveListener();
		if (text != null)
		{
			// The panel root is the text's parent and is removed through its hide controller.
			text.transform.parent.GetComponent<UIAAHideController>().HideAndDestroy();
		}
	}

	public void OnCountDown()
	{
		List<ShipCell> shipCellsFrontest = GetShipCellsFrontest();
		if (shipCellsFrontest.Count > 0)
		{
			foreach (ShipCell item in shipCellsFrontest)
			{
				CreateBurningEffect(item.obj.transform.position, shipController);
				shipController.DestroyCell(item.coor);
			}
		}
		List<ShipCell> oppositeShipCellsFrontest = GetOppositeShipCellsFrontest();
		ShipController opposite = OppositeController();
		if (oppositeShipCellsFrontest.Count > 0)
		{
			foreach (ShipCell item2 in oppositeShipCellsFrontest)
			{
				CreateBurningEffect(item2.obj.transform.position, opposite);
				opposite.DestroyCell(item2.coor);
			}
		}
		a = this.FindShipControllerModPartByName<Animator>("ship_destroy");
		if (a != null)
		{
			a.SetTrigger("Tri");
		}
		// The fire dust is loaded once and kept for later countdowns.
		if (fireDust == null)
		{
			fireDust = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.fireDust);
			fireDust.transform.SetParent(base.shipController.shipVisual.shipMod.particle.transform);
			fireDust.transform.localScale = Vector3.one;
			fireDust.transform.position = Vector3.zero;
		}
		num.Value++;
		// The yell key uses the already incremented num.
		Yell("CustomYell/905_" + num.Value);
		SkillTextFlow();
	}

	/// <summary>
	/// Parents the effect to the given ship's particle root and negates the x of both noise speeds,
	/// mirroring their horizontal drift.
	/// </summary>
	private void CreateBurningEffect(Vector3 pos, ShipController shipController)
	{
		GameObject obj = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.burning);
		obj.transform.SetParent(shipController.shipVisual.shipMod.particle.transform);
		obj.transform.localScale = Vector3.one;
		obj.transform.position = pos;
		VisualEffect component = obj.GetComponent<VisualEffect>();
		Vector2 vector = component.GetVector2("NoiseSpeed");
		Vector2 vector2 = component.GetVector2("NoiseColorSpeed");
		component.SetVector2("NoiseSpeed", new Vector2(0f - vector.x, vector.y));
		component.SetVector2("NoiseColorSpeed", new Vector2(0f - vector2.x, vector2.y));
	}

	public void OnUpdater()
	{
		Refresh();
	}

	public void OnRangeEffectCell(Action<ShipCell> action)
	{
		List<ShipCell> shipCellsFrontest = GetShipCellsFrontest();
		if (shipCellsFrontest.Count > 0)
		{
			foreach (ShipCell item in shipCellsFrontest)
			{
				action(item);
			}
		}
		List<ShipCell> oppositeShipCellsFrontest = GetOppositeShipCellsFrontest();
		if (oppositeShipCellsFrontest.Count > 0)
		{
			foreach (ShipCell item2 in oppositeShipCellsFrontest)
			{
				action(item2);
			}
		}
	}
}
