/*
 * One slot on a panel that collects units, filled by clicking it or dropping a unit onto it. It
 * shares selection state with its owning panel: two parallel lists of chosen input and output
 * units, kept index-aligned by adding and removing them in pairs, and the panel's current unit,
 * the one picked up or pointed at. Init must run before any pointer event, because every handler
 * uses panel. Refresh switches between showing the unit cell and the empty-slot effect and then
 * notifies the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.VFX;
using Utils;

/// <summary>
/// 战斗中联动面板上的单个选择框，可拖拽
/// 如果受控就为单选框，否则为多选框
/// </summary>
public class UnitSelectSlot: MonoBehaviour
{

    /// <summary>
    /// input处的defaultUnitData
    /// </summary>
    public UnitData unitDataInput;
    /// <summary>
    /// 根据input对应库内的UnitData
    /// </summary>
    public UnitData unitDataOutput;

    public VisualEffect ve;
    public EventTrigger eventTrigger;
    public ItemCell selectCell;
    /// <summary>
    /// Set by Init; null until then.
    /// </summary>
    private BaseHandleUnitPanel panel;

    public ButtonExtension buttonExtension;
    protected Material equiptBlueMaterial;
    protected Material equiptYellowMaterial;
    protected Material equiptRedMaterial;

    /// <summary>
    /// Clicks arrive through ButtonExtension and drops through the EventTrigger; both lead to
    /// ClickOrDrop.
    /// </summary>
    void Awake()
    {
        equiptYellowMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptYellow);
        equiptBlueMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptBlue);
        equiptRedMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptRed);
        buttonExtension.AddOnClick(OnClick);
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointEixt);
        UtilsClass.SetEventTrigger(EventTriggerType.Drop, eventTrigger, OnDrop);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="baseHandleUnitPanel"></param>
    public void Init(BaseHandleUnitPanel baseHandleUnitPanel)
    {
        panel = baseHandleUnitPanel;
        unitDataInput = null;
        unitDataOutput = null;
        selectCell.gameObject.SetActive(false);
        ve.gameObject.SetActive(true);
    }

    /// <summary>
    /// A null input empties the slot and shows the effect again; the panel is notified in both
    /// cases.
    /// </summary>
    public void Refresh(UnitData input, UnitData output)
    {
        unitDataInput = input;
        unitDataOutput = output;
        if (input != null)
        {
            selectCell.gameObject.SetActive(true);
            ve.gameObject.SetActive(false);
            selectCell.Refresh(input);
        }
        else
        {
            selectCell.gameObject.SetActive(false);
            ve.gameObject.SetActive(true);
        }
        panel.MarkOn();
    }

    public void OnPointEnter()
    {
        // Tips show only for a slot whose unit is already chosen and while nothing is being
        // dragged. The output is found at the same index in the parallel list, which depends on
        // the lists staying aligned. Making this unit current means a click on this slot will then
        // deselect it.
        if (panel.selectInputLists.Contains(this.unitDataInput)&&!DragManager.Instance().isDragging)
        {
            panel.currentUnitDataInput = this.unitDataInput;
            panel.currentUnitDataOutput = panel.selectOutputLists[panel.selectInputLists.IndexOf(this.unitDataInput)];
            panel.SeletedCreateTips();
        }
        ve.SetVector4("Color", RareColor.equiptYellow);
    }

    /// <summary>
    /// Both branches give the same result: blue when the panel holds a current unit, red otherwise.
    /// </summary>
    public void OnPointEixt()
    {
        if (DragManager.Instance().isDragging)
        {
            if (panel.currentUnitDataInput != null)
            {
                ve.SetVector4("Color", RareColor.equiptBlue);
            }
            else
            {
                ve.SetVector4("Color", RareColor.equiptRed);
            }
        }
        else
        {
            if (panel.currentUnitDataInput == null )
            {
                ve.SetVector4("Color", RareColor.equiptRed);
            }
            else
            {
                ve.SetVector4("Color", RareColor.equiptBlue);
            }
        }
    }

    public void OnDrop(BaseEventData baseEventData)
    {
        ClickOrDrop(baseEventData);
    }

    public void OnClick()
    {
        ClickOrDrop(null);
    }

    /// <summary>
    /// Step one deselects when the slot is filled and nothing is held, or the held unit is this
    /// slot's own. Step two empties a filled slot when a different, unchosen unit is held, so
    /// Confirm can put that unit in its place.
    /// </summary>
    public void ClickOrDrop(BaseEventData data)
    {
        //被选中且被选中优先于屏幕上选定的单位，则取消选中
        if(unitDataInput != null)
        {
            if(panel.currentUnitDataInput == null || unitDataInput == panel.currentUnitDataInput)
            {
                panel.selectInputLists.Remove(this.unitDataInput);
                panel.selectOutputLists.Remove(this.unitDataOutput);
                Refresh(null, null);
                panel.SetCheck(false);
                panel.currentUnitDataInput = null ;
                panel.currentUnitDataOutput = null ;
                return;
            }
        }

        //被选中且屏幕拎起了单位，通过替换的形式进行选中
        if(panel.currentUnitDataInput!=null && unitDataInput != null && !panel.selectInputLists.Contains(panel.currentUnitDataInput))
        {
            panel.selectInputLists.Remove(this.unitDataInput);
            panel.selectOutputLists.Remove(this.unitDataOutput);
            Refresh(null, null);
        }

        //如果选中了
        //可以选中则进行选中
        //不受控情况下会关闭拖拽的高亮
        if (Confirm())
        {
            OnPointEixt();
            if (data != null)
            {
                // The drop event is raised again only for real drops, since a click passes null
                // data.
                EventCenter.Instance().EventTrigger(EventName.drop, data);
            }
        }
    }

    /// <summary>
    /// Refuses when the list already holds useTimes units, when no current pair is set, or when the
    /// current unit is already chosen. For example, with useTimes 2 and two units chosen this
    /// returns false, unless ClickOrDrop's replacement step has just freed a place.
    /// </summary>
    private bool Confirm()
    {
        //数量一样就不操作
        if (panel.selectInputLists.Count == panel.useTimes)
        {
            return false;
        }

        //当前没有选中需要选择的单位
        if (panel.currentUnitDataInput == null || panel.currentUnitDataOutput == null)
        {
            return false;
        }

        //如果当前选中的已经包含，则不操作
        if (panel.selectInputLists.Contains(panel.currentUnitDataInput))
        {
            return false;
        }


        // Input and output are added together so their indexes stay aligned.
        panel.selectInputLists.Add(panel.currentUnitDataInput);
        panel.selectOutputLists.Add(panel.currentUnitDataOutput);
        Refresh(panel.currentUnitDataInput, panel.currentUnitDataOutput);
        return true;
    }
}
