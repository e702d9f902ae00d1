/*
 * Gives the ship center row a shield with one charge, or two when the talent's global value is
 * nonzero. While charges remain, Replayce turns that line's damaged value into 0. Each time the
 * player's total on that row is below the enemy's, a charge is spent; at zero the replacement is
 * removed and the effect's Trigger is turned off.
 */
using UnityEngine;
using UnityEngine.VFX;

public class TA_StoneHeart : TalentSkill, IEqualListener
{
	private VisualEffect ve;

	public override void InitBattleSkill()
	{
		base.InitBattleSkill();
		if (GetTalentGlobalValue(dataTalent.ID) == 0)
		{
			count.Value = 1;
		}
		else
		{
			count.Value = 2;
		}
		GetPowerDataLineContainer(shipData.shipCenter.y).AddDamagedReplaces(Replayce);
		ve = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent + "ColorShield_StoneHeart", shipController.transform).GetComponent<VisualEffect>();
		ve.SetBool("Trigger", value: true);
		// The effect sits one unit to the right of that row's laser position.
		ve.transform.position = shipController.shipVisual.shipMod.laserPos[shipData.shipCenter.y].transform.position + Vector3.right;
	}

	protected override void RemoveBattleSkill()
	{
		base.RemoveBattleSkill();
		if (ve != null)
		{
			Object.Destroy(ve.gameObject);
		}
	}

	public void OnEqualListener(BattleResultInfo battleResultInfo)
	{
		if (battleResultInfo.playerLine == shipData.shipCenter.y && count.Value > 0 && battleResultInfo.playerTotal < battleResultInfo.enemyTotal)
		{
			count.Value--;
			if (count.Value == 0)
			{
				GetPowerDataLineContainer(shipData.shipCenter.y).RemoveDamagedReplaces(Replayce);
				if (ve != null)
				{
					ve.SetBool("Trigger", value: false);
				}
			}
		}
	}

	private int Replayce(PowerDataLineContainer powerDataLineContainer, int input)
	{
		return 0;
	}
}
