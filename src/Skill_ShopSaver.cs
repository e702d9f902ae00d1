/*
 * Adds extra event items to the current wanted entry when a battle ends, and on loss removes this
 * unit and fails one specific battle event.
 */
using UnityEngine;

public class Skill_ShopSaver : ShipUnitSkill, IBattleEnd, ILose
{
    public void OnBattleEnd()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess != null)
        {
            // One item is added per count in args[0], so a zero or negative count adds none.
            for (int i = 0; i < args[0]; i++)
            {
                Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(990);
            }
        }
    }

    public void OnLose(DamageMaker damageMaker)
    {
        shipController.RemoveUnit(shipUnitController);
        BattlePanel panel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
        if (panel != null)
        {
            if (panel.eventPanel.eventID == 10018)
            {
                panel.eventPanel.SetFail();
            }
        }
    }
}
