/*
 * A countdown skill that, once armed, counts the player's power loads and then locks the player's
 * powers until the next player turn init. OnCountDown arms it with args[0] loads. Each load into a
 * player unit that came from a power controller lowers num by one. At zero, every hand power is
 * locked, and isLock makes newly created powers locked as well. Mod parts named 0 to 3, found in
 * OnBattleStart, show the progress through RefreshObj.
 */
using System;
using Lean.Localization;
using TMPro;
using UnityEngine;

public class Skill_CDLockEnemy : ShipUnitSkill, ICountDown, IPlayerTurnInit, IPowerLoaded, ICreatePower, IBattleStart, IRangeEffectSelfUnit
{
    /// <summary>
    /// Set when the count reaches zero. While it is true, OnCreatePower locks each new power.
    /// OnPlayerTurnInit clears it.
    /// </summary>
    [CopyThis] private bool isLock = false;
    /// <summary>
    /// True from OnCountDown until the next player turn init. Loads are counted only while it is
    /// set.
    /// </summary>
    [CopyThis] private bool trigger = false;
    
    private Animator animator;
    
    private GameObject Obj_0;
    private GameObject Obj_1;
    private GameObject Obj_2;
    private GameObject Obj_3;
    
    public void OnBattleStart()
    {
        animator = this.FindShipControllerMod<Animator>();
        if (animator != null)
        {
            animator.SetTrigger("Tri");
        }

        Obj_0 = FindModPartByName("0");
        Obj_1 = FindModPartByName("1");
        Obj_2 = FindModPartByName("2");
        Obj_3 = FindModPartByName("3");

        RefreshObj();
    }
    
    public void OnCountDown()
    {
        trigger = true;
        // num starts at args[0], and the tip shows how many loads remain.
        num.Value = args[0];
        Singleton<UIManager>.Instance().ShowTips(true,
            string.Format(LeanLocalization.GetTranslationText("ExtraDes/92078_1"), num.Value));
        Yell("CustomYell/904_1");
        RefreshObj();

    }

    /// <summary>
    /// Shows progress marks: Obj_0 whenever the skill is armed, then one more of Obj_1 to Obj_3 for
    /// each load counted down from 3. For example, num 2 shows parts 0 and 1, and num 0 shows all
    /// four. Values outside 0 to 3 leave Obj_1 to Obj_3 as they were. Nothing happens until all
    /// four parts are found.
    /// </summary>
    private void RefreshObj()
    {
        if (Obj_0 == null || Obj_1 == null || Obj_2 == null || Obj_3 == null)
        {
            return;
        }

        if (trigger)
        {
            Obj_0.SetActive(true);
        }
        else
        {
            Obj_0.SetActive(false);
            Obj_1.SetActive(false);
            Obj_2.SetActive(false);
            Obj_3.SetActive(false);
            return;
        }
        if (num.Value == 3)
        {
            Obj_1.SetActive(false);
            Obj_2.SetActive(false);
            Obj_3.SetActive(false);
        }
        else if (num.Value == 2)
        {
            Obj_1.SetActive(true);
            Obj_2.SetActive(false);
            Obj_3.SetActive(false);
        }
        else if (num.Value == 1)
        {
            Obj_1.SetActive(true);
            Obj_2.SetActive(true);
            Obj_3.SetActive(false);
        }
        else if (num.Value == 0)
        {
            Obj_1.SetActive(true);
            Obj_2.SetActive(true);
            Obj_3.SetActive(true);
        }
    }

    public void OnCreatePower(EnergyData energyData)
    {
        if (isLock)
        {
            energyData.powerController.locked = true;
        }
    }
    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
    {
    }

    public void OnPlayerTurnInit()
    {
        // Turn start lifts the lock and disarms the countdown.
        if (isLock)
        {
            isLock = false;
        }

        if (trigger)
        {
            trigger = false;
        }

        RefreshObj();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!trigger)
        {
            return;
        }

        // Loads with no source power controller are not counted.
        if (powerData.from == null)
        {
            return;
        }

        if (powerData.from.powerController == null)
        {
            return;
        }

        // Only loads into the player's units count.
        if (powerData.shipUnitController.shipController.playerflag)
        {
            num.Value--;
            // For example, with args[0] = 3 the third counted load brings num to 0 and locks.
            // Later loads keep num at or below 0 and lock again.
            if (num.Value > 0)
            {
                Singleton<UIManager>.Instance().ShowTips(true,
                    string.Format(LeanLocalization.GetTranslationText("ExtraDes/92078_1"), num.Value));
            }
            else
            {
                // Powers already in hand are locked here; isLock covers powers created afterwards.
                var powerClone = Singleton<PowerManager>.Instance().GetHandPowers();
                if (powerClone.Count > 0)
                {
                    foreach (var power in powerClone)
                    {
                        power.powerController.locked = true;
                    }
                }
                SkillTextFlowSpecial();
                isLock = true;
            }
        }
        RefreshObj();
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }

    /// <summary>
    /// Marks every opposing unit with slots as in range, and only during battle.
    /// </summary>
    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        if (!Singleton<BattleManager>.Instance().inBattle)
            return;

        foreach (var shipUnit in OppositeShip().shipData.GetShipUnits())
        {
            if (shipUnit.unitSlots.Count > 0)
            {
                action.Invoke(shipUnit);
            }
        }
    }
}
