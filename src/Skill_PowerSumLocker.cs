/*
 * Counts the power loaded into player units. Once the running total reaches args[0], it locks
 * every energy in the player's hand and keeps locking newly created energy. num holds the total
 * and powerSumLimit the limit; both go into extraArgs. Their callbacks redraw a "num/limit" text
 * on the unit and a slider on the top UI layer, red at or above the limit and yellow below.
 * OnPlayerTurnInit clears num only after a lock, so an unlocked total carries into later turns.
 * Preview loads update numPreview without locking anything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Lean.Localization;
using Utils;

public class Skill_PowerSumLocker : ShipUnitSkill, ILoadPower, IPlayerTurnInit, ICreatePower, IRangeEffectSelfUnit
{
    [CopyThis]
    bool isLock;
    [CopyThis]
    DynamicValue<int> powerSumLimit= new DynamicValue<int>(0);
    TextMeshPro text;
    Slider lockSlider;
    TextMeshProUGUI textLock;

    Color red = UtilsClass.GetColor255(255,76,76, 200);
    Color yellow = UtilsClass.GetColor255(244,255,153, 200);

    /// <summary>
    /// args[0]:能量石总和限制个数
    /// </summary>
    /// <param name="shipUnitController"></param>
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        text = FindModPartComponentByName<TextMeshPro>("Text");
        extraArgs.Add(num);
        extraArgs.Add(powerSumLimit);
        isLock = false;
        powerSumLimit.Value = args[0];
        num.callback += UpdateSpecial;
        num.Value = 0;
        // Preview loads redraw the same text and slider with numPreview instead of num.
        numPreview.callback += UpdateSpecialPreview;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        if (lockSlider != null)
        {
            // The slider lives on the UI layer rather than under the unit, so it is removed here
            // explicitly.
            lockSlider.GetComponent<UIAAHideController>().HideAndDestroy();
        }
    }

    private void UpdateSpecial()
    {
        if (text != null)
        {
            string newText = $"{num.Value}/{powerSumLimit.Value}";
            text.text = newText;
            if (lockSlider != null)
            {
                textLock.text = string.Format(LeanLocalization.GetTranslationText("ExtraDes/92017_1"), num.Value, powerSumLimit.Value);
                lockSlider.value = num.Value;
                lockSlider.maxValue = powerSumLimit.Value;
                // Example: with num 5 and limit 5 the bar and label turn red; with 4 they turn
                // yellow.
                if (num.Value >= powerSumLimit.Value)
                {
                    lockSlider.fillRect.GetComponent<Image>().color = red;
                    textLock.color = red;
                }
                else
                {
                    lockSlider.fillRect.GetComponent<Image>().color = yellow;
                    textLock.color = yellow;
                }
            }
        }




    }
    private void UpdateSpecialPreview()
    {
        if (text != null)
        {
            string newText = $"{numPreview.Value}/{powerSumLimit.Value}";
            text.text = newText;
            if(lockSlider != null)
            {
                textLock.text = string.Format(LeanLocalization.GetTranslationText("ExtraDes/92017_1"), numPreview.Value, powerSumLimit.Value);
                lockSlider.value = numPreview.Value;
                lockSlider.maxValue = powerSumLimit.Value;
                if (numPreview.Value >= powerSumLimit.Value)
                {
                    lockSlider.fillRect.GetComponent<Image>().color = red;
                    textLock.color = red;
                }
                else
                {
                    lockSlider.fillRect.GetComponent<Image>().color = yellow;
                    textLock.color = yellow;
                }
            }
        }


    }
    public void OnPlayerTurnInit()
    {
        // The reset happens only after a lock. Example: with a limit of 6, loading 4 in one turn
        // without a lock starts the next turn at 4.
        if (isLock)
        {
            isLock = false;
            num.Value = 0;
            SkillTextFlow("SkillTextFlow/Clear");

        }
        if (lockSlider == null)
        {
            // The slider is created lazily on the first player turn init and reused afterwards.
            lockSlider = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectUnit+"UI_SumLockerChain",
                Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.Top).transform).GetComponent<Slider>();
            lockSlider.transform.localScale = Vector3.one;
            textLock = lockSlider.GetComponentInChildren<TextMeshProUGUI>();
            lockSlider.value = 0;
            lockSlider.maxValue = args[0];
            UpdateSpecial();
            SkillTextFlowSpecial();
        }
    }

    public void OnLoadPower(PowerData powerData)
    {
        // Only loads into units of a ship whose playerflag is set add to the total.
        if (powerData.shipUnitController.shipController.playerflag)
        {
            num.Value += powerData.power;
            // There is no isLock check, so once at or above args[0], each further player load
            // repeats the lock, yell and text.
            if (num.Value >= args[0])
            {
                List<EnergyData> energyDatas = Singleton<PowerManager>.Instance().GetHandPowers();
                if (energyDatas.Count > 0)
                {
                    foreach (var energyData in energyDatas)
                    {
                        energyData.powerController.locked = true;
                    }
                }
                Yell(new string[] { "CustomYell/902_1", "CustomYell/902_2", "CustomYell/902_3" });
                SkillTextFlowSpecial();
                isLock = true;
            }
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController.shipController.playerflag)
        {
            numPreview.Value += powerData.power;
            if (numPreview.Value >= args[0])
            {
                SkillTextFlowSpecial();
            }
        }
    }

    public void OnCreatePower(EnergyData energyData)
    {
        if (isLock)
        {
            // Energy created while locked is locked at once, until OnPlayerTurnInit clears isLock.
            energyData.powerController.locked = true;
        }
    }

    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
    {

    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        if (!Singleton<BattleManager>.Instance().inBattle)
            return;
        // During battle, covers every opposing unit that has at least one slot.
        foreach (var unit in OppositeShip().shipData.GetShipUnits())
        {
            if (unit.unitSlots.Count > 0)
                action.Invoke(unit);
        }
    }

}
