/// <summary>
/// A usable skill that spends one ship move to create a power of the color args[0]. OnUpdater
/// enables the use buff only during the player turn while moves remain. OnClick checks the move
/// count again before spending, and OnClickPreview does the same against the preview move count.
/// </summary>
public class Skill_CostMoveToCore : ShipUnitSkill, IUse, IClick,IUpdater
{
    private Buff_Use buff;
    public void OnClick()
    {
        if (shipController.shipData.currentMove>0)
        {
            shipController.shipData.SetMove_Battle(-1);
            CreatePower(9, (PowerColor)args[0], true,false);
            SkillTextFlow();
        }
    }

    public void OnUpdater()
    {
        if (buff == null)
        {
            buff = GetBuff<Buff_Use>();
        }
        // Nothing changes until the use buff can be found.
        if (buff == null)
            return;
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            buff.useable = false;
            return;
        }
        if (shipData.currentMove ==0)
        {
            buff.useable = false;
            return;
        }
        buff.useable = true;
    }

    public void OnClickPreview()
    {
        if (shipController.previewCurrentMove>0)
        {
            // The preview move count is passed by ref so SetMove_BattlePreview can lower it in
            // place.
            shipController.shipData.SetMove_BattlePreview(ref shipController.previewCurrentMove, -1);
            CreatePowerPreview(9, (PowerColor)args[0]);
        }
        
    }
}
