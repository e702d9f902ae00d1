/*
 * After any event that can change the hand (a power created, a power core destroyed, a power
 * loaded, or a failed load attempt), locks every hand power except the first and last. The preview
 * handlers are empty, so previews leave the locks as they are.
 */
using System.Collections.Generic;

public class Skill_MiddlePowerLock : ShipUnitSkill, IPowerLoaded, ICreatePower, IDestroyPowerCore, IBattleStart
{
	public override void InitBattleSkill()
	{
		base.InitBattleSkill();
		Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfterFalse, LoadFalse);
	}

	protected override void RemoveBattleSkill()
	{
		base.RemoveBattleSkill();
		Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPowerAfterFalse, LoadFalse);
	}

	private void LoadFalse(EnergyData energyData, ShipUnitController target)
	{
		RefreshLockPower();
	}

	public void OnBattleStart()
	{
		SkillTextFlowSpecial();
	}

	public void OnCreatePower(EnergyData energyData)
	{
		RefreshLockPower();
	}

	public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
	{
	}

	public void OnDestroyPowerCore(EnergyData energyData)
	{
		RefreshLockPower();
	}

	public void OnDestroyPowerCorePreview(EnergyDataPreview energyData)
	{
	}

	public void OnPowerLoaded(PowerData powerData)
	{
		RefreshLockPower();
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
	}

	private void RefreshLockPower()
	{
		List<EnergyData> handPowers = Singleton<PowerManager>.Instance().GetHandPowers();
		for (int i = 0; i < handPowers.Count; i++)
		{
			// Everything is locked first, then the two ends are unlocked. With 4 powers, indices 1
			// and 2 stay locked; with 1 or 2 powers, none do.
			handPowers[i].powerController.locked = true;
		}
		// Guards the index access on an empty hand.
		if (handPowers.Count > 0)
		{
			handPowers[0].powerController.locked = false;
			handPowers[handPowers.Count - 1].powerController.locked = false;
		}
	}
}
