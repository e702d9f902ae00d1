/*
 * Shows one power colour's slot count for a ship and lets the player spend a slot on that colour.
 * The cell recounts the ship's battle colour slot list on add, sub and battle-init events. While a
 * power is dragged, the cell highlights itself if it can add its colour, previews the result on
 * hover and applies it when the power action event fires on it. With the click-pool option, a
 * click creates a fresh size-one power of the colour instead. Two static fields shared by every
 * cell track which cell is hovered and which applied a colour, so only one cell answers a drop.
 */
using System;
using System.Linq;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ColorSlotCell : BasePanel
{
    public Image image;
    /// <summary>
    /// Shared by all cells. Enter sets it; Exit, OnDisable and PowerActionOver clear it; the power
    /// action handlers read it to pick the drop target.
    /// </summary>
    private static ColorSlotCell currentHovering;
    /// <summary>
    /// The cell that applied its colour in the current action. Only that cell clears the two
    /// statics when the action ends.
    /// </summary>
    private static ColorSlotCell currentTrigger;
    private ShipData shipData;
    private ShipController shipController;
    public TextMeshProUGUI text;
    private ButtonExtension buttonExtension;
    /// <summary>
    /// Used both as the PowerColor this cell adds and as the value counted in colorSlotListBattle.
    /// </summary>
    public int rare;
    /// <summary>
    /// Count shown on the cell. A count of zero blocks hover, click and apply.
    /// </summary>
    private int current;
    /// <summary>
    /// Last count written to the text. Starting at -1 makes the first Refresh always draw, even for
    /// a count of zero.
    /// </summary>
    private int pre = -1;
    private Tween scaleTween;
    
    protected override void Awake()
    {
        base.Awake();
        buttonExtension = GetComponent<ButtonExtension>();
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);
        // The click handler is added only if clickPool is on when Awake runs.
        if (Define.defineValue.clickPool)
        {
            buttonExtension.AddOnClick(OnClickPool);
        }
        buttonExtension.AddOnSelect(Select);
        buttonExtension.AddOnDeselect(Deselect);
        image.color = RareColor.grayWithAlpha;
    }

    /// <summary>
    /// Call once, after Awake. OnDestroy removes exactly these listeners.
    /// </summary>
    public virtual void Init(ShipData shipData, ShipController shipController)
    {
        this.shipData = shipData;
        this.shipController = shipController;
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.colorSlotListAdd_battle, Refresh);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.colorSlotListSub_battle, Refresh);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, OnBattle);

        Singleton<EventCenter>.Instance()
            .AddEventListener<PowerController>(EventName.powerDragStart, PowerDragStart);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.powerDragEnd, PowerDragEnd);
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>, PowerController>(EventName.powerActionCheck, PowerActionCheck);
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>, PowerController>(EventName.powerAction, PowerAction);
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>, PowerController, DragStatus>(EventName.powerActionOver, PowerActionOver);
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.colorSlotListAdd_battle, Refresh);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.colorSlotListSub_battle, Refresh);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, OnBattle);

        Singleton<EventCenter>.Instance()
            .RemoveEventListener<PowerController>(EventName.powerDragStart, PowerDragStart);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.powerDragEnd, PowerDragEnd);
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>, PowerController>(EventName.powerActionCheck, PowerActionCheck);
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>, PowerController>(EventName.powerAction, PowerAction);
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>, PowerController, DragStatus>(EventName.powerActionOver, PowerActionOver);
    }

    private void PowerDragStart(PowerController powerController)
    {
        // Resets to the idle look first, which also ends this cell's preview if it was the hovered
        // one.
        PowerDragEnd();
        // Reads the static dragging controller rather than the argument. A cell whose colour the
        // power already has, or whose count is zero, stays gray.
        if (PowerController.draggingPowerController.energyData.powerColors.colorList.Contains((PowerColor)rare))
        {
            return;
        }
        if (current == 0)
        {
            return;
        }
        image.color = Color.white;
        // Kills the running scale tween so the highlight and reset tweens do not fight over the
        // scale.
        if (scaleTween != null)
        {
            scaleTween.Kill();   
        }
        scaleTween = image.transform.DOScale(1.2f, 0.25f);
    }
    
    private void PowerDragEnd()
    {
        if (currentHovering == this)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }
        image.color = RareColor.grayWithAlpha;
        if (scaleTween != null)
        {
            scaleTween.Kill();   
        }
        scaleTween = image.transform.DOScale(1f, 0.25f);
    }

    private void Enter()
    {
        if (current == 0)
        {
            return;
        }
        // Without a drag, hovering previews a click-pool power of size one in this colour, but
        // only when clickPool is on and during the player's turn.
        if (PowerController.draggingPowerController == null)
        {
            if (!Define.defineValue.clickPool)
            {
                return;
            }
            if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
            {
                return;
            }
            currentHovering = this;
            Singleton<PreviewManager>.Instance().StartPreview(() =>
            {
                var cur = Singleton<PowerManager>.Instance().CreatePowerPreview(true, true, 1, (PowerColor)rare);
                OnColorPreview(cur);
            });
            return;
        }

        if (PowerController.draggingPowerController.energyData.powerColors.colorList.Contains((PowerColor)rare))
        {
            return;
        }


        // The cell is marked as hovered before CheckPreview, so the drop still targets it even
        // when no preview starts.
        currentHovering = this;
        if (!Singleton<PreviewManager>.Instance().CheckPreview())
        {
            return;
        }
        Singleton<PreviewManager>.Instance()
            .StartPreview(() =>
            {
                // The preview takes a slot from the preview list and adds this colour to the
                // preview tied to the dragged power's energy data.
                var energyDataPreview =
                    Singleton<PowerManager>.Instance().GetPreviewByEnergyData(
                        PowerController.draggingPowerController.energyData);
                if (energyDataPreview != null)
                {
                    OnColorPreview(energyDataPreview);
                    energyDataPreview.AddColor((PowerColor)rare);
                }
            });
    }

    private void Exit()
    {
        if (currentHovering == this)
        {
            currentHovering = null;
            Singleton<PreviewManager>.Instance().EndPreview();
        }
    }

    private void OnPointEnter()
    {
        // On touch, pointer events count only during a drag; taps go through Select and Deselect
        // instead.
        if (Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen && (!Singleton<DragManager>.Instance().isDragging))
        {
            return;
        }
        Enter();
    }

    private void OnPointExit()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen && (!Singleton<DragManager>.Instance().isDragging))
        {
            return;
        }
        Exit();
    }

    private void Select()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is not UnityEngine.InputSystem.Touchscreen)
        {
            return;
        }
        Enter();
    }

    private void Deselect()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is not UnityEngine.InputSystem.Touchscreen)
        {
            return;
        }
        Exit();
    }
    
    /// <summary>
    /// Click-pool action, ignored when the count is zero or a drag is active. It ends any preview,
    /// creates a real size-one power of this colour and spends a slot. OnPointEnter then starts a
    /// new preview for the next click.
    /// </summary>
    private void OnClickPool()
    {
        if (current == 0)
        {
            return;
        }
        if (PowerController.draggingPowerController != null)
        {
            return;
        }

        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }
        var energyData = Singleton<PowerManager>.Instance().CreatePower(1, (PowerColor)rare, true, false);
        OnColor(energyData);
        OnPointEnter();
    }
    
    /// <summary>
    /// A disabled cell drops its hover and ends its preview, so no preview outlives it.
    /// </summary>
    private void OnDisable()
    {
        if (currentHovering == this)
        {
            currentHovering = null;
            Singleton<PreviewManager>.Instance().EndPreview();
        }
    }

    /// <summary>
    /// Answers the check only for the hovered cell, by writing 1 into the shared stats.
    /// </summary>
    private void PowerActionCheck(DynamicValue<int> stats, PowerController powerController)
    {
        if (currentHovering != this)
        {
            return;
        }
        stats.Value = 1;
    }
    
    /// <summary>
    /// Applies the drop only for the hovered cell, and only if the power lacks this colour and a
    /// slot is left. It then spends the slot, adds the colour, flashes and plays a sound, writes 2
    /// into stats and asks for the power's button to be reselected next frame.
    /// </summary>
    private void PowerAction(DynamicValue<int> stats, PowerController powerController)
    {
        if (currentHovering != this)
        {
            return;
        }
        
        if (powerController.energyData.powerColors.colorList.Contains((PowerColor)rare))
        {
            return;
        }
        if (current == 0)
        {
            return;
        }
        currentTrigger = this;
        OnColor(powerController.energyData);
        powerController.energyData.AddColor((PowerColor)rare);
        Singleton<UIManager>.Instance().ImageEffect(image, buttonExtension.colors.highlightedColor, 2.5f, 0.5f);
        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Button/Button_Select_3", false, null);
        stats.Value = 2;
        Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(powerController.buttonExtension);
    }
    
    /// <summary>
    /// Only the cell that applied the colour clears both statics, so the next drag starts with no
    /// stale hover.
    /// </summary>
    private void PowerActionOver(DynamicValue<int> stats, PowerController powerController, DragStatus dragStatus)
    {
        if (currentTrigger == this)
        {
            currentTrigger = null;
            currentHovering = null;
        }
    }

    private void OnBattle()
    {
        Refresh(rare);
    }

    /// <summary>
    /// The argument is ignored and the count is rebuilt from colorSlotListBattle. Without
    /// sharedPool it counts entries equal to rare, so list [1,2,1] with rare 1 gives 2. With
    /// sharedPool every cell shows the full count, which is 3 for that list.
    /// </summary>
    private void Refresh(int num)
    {
        if (!Define.defineValue.sharedPool)
        {
            current = 0;
            foreach (var i in shipData.colorSlotListBattle)
            {
                if (i == rare)
                {
                    current++;
                }
            }
        }
        else
        {
            current = shipData.colorSlotListBattle.Count;
        }

        // The text and its pop effect update only when the count changes.
        if (current != pre)
        {
            pre = current;
            text.text = current.ToString();
            Singleton<UIManager>.Instance().TextEffectIn(text.gameObject, 2, .5f);
        }
    }

    /// <summary>
    /// Without sharedPool, one slot of this colour is removed. With sharedPool, the first entry is
    /// removed whatever its colour, so the list must not be empty. The use event reports rare in
    /// both cases.
    /// </summary>
    public void OnColor(EnergyData energyData)
    {
        if (!Define.defineValue.sharedPool)
        {
            shipData.SubColorSlotList_Battle(rare);
            Singleton<EventCenter>.Instance().EventTrigger<int, EnergyData>(EventName.colorSlotListUse, rare, energyData);
        }
        else
        {
            shipData.SubColorSlotList_Battle(shipData.colorSlotListBattle[0]);
            Singleton<EventCenter>.Instance().EventTrigger<int, EnergyData>(EventName.colorSlotListUse, rare, energyData);
        }
    }

    /// <summary>
    /// Follows the same rule as OnColor, but works on the ship controller's preview slot list
    /// instead of colorSlotListBattle and raises the preview event.
    /// </summary>
    public void OnColorPreview(EnergyDataPreview energyDataPreview)
    {
        if (!Define.defineValue.sharedPool)
        {
            shipData.SubColorSlotList_BattlePreview(shipController.previewColorSlotList, rare);
            Singleton<EventCenter>.Instance().EventTrigger<int, EnergyDataPreview>(EventName.colorSlotListUsePreview, rare, energyDataPreview);
        }
        else
        {
            shipData.SubColorSlotList_BattlePreview(shipController.previewColorSlotList, shipController.previewColorSlotList[0]);
            Singleton<EventCenter>.Instance().EventTrigger<int, EnergyDataPreview>(EventName.colorSlotListUsePreview, rare, energyDataPreview);
        }
    }
}
