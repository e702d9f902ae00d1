/*
 * Serves as the base for battle events. A static factory resolves the event class from its data
 * path, creates it and calls Init, which copies the data, ship references and integer args and
 * then runs InitBattleSkill. Subclasses read args, drive the shared event panel through the Set
 * methods, and unregister through RemoveListener.
 */
using Lean.Localization;
using System;
using System.Collections.Generic;
using HarmonyLib;
using Tool;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;

public class BattleEventSkill : BattleSkill
{
    public DataBattleEvent dataBattleEvent;

    public List<int> args = new List<int>();

    private BattleEventPanel eventPanel;

    public virtual void Init(DataBattleEvent dataBattleEvent, ShipData shipData, ShipController shipController)
    {
        this.dataBattleEvent = dataBattleEvent;
        this.shipData = shipData;
        this.shipController = shipController;

        // Args are appended, so a second Init on the same instance would duplicate them.
        // Subclasses that override Init call base first so these fields are set.
        for (int i = 0; i < dataBattleEvent.Args.Length; i++)
            args.Add(dataBattleEvent.Args[i]);

        InitBattleSkill();
    }

    /// <summary>
    /// 根据自才填写进度条内容
    /// </summary>
    /// <returns>进度条读条时长</returns>
    public virtual float ShowPanel()
    {
        // The panel is fetched lazily from BattlePanel on first use. The Set methods rely on it,
        // so ShowPanel or RefreshInfo must have run before them.
        if (eventPanel == null)
        {
            eventPanel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel).eventPanel;
        }
        return eventPanel.Init(dataBattleEvent.ID, this);
    }
    protected void RefreshInfo(string text)
    {
        if (eventPanel == null)
        {
            eventPanel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel).eventPanel;
        }
        eventPanel.RefreshInfo(text);
    }
    protected void Blink()
    {
    }

    protected void BlinkPreview()
    {

    }

    public void RemoveListener()
    {
        RemoveBattleSkill();
    }

    public static BattleEventSkill AddBattleEventSkill(DataBattleEvent data, ShipData shipData, ShipController shipController)
    {
        //动态生成类，以类名来
        Type type = AccessTools.TypeByName(FilePath.GetNameWithPath(data.SkillPath));
        // An unresolved name is logged and the battle goes on without the event.
        if (type == null)
        {
            Debug.LogError(FilePath.GetNameWithPath(data.SkillPath) + " Path is Invalid");
            return null;
        }

        // The type is created with its parameterless constructor and must derive from
        // BattleEventSkill.
        BattleEventSkill bes = Activator.CreateInstance(type) as BattleEventSkill;
        bes.Init(data, shipData, shipController);

        return bes;
    }

    protected void SetNormal()
    {
        eventPanel.SetNormal();
    }
    protected void SetFail()
    {
        eventPanel.SetFail();
    }
    protected void SetSucc()
    {
        eventPanel.SetSucc();
    }
    protected void SetOver()
    {
        eventPanel.SetOver();
    }
}
