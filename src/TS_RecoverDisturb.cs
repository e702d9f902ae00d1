/// <summary>
/// At the end of turn calculation in battle round args[0] only, clears the disturbed state on every
/// slot of every own ship unit, then blinks.
/// </summary>
public class TS_RecoverDisturb : TreasureSkill,
    ITurnCaculateEnd{
    public void OnTurnCaculateEnd(){
        if (!IsBattleRoundEqualTo(args[0])){
            return;
        }

        foreach (var s in GetShipUnits()){
            foreach (var v in s.unitSlots){
                if (v.isDisturbed){
                    v.SetDisturb(false);
                }
            }
        }

        Blink();
    }
}
