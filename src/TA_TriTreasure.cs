/*
 * Offers a choice among three random battle events on the wanted panel and keeps the chosen index
 * in count. On the run's first wanted initialization, OnWantedFirstInit resets the choice to 1 and
 * stores the IDs of three filtered random events as a talent global list. On each later wanted
 * initialization, OnWantedInit rebuilds the choice widget from that stored list. The widget
 * reports selections back through SetIndex, and RefreshPanel pushes count to it again.
 * InitNormalSkill wires both handlers to their events, and OnProcessInited runs them directly when
 * the wanted process is already initialized.
 */
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using Utils;

public class TA_TriTreasure : TalentSkill, IProcessInited
{
    private WantedPanelBattleEventChoice w = null;

    /// <summary>
    /// Event IDs dropped from the pool when the current wanted is in its last big phase and its
    /// enemy type is 2.
    /// </summary>
    private List<int> lastBoss = new List<int>() { 10012 };
    /// <summary>
    /// Event IDs dropped from the pool when the wanted phases are at the end of all phases.
    /// </summary>
    private List<int> last = new List<int>() { 10004,10008,10012,10018,10019, 10020, 10023, 10025, 10032, 10033, 10034 };

    public void OnProcessInited()
    {
        if (!Singleton<WantedManager>.Instance().wantedProcess.inited)
        {
            return;
        }
        // First-init has to run before OnWantedInit, which returns early when the global list it
        // reads has not been stored.
        OnWantedFirstInit();
        OnWantedInit();
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedFirstInit, OnWantedFirstInit);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedInit, OnWantedInit);
        if (w != null)
        {
            Object.DestroyImmediate(w.gameObject);
        }
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedFirstInit, OnWantedFirstInit);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedInit, OnWantedInit);
        if (w != null)
        {
            Object.DestroyImmediate(w.gameObject);
        }
    }

    private void OnWantedInit()
    {
        WantedPanel panel = Singleton<UIManager>.Instance().GetPanel<WantedPanel>(FilePath.wantedPanel);
        if (panel == null)
        {
            return;
        }

        List<int> listData = GetTalentGlobalListValue(talent.id);
        if (listData == null)
        {
            return;
        }

        if (w != null)
        {
            // Destroys any earlier widget, so repeated initializations leave only one choice
            // widget under the panel background.
            Object.DestroyImmediate(w.gameObject);
        }
        w = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.wantedPanelBattleEventChoice, panel.backgroundBase).GetComponent<WantedPanelBattleEventChoice>();
        // Stored IDs are mapped back to event data. count.Value is passed as the current selection
        // and SetIndex as the selection callback.
        w.Init(listData.Select(id => DataBattleEventManager.Instance().GetDataByID(id)).ToList(), count.Value, SetIndex);
    }

    public void RefreshPanel()
    {
        if (w == null)
        {
            return;
        }
        w.RefreshPanel(count.Value);
    }

    private void SetIndex(int index)
    {
        count.Value = index;
    }

    private void OnWantedFirstInit()
    {
        count.Value = 1;
        SetTalentGlobalListValue(talent.id, RandomEvents().Select(data => data.ID).ToList());
    }

    private List<DataBattleEvent> RandomEvents()
    {
        int proID = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetSaveDataID();
        int total = Singleton<SaveManager>.Instance().GetSaveShipDataTotalLV();
        List<int> banEnemys = new List<int>();
        foreach (TalentSkill t in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
        {
            banEnemys.AddRange(t.dataTalent.BanEnemyList);
        }
        int eid = Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.ID;
        bool check1 = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.IsCurrentEndOfAllPhases();
        bool check2 = Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.IsLastBigPhases() && Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 2;
        List<DataBattleEvent> list = DataBattleEventManager.Instance().GetDataListByInGame(true);
        // Removes events not offered for the current ship's save data ID and events that ban the
        // current wanted enemy. It also removes the phase-restricted IDs when check1 or check2
        // holds.
        UtilsClass.ListRemoveByAction(list, data =>
        {
            if (!data.Pros.Contains(proID))
            {
                return true;
            }
            if (data.BanEnemyIDs.Contains(eid))
            {
                return true;
            }
            if (check1 && last.Contains(data.ID))
            {
                return true;
            }
            if (check2 && lastBoss.Contains(data.ID))
            {
                return true;
            }
            return false;
        });

        // Picks 3 events from what remains. The key comes from the runtime type name, giving
        // "key_TA_TriTreasure" for this class.
        return UtilsClass.RandomValues(list, 3, "key_" + GetType().Name);
    }
}
