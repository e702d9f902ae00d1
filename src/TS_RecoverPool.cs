/// <summary>
/// At the start of the player's turn in battle round args[0], adds battle color slots 3, 2 and 1 in
/// that order, then blinks.
/// </summary>
public class TS_RecoverPool : TreasureSkill,
    IPlayerTurnPre{
    public void OnPlayerTurnPre(){
        if (IsBattleRoundEqualTo(args[0])){
            shipData.AddColorSlotList_Battle(3);
            shipData.AddColorSlotList_Battle(2);
            shipData.AddColorSlotList_Battle(1);
            Blink();
        }
    }
}
