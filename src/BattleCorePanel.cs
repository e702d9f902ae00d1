/*
 * Displays the power and power colour weights held by PowerManager in two sections, current and
 * under cooldown. Refresh copies the four live weight lists into local lists and hands each
 * section's weights, parent transforms and item lists to CorePanel.Refresh. It then turns off the
 * newEffect object on every resulting item. Each frame, Update compares the local copies with the
 * live lists and rebuilds when any count differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Lean.Localization;
using DG.Tweening;
using Utils;
using UnityEngine.InputSystem;

public class BattleCorePanel : BasePanel
{
    public Transform powerBase;
    public Transform powerColorBase;
    List<ItemPower> itemPowers = new List<ItemPower>();
    List<ItemPowerColor> itemPowerColors = new List<ItemPowerColor>();
    List<GameObject> itemPowerEmptys = new List<GameObject>();
    List<GameObject> itemPowerColorEmptys = new List<GameObject>();

    public Transform powerCDBase;
    public Transform powerColorCDBase;
    List<ItemPower> itemCDPowers = new List<ItemPower>();
    List<ItemPowerColor> itemCDPowerColors = new List<ItemPowerColor>();
    List<GameObject> itemCDPowerEmptys = new List<GameObject>();
    List<GameObject> itemCDPowerColorEmptys = new List<GameObject>();
    PowerCore powerCore;
    PowerColorCore powerColorCore;

    public GameObject dot;
    /// <summary>
    /// These are snapshots of the live weight lists. Afterwards only their counts are read, so that
    /// Update can notice changes.
    /// </summary>
    List<PowerWeight> powerWeightsLocal = new List<PowerWeight>();
    List<PowerColorWeight> powerColorWeightsLocal = new List<PowerColorWeight>();
    List<PowerWeight> powerWeightsCDLocal = new List<PowerWeight>();
    List<PowerColorWeight> powerColorWeightsCDLocal = new List<PowerColorWeight>();

    protected override void Awake()
    {
        base.Awake();

        transform.localScale = Vector3.one * Define.ItemtipsScale;
    }

    public override void Show()
    {
        base.Show();
        // The panel rebuilds from the current weights on every Show. powerCore is only assigned in
        // Refresh, so Update relies on Show or an earlier Refresh having run.
        Refresh();

        if (dot != null) 
            dot.SetActive(true);
    }

    public override void Hide()
    {
        base.Hide();
        if (dot != null)
            dot.SetActive(false);
    }

    void Refresh()
    {
        powerWeightsLocal.Clear();
        powerColorWeightsLocal.Clear();
        powerWeightsCDLocal.Clear();
        powerColorWeightsCDLocal.Clear();

        powerCore = Singleton<PowerManager>.Instance().powerCore;
        powerColorCore = Singleton<PowerManager>.Instance().powerColorCore;


        foreach (var weight in powerCore.powerWeights)
        {
            powerWeightsLocal.Add(weight);
        }

        foreach (var weight in powerCore.powerWeightsCD)
        {
            powerWeightsCDLocal.Add(weight);
        }

        foreach (var weight in powerColorCore.powerColorWeights)
        {
            powerColorWeightsLocal.Add(weight);
        }


        foreach (var weight in powerColorCore.powerColorWeightsCD)
        {
            powerColorWeightsCDLocal.Add(weight);
        }

        // The first call fills the current section and the second fills the cooldown section, each
        // with its own parents and item lists.
        CorePanel.Refresh(powerWeightsLocal, powerColorWeightsLocal, powerBase, powerColorBase, itemPowers, itemPowerEmptys, itemPowerColors, itemPowerColorEmptys); 
        CorePanel.Refresh(powerWeightsCDLocal, powerColorWeightsCDLocal, powerCDBase, powerColorCDBase, itemCDPowers, itemCDPowerEmptys, itemCDPowerColors, itemCDPowerColorEmptys);

        // The items as filled by CorePanel.Refresh are read back here, so every shown item starts
        // with its new-item effect off.
        foreach(var item in itemPowers)
		{
            item.newEffect.SetActive(false);
		}
        foreach (var item in itemPowerColors)
        {
            item.newEffect.SetActive(false);
        }

        foreach (var item in itemCDPowers)
        {
            item.newEffect.SetActive(false);
        }
        foreach (var item in itemCDPowerColors)
        {
            item.newEffect.SetActive(false);
        }
    }

    private void Update()
    {
        if (!gameObject.activeInHierarchy)
            return;
        // Only a change in one of the four counts triggers a rebuild. For example, if one weight
        // is added to powerWeightsCD, the counts read 3 local against 4 live, and Refresh re-syncs
        // the copies.
        if(powerWeightsLocal.Count != powerCore.powerWeights.Count || powerWeightsCDLocal.Count != powerCore.powerWeightsCD.Count || 
            powerColorWeightsLocal.Count != powerColorCore.powerColorWeights.Count || powerColorWeightsCDLocal.Count != powerColorCore.powerColorWeightsCD.Count)
        {
            Refresh();
            Debug.Log("Refresh BattleCorePanel");
        }
    }
}
