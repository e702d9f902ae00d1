/*
 * On full load, breaks args[0] on the enemy ship's break system; the preview marks that break
 * damage instead.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LoadFullHalfBreakEnemy : ShipUnitSkill, ILoadFull
{
	public void OnLoadFull()
	{
		Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(args[0]);
		SkillTextFlow();
	}

	public void OnLoadFullPreview()
	{
		Singleton<BattleManager>.Instance().enemyShip.SignBreakDamagePreview(args[0]);
	}
}
