/*
 * Rewards repeating a load: when a loaded power has the same number and colors as the previous
 * one, each cannon among the ship's center units gets extra power of val times the number of
 * copies in enables. The static cur, enables, marks and powerControllers are shared by all copies.
 * Only cur reacts to loads and draws marks, so stacked copies act once with a scaled amount. Marks
 * over matching hand powers are redrawn whenever a power is created or changes number or color.
 * Before the process is inited, it also moves the unit right of the ship center into an empty
 * center cell.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class TA_Resonate : TalentSkill, ILoadPowerPre, ICreatedPower, IPowerPointUp, IPowerColorAdd, IPowerColorUp, IPowerColorDown, IProcessInitedAfter
{
	private int lastNum = -1;

	private PowerColors lastColor;

	private static List<GameObject> marks = new List<GameObject>();

	private static List<EnergyData> powerControllers = new List<EnergyData>();

	private static TA_Resonate cur;

	private static List<TA_Resonate> enables = new List<TA_Resonate>();

	private int val;

	public override void InitBattleSkill()
	{
		base.InitBattleSkill();
		Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, BattleInit);
		Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.loadPowerPre, OnLoadPowerPre);
		Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.loadPowerPrePreview, OnLoadPowerPrePreview);
		lastColor = new PowerColors(PowerColor.None);
		lastNum = -1;
		// Every copy clears cur and enables here, so BattleInit must run only after all copies are
		// initialised, or earlier copies drop out of enables.
		cur = null;
		enables.Clear();
		// A nonzero global talent value replaces args[0] as the per-copy bonus.
		val = GetTalentGlobalValue(dataTalent.ID);
		if (val == 0)
		{
			val = args[0];
		}
	}

	protected override void RemoveBattleSkill()
	{
		base.RemoveBattleSkill();
		Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, BattleInit);
		Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.loadPowerPre, OnLoadPowerPre);
		Singleton<EventCenter>.Instance().RemoveEventListener<PowerData>(EventName.loadPowerPrePreview, OnLoadPowerPrePreview);
	}

	private void BattleInit()
	{
		if (cur == null)
		{
			cur = this;
		}
		enables.Add(this);
	}

	public override void RemoveListener()
	{
		base.RemoveListener();
		// Nulls are dropped first so Destroy only gets live marks, then the shared list is
		// emptied.
		UtilsClass.RemoveNull(marks);
		foreach (GameObject mark in marks)
		{
			Object.Destroy(mark);
		}
		marks.Clear();
	}

	public void OnLoadPowerPre(PowerData powerData)
	{
		if (!(powerData.from.powerController == null) && !(cur != this))
		{
			if (lastNum == powerData.power && lastColor.HasSameColors(powerData.GetFromPowerColors()))
			{
				foreach (ShipUnitController shipCenterUnit in GetShipCenterUnit())
				{
					if (shipCenterUnit.shipUnitTag == ShipUnitTag.Cannon)
					{
						// Example: val 2 with three copies in enables gives each cannon 6 extra
						// power.
						shipCenterUnit.LoadPower(new PowerData(PowerDataType.PowerExtra, val * enables.Count));
					}
				}
				Blinks();
			}
			// The comparison base is updated on every qualifying load, matched or not, so a chain
			// of equal loads keeps triggering.
			lastNum = powerData.power;
			lastColor = powerData.GetFromPowerColors();
			RefreshMarks();
		}
	}

	public void OnLoadPowerPrePreview(PowerData powerData)
	{
		// Same test as OnLoadPowerPre, but lastNum and lastColor stay unchanged, so a preview
		// never shifts the comparison base.
		if (!(powerData.from.powerController == null) && !(cur != this) && lastNum == powerData.power && lastColor.HasSameColors(powerData.GetFromPowerColors()))
		{
			foreach (ShipUnitController shipCenterUnit in GetShipCenterUnit())
			{
				if (shipCenterUnit.shipUnitTag == ShipUnitTag.Cannon)
				{
					shipCenterUnit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, val * enables.Count));
				}
			}
			Blinks();
		}
	}

	private void RefreshMarks()
	{
		if (cur != this)
		{
			return;
		}
		UtilsClass.RemoveNull(marks);
		foreach (GameObject mark in marks)
		{
			if (mark != null)
			{
				mark.SetActive(false);
			}
		}
		powerControllers.Clear();
		foreach (EnergyData handPower in Singleton<PowerManager>.Instance().GetHandPowers())
		{
			// Only hand powers whose number and colors equal the last load get a mark, i.e. the
			// ones that would pass the next load test.
			if (handPower.power == lastNum && handPower.powerColors.HasSameColors(lastColor))
			{
				powerControllers.Add(handPower);
			}
		}
		foreach (EnergyData powerController in powerControllers)
		{
			GameObject gameObject = UtilsClass.CreateGameObjectByLowUse(marks, powerController.powerController.aboveBase, FilePath.effectTalent + "UI_TA_Resonate_Mark");
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
		}
	}

	private void Blinks()
	{
		foreach (TA_Resonate enable in enables)
		{
			enable.Blink();
		}
	}

	public void OnCreatedPower(EnergyData energyData)
	{
		RefreshMarks();
	}

	public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
	{
	}

	public void OnPowerPointUp(PowerController powerController)
	{
		RefreshMarks();
	}

	public void OnPowerPointUpPreview(EnergyDataPreview energyDataPreview)
	{
	}

	public void OnProcessInitedAfter()
	{
		if (!Singleton<WantedManager>.Instance().wantedProcess.inited)
		{
			OnShipShowAfter(shipData);
		}
	}

	public override bool OnShipShowAfter(ShipData shipData)
	{
		ShipCell content = shipData.grid.GetContent(shipData.shipCenter.x + 1, shipData.shipCenter.y);
		if (content != null && content.unitData != null)
		{
			Vector2Int shipCenter = shipData.GetShipCenter();
			ShipCell content2 = shipData.grid.GetContent(shipCenter.x, shipCenter.y);
			if (content2.shipCellStatus != ShipCellStatus.Empty)
			{
				return false;
			}
			// Swaps the two grid slots, then the cells' coor and shadowDir, so each cell's stored
			// position matches its new slot before shadows are redrawn.
			UtilsClass.Swap(ref shipData.grid.gridArray[shipData.grid.GetIndex(shipCenter.x + 1, shipCenter.y)], ref shipData.grid.gridArray[shipData.grid.GetIndex(shipCenter.x, shipCenter.y)]);
			UtilsClass.Swap(ref content.coor, ref content2.coor);
			UtilsClass.Swap(ref content.shadowDir, ref content2.shadowDir);
			content.RefreshUnitShadow();
			content2.RefreshUnitShadow();
			return true;
		}
		return false;
	}

	public void OnPowerColorAdd(EnergyData energyData, List<PowerColor> powerColorList)
	{
		RefreshMarks();
	}

	public void OnPowerColorAddPreview(EnergyDataPreview energyDataPreview, List<PowerColor> powerColorList)
	{
	}

	public void OnPowerColorUp(PowerController powerController)
	{
		RefreshMarks();
	}

	public void OnPowerColorUpPreview(EnergyDataPreview energyDataPreview)
	{
	}

	public void OnPowerColorDown(PowerController powerController)
	{
		RefreshMarks();
	}

	public void OnPowerColorDownPreview(EnergyDataPreview energyDataPreview)
	{
	}
}
