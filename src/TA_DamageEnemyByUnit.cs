/// <summary>
/// Each time battle start finishes, counts the units in the item manager and fires one DamageMaker
/// per unit, built from the opposite controller, this ship's controller and 1. It blinks once, only
/// when there was at least one unit.
/// </summary>
public class TA_DamageEnemyByUnit : TalentSkill, IBattleStartEndAfterOver
{
    public void OnBattleStartEndAfterOver()
    {
        int num = Singleton<ItemManager>.Instance().itemUnits.Count;
        if (num > 0)
        {
            for (int i = 0; i < num; i++)
            {
                DamageMaker damageMaker = new DamageMaker(OppositeController(), shipController, 1);
                damageMaker.Damage();
            }
            Blink();
        }
    }
}
