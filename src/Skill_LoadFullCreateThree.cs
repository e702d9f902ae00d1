/*
 * On full load, calls CreatePower three times with its defaults, mirrored by three preview calls.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LoadFullCreateThree : ShipUnitSkill, ILoadFull
{
	public void OnLoadFull()
	{
		CreatePower();
		CreatePower();
		CreatePower();
		SkillTextFlow();
	}
    public void OnLoadFullPreview()
	{
		CreatePowerPreview();
		CreatePowerPreview();
		CreatePowerPreview();
	}
}
