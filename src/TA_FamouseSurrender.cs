/*
 * Makes the first normal-type enemy fought in each area surrender. count acts as a once-per-area
 * flag: it is set to 1 on process init and on each new area, and cleared when a normal enemy
 * battle starts. At init the talent also installs Check, which drops the first entry of battle
 * event lists 0, 1 and 2.
 */
using System.Collections.Generic;

public class TA_FamouseSurrender : TalentSkill, IBattleStartPreBefore, IProcessInited, IProcessNewArea
{
    public void OnProcessNewArea()
    {
        count.Value = 1;
    }

    public void OnBattleStartPreBefore()
    {
        if ((Singleton<BattleManager>.Instance().enemyShip.shipData as EnemyShipData).enemyType == EnemyType.Nomal)
        {
            if (count.Value == 1)
            {
                // The flag is cleared only when a surrender is granted, so non-normal battles do
                // not use up the area's surrender.
                Singleton<BattleManager>.Instance().enemyShip.AIController.surrender = true;
                count.Value = 0;
            }
        }
    }

    public void OnProcessInited()
    {
        Singleton<WantedManager>.Instance().wantedProcess.setBattleEventAction = Check;
        count.Value = 1;
    }

    private void Check(Dictionary<int, List<int>> tempDic)
    {
        // Requires keys 0, 1 and 2, each with at least one entry. A missing key or an empty list
        // throws.
        tempDic[0].RemoveAt(0);
        tempDic[1].RemoveAt(0);
        tempDic[2].RemoveAt(0);
    }
}
