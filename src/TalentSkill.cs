/*
 * Base class for talent skills, adding talent data and progress counters to BattleSkill. Init
 * copies the args, registers the normal-skill listeners, and seeds count and countLimit from the
 * saved Talent. Afterwards, a change to either counter writes count into talent.count.
 * OnInitController attaches a ShipController and registers the battle listeners, and Remove clears
 * both sets of listeners, the UI slot and the callbacks.
 */
using System.Collections.Generic;
using HarmonyLib;
using Lean.Localization;
using LitJson.Extensions;
using TMPro;
using Tool.Database;
using UnityEngine;
using Utils;

//为到具体战斗的技能
public class TalentSkill : BattleSkill
{
    /// <summary>
    /// Filled in order from dataTalent.Args by InitData.
    /// </summary>
    public List<int> args = new List<int>();
    public Talent talent;

    public DataTalent dataTalent;

    [JsonIgnore] public DynamicValue<int> count = new DynamicValue<int>(0);

    [JsonIgnore] public DynamicValue<int> countLimit = new DynamicValue<int>(0);

    [JsonIgnore] public TalentSlotResult slotResult;
    //在选择后

    public virtual void Init(ShipData shipData, Talent talent, DataTalent dataTalent)
    {
        InitData(shipData, talent, dataTalent);
        InitNormalSkill();
        // Callbacks are cleared before seeding, so setting the values does not fire earlier
        // handlers. The handlers set just after replace any earlier ones.
        count.callback = null;
        countLimit.callback = null;
        count.Value = talent.count;
        countLimit.Value = talent.count;
        count.callback = () => { talent.count = count.Value; };
        countLimit.callback = () => { talent.count = count.Value; };
    }

    /// <summary>
    /// Returns false by default; overrides return true when they changed the ship being shown.
    /// </summary>
    public virtual bool OnShipShow(ShipData shipData)
    {
        return false;
    }

    public virtual bool OnShipShowAfter(ShipData shipData)
    {
        return false;
    }

    public void InitData(ShipData shipData, Talent talent, DataTalent dataTalent)
    {
        this.shipData = shipData;
        this.dataTalent = dataTalent;
        this.talent = talent;

        for (var i = 0; i < dataTalent.Args.Length; i++) args.Add(dataTalent.Args[i]);
    }

    public virtual void OnInitController(ShipController shipController)
    {
        this.shipController = shipController;
        InitBattleSkill();
    }

    public void SetController(ShipController shipController)
    {
        this.shipController = shipController;
    }

    public virtual void RemoveListener()
    {
        RemoveBattleSkill();
    }

    public virtual void Remove()
    {
        RemoveListener();
        RemoveNormalSkill();
        slotResult = null;

        count.callback = null;
        countLimit.callback = null;
    }

    public virtual string GetExtraDes()
    {
        return null;
    }

    /// <summary>
    /// Adds ProcessText to both callbacks. It must run after Init, because Init replaces the
    /// callbacks.
    /// </summary>
    protected void SignProcessText()
    {
        count.callback += ProcessText;
        countLimit.callback += ProcessText;
    }

    protected virtual void ProcessText()
    {
        if (slotResult != null)
        {
            // While the talent is not triggered, the text shows count/countLimit, such as 3/5.
            // Once triggered, it shows the localized finish text.
            if (!talent.trigger)
                slotResult.processText.text = string.Format(count.GetPrivateValue() + "/" + countLimit.GetPrivateValue());
            else
                slotResult.processText.text = LeanLocalization.GetTranslationText("TalentPanel/Finish");
        }
    }

    protected void AddBountyEvent(int id)
    {
        WantedManager.Instance().wantedProcess.AddBountyEvent(id);
    }

    /// <summary>
    /// Does nothing when no slotResult is attached.
    /// </summary>
    public void Blink()
    {
        if (slotResult != null) slotResult.Blink();
    }
}
