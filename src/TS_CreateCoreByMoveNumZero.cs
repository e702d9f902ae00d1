
/// <summary>
/// Creates a purple power of 9 whenever a move-count change leaves the ship at zero moves during a
/// battle that is not over. The preview checks the player ship's preview move count instead of the
/// passed ship data, and does not check inBattle.
/// </summary>
public class TS_CreateCoreByMoveNumZero : TreasureSkill, IMoveNumChange
{
    public void OnMoveNumChange(ShipData shipData, int offset)
    {
        if (!Singleton<BattleManager>.Instance().inBattle)
        {
            return;
        }
        if (shipData.currentMove == 0 && !Singleton<BattleManager>.Instance().battleOver)
        {
            CreatePower(9, PowerColor.Purple, true, false);
            Blink();
        }
    }

    public void OnMoveNumChangePreview(ShipData shipData, int offset)
    {
        if (Singleton<BattleManager>.Instance().playerShip.previewCurrentMove == 0 && !Singleton<BattleManager>.Instance().battleOver)
        {
            CreatePowerPreview(9, PowerColor.Purple);
            BlinkPreview();
        }
    }
}
