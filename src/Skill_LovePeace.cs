/*
 * Counts the battle results reported to OnEqualListener and shows the count as "count/args[0]" on
 * the unit's text part. When the count reaches args[0], the enemy AI gets a surrender string and
 * surrender is set to true.
 */
using TMPro;

public class Skill_LovePeace : ShipUnitSkill, IEqualListener, IBattleStart
{
	[CopyThis(null)]
	private DynamicValue<int> equalCount = new DynamicValue<int>(0);

	private TextMeshPro text;

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		// Adds equalCount to extraArgs.
		extraArgs.Add(equalCount);
		text = FindModPartComponentByName<TextMeshPro>("Text");
	}

	public override void InitControllerAfter()
	{
		if ((bool)text)
		{
			// Shows the starting count, for example "0/3".
			string text = equalCount.Value + "/" + args[0];
			this.text.text = text;
		}
	}

	public void OnEqualListener(BattleResultInfo battleResultInfo)
	{
		equalCount.Value++;
		// Uses equality, so the surrender is set only on the call that reaches exactly args[0];
		// later calls only update the text.
		if (equalCount.Value == args[0])
		{
			(shipController as EnemyShipController).AIController.SetSurrenderString("CustomYell/Surrender_410");
			(shipController as EnemyShipController).AIController.surrender = true;
		}
		if ((bool)text)
		{
			text.text = equalCount.Value + "/" + args[0];
		}
		SkillTextFlowSpecial("SkillTextFlow/Equal");
	}

	public void OnBattleStart()
	{
		SkillTextFlowSpecial();
	}
}
