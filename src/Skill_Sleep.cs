/*
 * Puts the unit to sleep at battle init, and again after it has been active for more than two
 * player turns. Sleep resets the counter and adds one to the Buff_Sleep count. Animator triggers
 * mark the first active turn and the return to sleep.
 */
using UnityEngine;
using UnityEngine.Events;
public class Skill_Sleep : ShipUnitSkill, IPlayerTurnInit
{
    [CopyThis]
    int awakeTurn;

    Animator a;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        a = this.FindModPartComponentByName<Animator>();
    }


    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        // Paired with the removal in RemoveBattleSkill, so the listener does not outlive the
        // skill.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, OnBattleInit);



    }



    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, OnBattleInit);
    }

    public void OnBattleInit()
    {
        Sleep();
    }




    public void OnPlayerTurnInit()
    {
        // Only turns spent active are counted. Example: the 1st active turn fires Trigger1, and
        // the 3rd sleeps and fires Trigger2.
        if (shipUnitController.shipUnitActive) awakeTurn++;
        if (awakeTurn > 2)
        {
            Sleep();
            if (a != null) a.SetTrigger("Trigger2");
        }
        else if (awakeTurn == 1)
        {
            if (a != null) a.SetTrigger("Trigger1");
        }
    }

    void Sleep()
    {
        awakeTurn = 0;
        SkillTextFlow("SkillTextFlow/Sleep");
        AddBuff<Buff_Sleep>().count.Value += 1;
    }
}
