/// <summary>
/// Runs the base option setup, then passes this option's arguments to CheckShip.
/// </summary>
public class OC_ShipLimit : OptionContent
{
	public override void OnOptionInit(ref string des)
	{
		base.OnOptionInit(ref des);
		CheckShip(args);
	}
}
