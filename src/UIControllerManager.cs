/*
 * Keeps gamepad focus on Unity's EventSystem. It tracks which input device last performed an
 * action, hides the cursor for gamepads, and tries to keep some Selectable selected. Init hooks
 * InputSystem.onActionChange and registers Update with MonoManager's late-update listeners: the
 * hook calls OnUpdate when the gamepad action named by nav fires, and Update polls for a lost
 * selection. Most successful selections go through ReselectSelectable, which records the object in
 * the selecteds history and in last; ReSelect and TrySelectLastTargetIgnoreCurrent then walk that
 * history newest-first. Panels with autoSelect register in basePanels, selectingPanel marks one
 * still waiting for first focus, and the Select* methods choose game-specific starting targets
 * such as ship units, inventory cells or energy cards.
 */
using DG.Tweening;
using Steamworks;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Reached through Singleton&lt;UIControllerManager&gt;.Instance(); the input hook and the
/// late-update polling only exist after Init has run.
/// </summary>
public class UIControllerManager:Singleton<UIControllerManager>
{

    /// <summary>
    /// Object most recently selected through this class or seen by OnUpdate; OnUpdate compares the
    /// live selection against it to tell a new selection from one that stayed put.
    /// </summary>
    private GameObject last;

    public bool loadPanelOver = false;

    /// <summary>
    /// Set by OnUpdate: true when lastDevice is neither a Mouse nor a Touchscreen.
    /// </summary>
    private bool noMouse;

    /// <summary>
    /// Auto-select panel still waiting for its first focus; while it is non-null,
    /// TrySelectLastTarget does nothing. CheckAutoSelectable sets it, and SignInSelectableBasePanel
    /// or OnUpdate clears it.
    /// </summary>
    public BasePanel selectingPanel;

    /// <summary>
    /// Registered autoSelect panels, no duplicates; ReSelect searches them from the end as its
    /// second fallback.
    /// </summary>
    public List<BasePanel> basePanels = new List<BasePanel>();

    /// <summary>
    /// Selection history kept by SelectedList with no duplicates, most recent last.
    /// </summary>
    public List<GameObject> selecteds = new List<GameObject>();

    /// <summary>
    /// Action name that makes the gamepad branch of the action hook call OnUpdate.
    /// </summary>
    private string nav = "NavButton";
    /// <summary>
    /// Action name CheckNav compares lastAction against.
    /// </summary>
    private string navString = "Navigate";

    /// <summary>
    /// Seconds TrySelectLastTarget has waited with nothing selected; reset to 0 whenever a live
    /// selection exists or a retry succeeds.
    /// </summary>
    private float delay;

    /// <summary>
    /// Gate for almost every method below: they return early unless this is a Gamepad.
    /// </summary>
    public InputDevice lastDevice;
    public InputControl lastControl;
    public InputAction lastAction;

    public void Init()
    {
        // On a Steam Deck, lastDevice is seeded with a gamepad before any input arrives, so
        // gamepad focus works from the start; with several gamepads, the last one in
        // InputSystem.devices wins.
        if (SteamManager.Initialized)
        {
            if (SteamUtils.IsSteamRunningOnSteamDeck())
            {
                foreach (var device in InputSystem.devices)
                {
                    if (device is Gamepad)
                    {
                        lastDevice = device;
                    }
                }
            }
        }
        // Runs for every action state change; only ActionPerformed updates the last action,
        // control and device.
        InputSystem.onActionChange +=
        (obj, change) =>
        {
            if (change == InputActionChange.ActionPerformed)
            {
                 lastAction = (InputAction)obj;

                lastControl = lastAction.activeControl;
                lastDevice = lastControl.device;
                if (lastControl != null)
                {
                    // Gamepad input hides the mouse cursor, and input from any other device shows
                    // it again.
                    if (lastControl.device is Gamepad)
                    {
                        // Only the action named by nav drives OnUpdate; other gamepad actions just
                        // update the tracking fields.
                        if (lastAction.name == nav)
                        {
                            OnUpdate();
                        }

                        UnityEngine.Cursor.visible = false;

                    }
                    else
                    {
                        UnityEngine.Cursor.visible = true;
                    }
                }

            }

        };
        // Update is registered here instead of being called by Unity directly, so
        // TrySelectLastTarget runs once per MonoManager late update.
        MonoManager.Instance().AddLateUpdateListener(Update);

        // Restores rebinds saved under the PlayerPrefs key "rebinds"; passing true removes
        // existing overrides before applying the JSON, and a missing or empty string leaves
        // bindings untouched.
        string rebinds = PlayerPrefs.GetString("rebinds");
        if (!string.IsNullOrEmpty(rebinds))
        {
            UIManager.Instance().input.actions.LoadBindingOverridesFromJson(rebinds, true);
        }

    }

    /// <summary>
    /// Defers selection by one frame, so it runs after the rest of this frame's UI changes; it is
    /// scheduled only for gamepad users, and the coroutine runs on MonoManager.
    /// </summary>
    public void ReselectSelectableNextFrame(GameObject target)
    {
        if (lastDevice is not Gamepad) return;

        MonoManager.Instance().StartCoroutine(ReselectSelectableNextFrameHandle(target));
    }

    /// <summary>
    /// ReselectSelectable checks lastDevice again when the frame arrives, so switching to a mouse
    /// in between cancels the selection.
    /// </summary>
    IEnumerator ReselectSelectableNextFrameHandle(GameObject target)
    {
        yield return StaticTool.WaitForFrame(1);
        ReselectSelectable(target);
    }

    public void ReselectSelectableNextFrame(Selectable target)
    {
        if (lastDevice is not Gamepad) return;

        MonoManager.Instance().StartCoroutine(ReselectSelectableNextFrameHandle(target));
    }

    public IEnumerator ReselectSelectableNextFrameHandle(Selectable target)
    {
        yield return StaticTool.WaitForFrame(1);
        ReselectSelectable(target);
    }
    /// <summary>
    /// Same as the next-frame variant, but waits two frames.
    /// </summary>
    public void ReselectSelectableNextNextFrame(Selectable target)
    {
        if (lastDevice is not Gamepad) return;

        MonoManager.Instance().StartCoroutine(ReselectSelectableNextNextFrameHandle(target));
    }

    public IEnumerator ReselectSelectableNextNextFrameHandle(Selectable target)
    {
        yield return StaticTool.WaitForFrame(2);
        ReselectSelectable(target);
    }

    /// <summary>
    /// Selects the target after the current frame ends plus time seconds; the device is checked
    /// both when scheduling and when selecting.
    /// </summary>
    public void ReselectSelectableForSecend(Selectable target, float time)
    {
        if (lastDevice is not Gamepad) return;
        MonoManager.Instance().StartCoroutine(ReselectSelectableForSecendHandle(target, time));
    }
    public IEnumerator ReselectSelectableForSecendHandle(Selectable target, float time)
    {
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.WaitForSeconds(time, false);
        ReselectSelectable(target);
    }

    /// <summary>
    /// Picks the first Selectable on the object or its children; it returns false for a null target
    /// or when none is found.
    /// </summary>
    public bool ReselectSelectable(GameObject target)
    {
        if (target == null)
        {
            return false;
        }
        Selectable selectable = target.GetComponentInChildren<Selectable>();
        if (selectable != null)
        {
            return ReselectSelectable(selectable);
        }
        return false;
    }

    /// <summary>
    /// Returns the coroutine without starting it; the caller must pass it to StartCoroutine.
    /// </summary>
    public IEnumerator ReselectSelectableTargetNextFrame(Selectable target)
    {
        yield return StaticTool.WaitForFrame(1);
        ReselectSelectable(target);
    }

    /// <summary>
    /// Core selection. The guards run in order: null target, non-gamepad device, a selection change
    /// already in progress, then blocking panels. Only after all of them pass is the current
    /// selection cleared and the target selected.
    /// </summary>
    public bool ReselectSelectable(Selectable target)
    {
        if (target == null)
        {
            return false;
        }
        if (lastDevice is not Gamepad)
        {
            return false;
        }
        // SetSelectedGameObject cannot run while the EventSystem is already changing selection, so
        // the call gives up and returns false.
        if (EventSystem.current.alreadySelecting)
        {
            return false;
        }
        // While any BlockPanel is open, the target is accepted only if UtilsClass.CheckFahter
        // holds for it against at least one of their selfLayer transforms.
        if (BlockPanel.current.Count > 0)
        {
            bool check = false;
            foreach (var item in BlockPanel.current)
            {
                if (UtilsClass.CheckFahter(target.transform, item.selfLayer.transform))
                {
                    check = true;
                    break;
                }
            }
            if (!check)
            {
                return false;
            }
        }
        // Deselection happens before the interactable check, so a non-interactable target still
        // clears the old selection and returns false.
        DeselectCurrent();
        if (target.IsInteractable())
        {
            // The history and last are updated before the EventSystem selection, so OnUpdate sees
            // this object as already known.
            SelectedList(target.gameObject);
            last = target.gameObject;
            EventSystem.current.SetSelectedGameObject(target.gameObject);

            return true;
        }
        return false;
    }

    /// <summary>
    /// Same checks and selection as ReselectSelectable, restricted to Buttons, and then submits the
    /// button as a gamepad press would, which fires its click.
    /// </summary>
    public bool ResubmitSelectable(Button target)
    {
        if (target == null)
        {
            return false;
        }
        if (lastDevice is not Gamepad)
        {
            return false;
        }
        if (EventSystem.current.alreadySelecting)
        {
            return false;
        }
        if (BlockPanel.current.Count > 0)
        {
            bool check = false;
            foreach (var item in BlockPanel.current)
            {
                if (UtilsClass.CheckFahter(target.transform, item.selfLayer.transform))
                {
                    check = true;
                    break;
                }
            }
            if (!check)
            {
                return false;
            }
        }
        DeselectCurrent();
        if (target.IsInteractable())
        {
            SelectedList(target.gameObject);
            last = target.gameObject;
            EventSystem.current.SetSelectedGameObject(target.gameObject);
            target.OnSubmit(null);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike ReselectSelectable, this has no device gate, so it also works for mouse or keyboard
    /// users. It returns false when the current selection already passes CheckCurrent for the
    /// target.
    /// </summary>
    public bool ReselectSelectablAnyController(Selectable target)
    {
        if (target == null)
        {
            return false;
        }
        if (EventSystem.current.alreadySelecting)
        {
            return false;
        }
        if (CheckCurrent(target.gameObject))
        {
            return false;
        }
        if (BlockPanel.current.Count > 0)
        {
            bool check = false;
            foreach (var item in BlockPanel.current)
            {
                if (UtilsClass.CheckFahter(target.transform, item.selfLayer.transform))
                {
                    check = true;
                    break;
                }
            }
            if (!check)
            {
                return false;
            }
        }
        DeselectCurrent();
        // The history is updated before the interactable check, so a non-interactable target still
        // enters selecteds even though it is not selected.
        SelectedList(target.gameObject);
        if (target.IsInteractable())
        {
            last = target.gameObject;
            EventSystem.current.SetSelectedGameObject(target.gameObject);
            // OnSelect is called directly as well as through SetSelectedGameObject, so the
            // target's select visuals and handlers run here.
            target.OnSelect(null);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only marks the panel as pending; the actual selection happens later, in
    /// SignInSelectableBasePanel or OnUpdate.
    /// </summary>
    public void CheckAutoSelectable(BasePanel basePanel)
    {
        if (!basePanel.autoSelect)
        {
            return;
        }
        selectingPanel = basePanel;
    }

    /// <summary>
    /// Restarts the 0.5 second wait in TrySelectLastTarget.
    /// </summary>
    public void ResetTrySelectDelay()
    {
        this.delay = 0;
    }
    /// <summary>
    /// Registers an autoSelect panel once. If it is the pending panel and a gamepad is active, it
    /// schedules selection of the first interactable child whose navigation mode is not None, and
    /// clears the pending panel.
    /// </summary>
    public void SignInSelectableBasePanel(BasePanel basePanel)
    {
        if (!basePanel.autoSelect)
        {
            return;
        }
        if (!basePanels.Contains(basePanel))
        {
            basePanels.Add(basePanel);
        }
        if (selectingPanel != basePanel)
        {
            return;
        }
        // GetComponentsInChildren returns active children in hierarchy order, so the topmost
        // eligible child in the hierarchy wins.
        List<Selectable> selectables = basePanel.GetComponentsInChildren<Selectable>().ToList();
        if (selectables.Count > 0 && lastDevice is Gamepad)
        {
            for (int i = 0; i < selectables.Count; i++)
            {
                if (selectables[i].navigation.mode!=Navigation.Mode.None)
                {
                    if (selectables[i].IsInteractable())
                    {
                        // The old selection is cleared now, so nothing stale stays selected during
                        // the frame before the new target is picked.
                        DeselectCurrent();
                        ReselectSelectableNextFrame(selectables[i]);
                        selectingPanel = null;
                        return;
                    }
                }
            }
        }
        // If nothing was chosen, the panel stays pending only while a BlockPanel is open;
        // otherwise it is released so TrySelectLastTarget is no longer blocked.
        if (BlockPanel.current.Count==0)
        {
            selectingPanel = null;
        }
    }

    /// <summary>
    /// Removing a panel that was never registered is a no-op.
    /// </summary>
    public void SignOutSelectableBasePanel(BasePanel basePanel)
    {
        basePanels.Remove(basePanel);
    }

    /// <summary>
    /// Clears the EventSystem selection only when the selected object has a Selectable. OnDeselect
    /// is called directly first, so its visual state resets even though a null OnDeselect event is
    /// passed.
    /// </summary>
    public void DeselectCurrent()
    {
        if (EventSystem.current == null)
        {
            Debug.LogError("EventSystem is null");
            return;
        }
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            return;
        }
        // Clearing selection while the EventSystem is mid-change would be refused, so the call
        // does nothing.
        if (EventSystem.current.alreadySelecting)
        {
            return;
        }
        Selectable selectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();
        if (selectable != null)
        {
            selectable.OnDeselect(null);
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    public IEnumerator DeselectCurrentNextFrame()
    {
        yield return StaticTool.WaitForFrame(1);
        DeselectCurrent();
    }

    /// <summary>
    /// True when the last performed action is the one named by navString.
    /// </summary>
    public bool CheckNav()
    {
        if (lastAction.name == navString)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves an existing entry to the end instead of duplicating it: adding A to [A, B, C] gives
    /// [B, C, A], so the most recent selection is always last.
    /// </summary>
    public void SelectedList(GameObject target)
    {
        if (selecteds.Contains(target))
        {
            selecteds.Remove(target);
        }
        selecteds.Add(target);


    }

    /// <summary>
    /// Runs on each gamepad NavButton action. It handles a pending auto-select panel, records new
    /// selections, drops a selection that became unusable, and schedules ReSelect when nothing is
    /// selected.
    /// </summary>
    void OnUpdate()
    {
        if (GameMasterManager.GUIOpen)
        {
            return;
        }
        // Called from the action hook, lastDevice is the gamepad that just acted, so noMouse
        // becomes true and the method continues.
        if (lastDevice is Mouse || lastDevice is Touchscreen)
        {
            noMouse = false;
        }
        else
        {
            noMouse = true;
        }
        if (!noMouse)
        {
            return;
        }

        // A pending panel with autoSelect off is logged and dropped; an active one gets its
        // sign-in retried and ends this call. An inactive one stays pending while the code below
        // runs.
        if (selectingPanel != null)
        {
            if (!selectingPanel.autoSelect)
            {
                Debug.LogError("AutoSelect Error");
                selectingPanel = null;
            }
            else
             {
                if (selectingPanel.gameObject.activeInHierarchy)
                {
                    SignInSelectableBasePanel(selectingPanel);
                    selectingPanel = null;
                    return;
                }
                
            }
        }
        
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            Selectable currentSelectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();
            if (currentSelectable != null)
            {
                GameObject current = EventSystem.current.currentSelectedGameObject;
                // A selection made outside this class (for example, by EventSystem navigation)
                // enters the history here.
                if (current != last)
                {
                    SelectedList(current);
                    last = current;
                }
                else
                {

                    // The same object is still selected but has gone inactive or non-interactable,
                    // so it is cleared. A later OnUpdate or TrySelectLastTarget then finds nothing
                    // selected and picks a replacement.
                    if (!current.activeInHierarchy || !currentSelectable.IsInteractable())
                    {
                        currentSelectable.OnDeselect(null);
                        EventSystem.current.SetSelectedGameObject(null);
                        return;
                    }
                }
            }
        }
        // Re-selection waits a frame, giving the UI that caused the loss of focus time to finish
        // changing.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            if (Gamepad.current != null && lastDevice is Gamepad)
            {
                MonoManager.Instance().StartCoroutine(ReSelectNextFrame());
            }
            else if (Keyboard.current != null && lastDevice is Keyboard)
            {
                MonoManager.Instance().StartCoroutine(ReSelectNextFrame());
            }
        }
    }

    public IEnumerator ReSelectNextFrame()
    {
        yield return StaticTool.WaitForFrame(1);
        ReSelect();
    }

    /// <summary>
    /// Fallback search that stops at the first successful ReselectSelectable. The order is: history
    /// newest-first, then registered autoSelect panels newest-first, then ship refit units, then
    /// every active panel in UIManager.panelDic.
    /// </summary>
    public void ReSelect()
    {
        UtilsClass.RemoveNull(selecteds);
        UtilsClass.RemoveNull(basePanels);

        for (int i = selecteds.Count - 1; i >= 0; i--)
        {
            if (selecteds[i] == null)
            {
                continue;
            }
            if (selecteds[i].gameObject.activeInHierarchy)
            {
                if (selecteds[i].GetComponent<Selectable>().IsInteractable())
                {
                    if (ReselectSelectable(selecteds[i].GetComponent<Selectable>()))
                    {
                        return;
                    }
                }
            }
        }

        // The panel fallback tries each child in hierarchy order, skipping those whose navigation
        // mode is None, exactly as SignInSelectableBasePanel does.
        for (int i = basePanels.Count - 1; i >= 0; i--)
        {
            if (basePanels[i] == null)
            {
                continue;
            }
            if (!basePanels[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            if (!basePanels[i].autoSelect)
            {
                continue;
            }
            List<Selectable> selectables = basePanels[i].GetComponentsInChildren<Selectable>().ToList();
            for (int j = 0; j < selectables.Count; j++)
            {
                if (selectables[j].navigation.mode == Navigation.Mode.None)
                {
                    continue;
                }
                if (selectables[j].IsInteractable())
                {
                    if (ReselectSelectable(selectables[j].GetComponent<Selectable>()))
                    {
                        return;
                    }
                }
            }

        }

        // Ship units are tried only while the refit controller's CanvasGroup is interactable and
        // ShipRefitController.moving is false.
        if (ShipRefitController.shipRefitController != null)
        {
            if(ShipRefitController.shipRefitController.GetComponent<CanvasGroup>().interactable==true)
            {
                if (!ShipRefitController.moving)
                {
                    foreach (var item in ShipRefitController.shipRefitController.shipUnitControllers)
                    {
                        if (item != null)
                        {
                            if (ReselectSelectable(item.shipUnitVisual.buttonExtension))
                            {
                                return;
                            }
                        }
                    }
                }

            }

        }


        // Last resort: any active panel UIManager holds, in dictionary enumeration order, so which
        // panel wins is not fixed by this code.
        foreach (var item in UIManager.Instance().panelDic)
        {
            if (item.Value == null)
            {
                continue;
            }
            if (!item.Value.gameObject.activeInHierarchy)
            {
                continue;
            }
            List<Selectable> selectables = item.Value.GetComponentsInChildren<Selectable>().ToList();
            for (int j = 0; j < selectables.Count; j++)
            {
                if (selectables[j].navigation.mode == Navigation.Mode.None)
                {
                    continue;
                }
                if (selectables[j].IsInteractable())
                {
                    if (ReselectSelectable(selectables[j].GetComponent<Selectable>()))
                    {
                        return;
                    }
                }
            }
        }


    }

    /// <summary>
    /// Narrower than ReSelect: it tries only Buttons from the history, newest first, and ignores
    /// whatever is selected now. It returns true on the first success.
    /// </summary>
    public bool TrySelectLastTargetIgnoreCurrent()
    {
        UtilsClass.RemoveNull(selecteds);
        UtilsClass.RemoveNull(basePanels);

        for (int i = selecteds.Count - 1; i >= 0; i--)
        {
            if (selecteds[i] == null)
            {
                continue;
            }
            if (!selecteds[i].gameObject.activeInHierarchy) continue;

            Button button = selecteds[i].GetComponent<Button>();

            if (button == null) continue;
            if (!button.IsInteractable()) continue;

            if (ReselectSelectable(selecteds[i].GetComponent<Button>()))
            {
                return true;

            }

        }
        return false;
    }
    /// <summary>
    /// True when the target is the current selection, or when UtilsClass.CheckFahter holds for it
    /// against the current selection; false when nothing is selected.
    /// </summary>
    public bool CheckCurrent(GameObject target)
    {
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            return false;
        }
        if (EventSystem.current.currentSelectedGameObject == target)
        {
            return true;
        }
        if (UtilsClass.CheckFahter(target.transform, EventSystem.current.currentSelectedGameObject.transform))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Called from MonoManager's late-update listeners, registered in Init.
    /// </summary>
    private void Update()
    {
        TrySelectLastTarget();
    }

    /// <summary>
    /// Polling recovery for gamepad users. While nothing live is selected, delay grows by
    /// deltaTime; once it passes 0.5 a history Button is tried every frame until one succeeds. At
    /// 60 fps (about 0.0167 s per frame), that takes about 31 frames.
    /// </summary>
    public void TrySelectLastTarget()
    {
        if (Gamepad.current == null)
        {
            return;
        }
        if (lastDevice is not Gamepad)
        {
            return;
        }
        // A pending auto-select panel takes priority, so polling waits until it is handled.
        if (selectingPanel != null)
        {
            return;
        }
        if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.activeInHierarchy)
        {
            delay = 0;
            return;
        }
        // During battle, polling recovers focus only in the player's turn.
        if (Singleton<BattleManager>.Instance().inBattle&&Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            return;
        }
        // When a retry fails, delay is not increased further but stays above 0.5, so the retry
        // repeats every frame.
        if (delay > 0.5f)
        {
            if (TrySelectLastTargetIgnoreCurrent())
            {
                delay = 0;
                return;
            }
        }
        else
        {
            delay += Time.deltaTime;
        }
    }
    public IEnumerator SelectShipCellOrShipUnitNextFrame(int selectedEquiptLimit)
    {
        yield return StaticTool.WaitForFrame(1);
        SelectShipCellOrShipUnit(selectedEquiptLimit);
    }

    /// <summary>
    /// Chooses a refit target. An open unit-selection panel comes first; then, if the ship has room
    /// for selectedEquiptLimit, an empty cell; otherwise the first ship unit. Each branch returns
    /// after one attempt, whether it succeeds or not.
    /// </summary>
    public void SelectShipCellOrShipUnit(int selectedEquiptLimit)
    {
        if (lastDevice is not Gamepad)
        {
            return;
        }
        if (SelectBaseHandleUnitPanel())
        {
            return;
        }
        // Free capacity is shipLoadLimit minus the equipped limits: with limit 10 and 7 used, a
        // request of 3 fits (3 >= 3) but a request of 4 does not.
        bool hasEmpty = ShipRefitController.shipRefitController.shipData.shipLoadLimit - ShipRefitController.shipRefitController.shipData.GetShipUnitsEquiptLimits() >= selectedEquiptLimit;
        if (hasEmpty)
        {
            List<GameObject> shipCells = ShipRefitController.shipRefitController.GetShipCellObj();
            foreach (var shipCellObj in shipCells)
            {
                // A cell without a ShipUnitController counts as empty; the first one found is
                // chosen.
                if (shipCellObj.GetComponent<ShipUnitController>() == null)
                {
                    ReselectSelectable(shipCellObj.GetComponentInChildren<ButtonExtension>());
                    return;
                }
            }
        }
        foreach (var item in ShipRefitController.shipRefitController.shipUnitControllers)
        {
            if (item != null)
            {
                ReselectSelectable(item.shipUnitVisual.buttonExtension);
                return;
            }
        }

    }

    /// <summary>
    /// Picks a unit to receive energy. The order is: the last unit loaded, if it is still on the
    /// player ship, active and loadable; then the unit at the ship center; then active units with
    /// an equal colour match; then any active loadable unit.
    /// </summary>
    public void SelectShipUnitLoadable(EnergyData energyData)
    {
        if (lastDevice is not Gamepad)
        {
            return;
        }
        ShipUnitController loadTarget = PowerController.lastLoad;
        if (loadTarget != null &&
            Singleton<BattleManager>.Instance().playerShip.shipUnitControllers.Contains(loadTarget) &&
            loadTarget.shipUnitActive && loadTarget.CheckLoadable(energyData.powerColors))
        {
            if (ReselectSelectable(loadTarget.shipUnitVisual.buttonExtension))
            {
                return;
            }

        }
        // The center unit is tried without the active or loadable checks the other steps use.
        Vector2Int coor = Singleton<BattleManager>.Instance().playerShip.shipData.shipCenter;
        foreach (var item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
        {
            if (item.coor == coor)
            {
                if (ReselectSelectable(item.shipUnitVisual.buttonExtension))
                {
                    return;
                }
            }
        }

        foreach (var item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
        {
            if (item.shipUnitActive && item.CheckLoadableEqualColor(energyData.powerColors))
            {
                if (ReselectSelectable(item.shipUnitVisual.buttonExtension))
                {
                    return;
                }
            }
        }
        foreach (var item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
        {
            if (item.shipUnitActive && item.CheckLoadable(energyData.powerColors))
            {
                if (ReselectSelectable(item.shipUnitVisual.buttonExtension))
                {
                    return;
                }
            }
        }

    }

    
    /// <summary>
    /// Prefers the unit at coordinate (1,1), otherwise the first non-null unit; the selection
    /// itself is deferred by one frame.
    /// </summary>
    public void SelectShipUnitNextFrame(List<ShipUnitController> shipUnitControllers)
    {

        if (lastDevice is not Gamepad)
        {
            return;
        }
        foreach (var item in shipUnitControllers)
        {
            if (item.coor == Vector2Int.one)
            {
                ReselectSelectableNextFrame(item.shipUnitVisual.buttonExtension);
                return;
            }
        }
        foreach (var item in shipUnitControllers)
        {

            if (item != null)
            {
                ReselectSelectableNextFrame(item.shipUnitVisual.buttonExtension);
                return;
            }
        }

    }
    /// <summary>
    /// Same choice as SelectShipUnitNextFrame, but selects immediately.
    /// </summary>
    public void SelectShipUnit(List<ShipUnitController> shipUnitControllers)
    {

        if (lastDevice is not Gamepad)
        {
            return;
        }
        foreach (var item in shipUnitControllers)
        {
            if (item.coor == Vector2Int.one)
            {
                ReselectSelectable(item.shipUnitVisual.buttonExtension);
                return;
            }
        }
        foreach (var item in shipUnitControllers)
        {

            if (item != null)
            {
                ReselectSelectable(item.shipUnitVisual.buttonExtension);
                return;
            }
        }
        
    }
    /// <summary>
    /// Picks a unit to use. Among units whose Buff_Click reports clickable, the last loaded unit
    /// wins at once; otherwise the first clickable unit found is used. Without clickable units, it
    /// falls back to (1,1) and then to the first unit.
    /// </summary>
    public void SelectShipUnitUse()
    {

        if (lastDevice is not Gamepad)
        {
            return;
        }

        List<ShipUnitController> interactive = new List<ShipUnitController>();
        foreach (var item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
        {
            Buff_Click buff_Click = item.GetBuff<Buff_Click>();
            if (buff_Click!=null)
            {
                if (buff_Click.CheckClickable())
                {
                    interactive.Add(item);
                    if (item==PowerController.lastLoad)
                    {
                        ReselectSelectable(item.shipUnitVisual.buttonExtension);
                        return;
                    }
                }
            }
        }
        if (interactive.Count>0)
        {
            ReselectSelectable(interactive[0].shipUnitVisual.buttonExtension);
            return;
        }

        foreach (var item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
        {
            if (item.coor == Vector2Int.one)
            {
                ReselectSelectable(item.shipUnitVisual.buttonExtension);
                return;
            }
        }
        // The loop returns on its first pass, so only the first unit is tried; an empty list
        // selects nothing.
        foreach (var item in Singleton<BattleManager>.Instance().playerShip.shipUnitControllers)
        {
            ReselectSelectable(item.shipUnitVisual.buttonExtension);
            return;
        }
    }

    /// <summary>
    /// Selects the first active cannon cell that holds an item, and falls back to support cells
    /// only if no cannon cell qualifies.
    /// </summary>
    public void SelectShipUnitInventory(List<ItemCell> cannonCells, List<ItemCell> supportCells)
    {

        if (lastDevice is not Gamepad)
        {
            return;
        }
        foreach (var item in cannonCells)
        {
            if (item != null)
            {
                if (item.itemUnit != null)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        ReselectSelectable(item.buttonExtension);
                        return;
                    }
                }


            }
        }
        foreach (var item in supportCells)
        {
            if (item != null)
            {
                if (item.itemUnit != null)
                {
                    if (item.gameObject.activeInHierarchy)
                    {
                        ReselectSelectable(item.buttonExtension);
                        return;
                    }
                }
            }
        }


    }

    /// <summary>
    /// Runs only when the inventory panel exists and is active; the selection waits until the end
    /// of the frame.
    /// </summary>
    public void SelectShipUnitInventoryNextFrame()
    {
        if (lastDevice is not Gamepad)
        {
            return;
        }
        InventoryPanel inventory = UIManager.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);

        if (inventory == null)
        {
            return;
        }
        if (!inventory.gameObject.activeInHierarchy)
        {
            return;
        }
        MonoManager.Instance().StartCoroutine(SelectShipUnitInventoryNextFrameHandle(inventory));
    }

    IEnumerator SelectShipUnitInventoryNextFrameHandle(InventoryPanel inventory)
    {

        yield return StaticTool.waitForEndOfFrame;

        SelectShipUnitInventory(inventory.cannonCells, inventory.supportCells);
    }

    /// <summary>
    /// Waits two frames before selecting the energy, so hand changes made this frame can settle
    /// first.
    /// </summary>
    public IEnumerator SelectRightestEnergyNextNextFrameHandle()
    {
        yield return StaticTool.WaitForFrame(2);
        SelectRightestEnergy();
    }


    /// <summary>
    /// Ends any running preview before moving focus, then selects the button of the energy returned
    /// by GetRightestHandPowerEnergyData. Nothing happens when no energy or no powerController is
    /// found.
    /// </summary>
    public void SelectRightestEnergy()
    {
        if (lastDevice is not Gamepad)
        {
            return;
        }
        if (PreviewManager.Instance().isPreviewing)
        {
            PreviewManager.Instance().EndPreview();
        }
        EnergyData energyData = PowerManager.Instance().GetRightestHandPowerEnergyData();
        if (energyData!=null)
        {
            if (energyData.powerController!=null)
            {
                ReselectSelectable(energyData.powerController.buttonExtension);
            }
        }
    }

    /// <summary>
    /// Checks ChangeUnitPanel first, then SelectUnitPanel. In the first active one, it focuses the
    /// first slot with no unit data, otherwise slot 0. It returns true once a slot is chosen, even
    /// if the selection itself fails, and false when neither panel is active.
    /// </summary>
    public bool SelectBaseHandleUnitPanel()
    {
        if (lastDevice is not Gamepad)
        {
            return false;
        }
        ChangeUnitPanel changeUnitPanel = UIManager.Instance().GetPanel<ChangeUnitPanel>(FilePath.changeUnitPanel);
        if (changeUnitPanel != null)
        {
            if (changeUnitPanel.gameObject.activeInHierarchy)
            {
                foreach (var item in changeUnitPanel.currentSlots)
                {
                    if (item.unitDataInput == null)
                    {
                        ReselectSelectable(item.buttonExtension);
                        return true;
                    }
                }
                if (changeUnitPanel.currentSlots[0] != null)
                {
                    ReselectSelectable(changeUnitPanel.currentSlots[0].buttonExtension);
                    return true;
                }
            }
        }
        SelectUnitPanel selectUnitPanel = UIManager.Instance().GetPanel<SelectUnitPanel>(FilePath.selectUnitPanel);
        if (selectUnitPanel != null)
        {
            if (selectUnitPanel.gameObject.activeInHierarchy)
            {
                foreach (var item in selectUnitPanel.currentSlots)
                {
                    if (item.unitDataInput == null)
                    {
                        ReselectSelectable(item.buttonExtension);
                        return true;
                    }
                }
                if (selectUnitPanel.currentSlots[0] != null)
                {
                    ReselectSelectable(selectUnitPanel.currentSlots[0].buttonExtension);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True while any touch on the current touchscreen is in progress; false when there is no
    /// touchscreen.
    /// </summary>
    public bool IsTouching()
    {
        if (Touchscreen.current == null)
        {
            return false;
        }
        foreach (var touch in Touchscreen.current.touches)
        {
            if (touch.isInProgress)
            {
                return true;
            }
        }
        return false;
    }

}
