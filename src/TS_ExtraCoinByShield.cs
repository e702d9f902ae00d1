
/// <summary>
/// Sets a flag at battle clear if shield remains and the boss-successive run is not active. At
/// battle end, if the flag is set, it adds args[0] as an extra coin item, counts it and clears the
/// flag. The battleClearPre listener is added in InitBattleSkill and removed with the battle skill.
/// </summary>
public class TS_ExtraCoinByShield : TreasureSkill, IBattleEnd, IBattleClearPre
{
    bool tri;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        tri = false;
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleClearPre, OnBattleClearPre);
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleClearPre, OnBattleClearPre);
    }

    public void OnBattleClearPre()
    {
        //保留一点护盾值
        if (shipData.currentShield > 0 && !Singleton<WantedManager>.Instance().wantedProcess.onBossSuccessive)
        {
            tri = true;
        }
    }

    public void OnBattleEnd()
    {
        if (tri)
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraCoinItem(args[0]);
            count.Value += args[0];
            tri = false;
            Blink();
        }
    }
}
