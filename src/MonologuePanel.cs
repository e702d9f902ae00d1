/*
 * Spawns a Monologue card for a translated line, or hides the panel and returns while a battle is
 * running. The pilot's head sprite and name are cached and are read again only when the
 * WantedManager's wantedProcess differs from the one last seen. The card comes from list under
 * this transform and starts at the panel origin.
 */
using System.Collections.Generic;
using Utils;
using UnityEngine;

public class MonologuePanel : BasePanel, IHideIgnore
{
    List<Monologue> list = new List<Monologue>();
    WantedProcess wantedProcess;
    Sprite head;
    string pilotName;
    public void ShowMonologue(string translated) {
        if (Singleton<BattleManager>.Instance().inBattle) {
            HideImmediately();
            return;
        }

        if (wantedProcess == null || wantedProcess != Singleton<WantedManager>.Instance().wantedProcess) {
            head = Singleton<ShipDatasManager>.Instance().currentPilotData.GetHeadSprite();
            pilotName = Singleton<ShipDatasManager>.Instance().currentPilotData.GetTranslatedName();
            wantedProcess = Singleton<WantedManager>.Instance().wantedProcess;
        }


        var go = UtilsClass.CreateResourcesByLowUse(list, transform, FilePath.monologue);
        go.transform.localPosition = Vector3.zero;
        go.Init(head, pilotName, translated);
    }
}
