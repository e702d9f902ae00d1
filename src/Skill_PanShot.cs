/*
 * When this unit itself receives power, stores the current battle round and registers
 * DamagedReplace on the power line container of its row, then removes the unit from the ship.
 * DamagedReplace returns args[0] in place of the line's damage result only during a stored round,
 * and passes other results through. The preview path keeps the container in lineContainerPreview
 * so OnPreviewEnd can unregister the delegate from it. Without a stored container, OnPreviewEnd
 * unregisters from the current row's container.
 */
using UnityEngine;
using UnityEngine.Events;
using Utils;

public class Skill_PanShot : ShipUnitSkill, IPowerLoaded , IPreviewEnd
{
    PowerDataLineContainer lineContainerPreview;
    int DamagedReplace(PowerDataLineContainer powerDataLineContainer,int result)
    {
        // A preview match on numPreview returns args[0]. Otherwise num is checked in either mode,
        // so a round stored by a real load also replaces damage while previewing: for example, num
        // 3 in round 3 yields args[0].
        if(Singleton<PreviewManager>.Instance().isPreviewing && Singleton<BattleManager>.Instance().round == numPreview.Value)
        {
            return args[0];
        }
        if(Singleton<BattleManager>.Instance().round == num.Value)
        {
            return args[0];
        }
        return result;
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;

        num.Value = Singleton<BattleManager>.Instance().round;
        GetPowerDataLineContainer(shipUnitController.coor.y).AddDamagedReplaces(DamagedReplace);

        shipController.RemoveUnit(shipUnitController);
        SkillTextFlow();
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound+"PanShot!/PanShot!");
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;

        numPreview.Value = Singleton<BattleManager>.Instance().round;
        lineContainerPreview = GetPowerDataLineContainer(shipUnitController.coor.y);
        lineContainerPreview.AddDamagedReplaces(DamagedReplace);

        shipController.RemoveUnitPreview(shipUnitController);
    }

    public void OnPreviewEnd()
    {
        if(lineContainerPreview!=null)
        {
            lineContainerPreview.RemoveDamagedReplaces(DamagedReplace);
            lineContainerPreview = null;
        }
        else
        {
            GetPowerDataLineContainer(shipUnitController.coor.y).RemoveDamagedReplaces(DamagedReplace);
        }
    }
}
