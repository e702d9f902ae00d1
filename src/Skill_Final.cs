/*
 * Starts each player turn by offering the player a battle choice from a strong or a weak group,
 * following a five-turn cycle. On some strong turns it may offer a destroy group instead, at most
 * once per skill instance. The choice groups are static, so they are built once and shared by all
 * instances.
 */
using Utils;

public class Skill_Final : ShipUnitSkill
{
    bool destroyChoice;
    static BattleChoiceGroup weak;
    static BattleChoiceGroup strong;
    static BattleChoiceGroup destroy;

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnInit, PlayerInit);
        // Starting at -1 makes the first turn's increment yield index 0.
        index = -1;

        if(weak == null)
        {
            weak = BattleChoiceGroup.CreateBattleChoiceGroup(true,2,
            90002,90003,90004,90005,90014,90013,90007,90026,90020,90033,90034);

        }
        if(strong == null)
        {
            strong = BattleChoiceGroup.CreateBattleChoiceGroup(true,2,90001,90006,90019,90015,90031,90032);
        }
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnInit,PlayerInit);
    }
    int index = -1;

    private void PlayerInit()
    {
        // Slots 0 and 2 are strong, and slots 1, 3 and 4 are weak. For example, index 7 gives slot
        // 2, which may offer destroy.
        index++;
        if(index % 5 == 0)
        {
            if(index != 0 &&CheckDestroy())
            {
                // Offering destroy skips both the strong choice and SkillTextFlowSpecial for this
                // turn.
                return;
            }
            Strong();
        }
        else if(index % 5 == 1)
        {
            Weak();
        }
        else if(index % 5 == 2)
        {
            if(CheckDestroy())
            {
                return;
            }
            Strong();

        }
        else if(index % 5 == 3)
        {
            Weak();
        }
        else if(index % 5 == 4)
        {
            Weak();
        }

        SkillTextFlowSpecial();
        
    }

    void Strong()
    {
        BattleChoiceGroup.BattleChoice(strong);
    }

    void Weak()
    {
        BattleChoiceGroup.BattleChoice(weak);
    }

    bool CheckDestroy()
    {
        if(destroyChoice == false)
        {
            // With no opposing ship units, destroy is never offered.
            if(GetOppositeShipUnits().Count == 0)
            {
                return false;
            }
            if(UtilsClass.RandomRange(0,2,"key_"+GetType().Name) == 0)
            {
                if(destroy == null)
                {
                    destroy = BattleChoiceGroup.CreateBattleChoiceGroup(90010,90011,90012);
                }
                BattleChoiceGroup.BattleChoice(destroy);
                // The flag blocks any further destroy offers from this instance.
                destroyChoice = true;
                return true;
            }
        }
        return false;
    }
}
