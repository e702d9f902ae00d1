/*
 * Scales a grid's horizontal spacing to the current canvas width, treating the spacing set on the
 * GridLayoutGroup as the value for a 1920-wide canvas. It recalculates in Awake and again on every
 * resolution-change event. During a battle it then calls ReterToHolder on each hand power that has
 * a controller, after the layout has been rebuilt.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AutoIntervalWidthScreenWidth : MonoBehaviour
{
    public Action onEnable;
    GridLayoutGroup layoutGroup;
    float init;

    void Awake()
    {
        Singleton<EventCenter>.Instance().AddEventListener(EventName.changedResolution, Refresh);
        layoutGroup = GetComponent<GridLayoutGroup>();
        // The original spacing is captured once, before the first Refresh, so every later refresh
        // scales from it rather than compounding earlier results.
        init = layoutGroup.spacing.x;
        Refresh();
    }

    void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.changedResolution, Refresh);
    }

    void Refresh()
    {
        // Example: init 30 on a canvas 1280 wide gives 30 / 1920 * 1280 = 20. Vertical spacing is
        // always forced to 0.
        layoutGroup.spacing = new Vector2(init / 1920f * Singleton<UIManager>.Instance().canvas.rect.width, 0);
        // The immediate rebuild puts the cells at their new positions before the hand power
        // controllers are handled below.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        if (Singleton<BattleManager>.Instance().inBattle)
        {
            foreach (EnergyData energyData in Singleton<PowerManager>.Instance().GetHandPowers())
            {
                if (energyData.powerController != null)
                {
                    energyData.powerController.ReterToHolder();
                }
            }
        }
    }
}
