/*
 * Hides this key signer while a battle is running and, when its bound input fires, opens or
 * selects the effect switch under it. Battle events toggle the whole GameObject: battleInit
 * deactivates it and battleClear reactivates it. On input, a chain of guards stops the action
 * first. Then any drag or preview in progress is ended, and the result depends on how many
 * children the transform has.
 */
using UnityEngine;
using UnityEngine.InputSystem;


public class EffectSwitchKeySigner : KeySigner
{
    
    protected override void Awake()
    {
        base.Awake();
        // The listeners are added in Awake and removed in OnDestroy, not tied to enable or
        // disable. That way the battleClear listener still runs while this object is inactive and
        // can turn it back on.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, ActiveFalse);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleClear, ActiveTrue);
    }
    
    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, ActiveFalse);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleClear, ActiveTrue);
    }

    private void ActiveFalse()
    {
        gameObject.SetActive(false);
    }
    
    private void ActiveTrue()
    {
        gameObject.SetActive(true);
    }

    protected override void OnPerformed(InputAction.CallbackContext callbackContext)
    {
        // Each guard returns early: the target is not interactable, an input is already in
        // progress, the action was not performed this frame, a GUI is open, or the application
        // lacks focus.
        if (!target.IsInteractable())
        {
            return;
        }
        
        if (inputing)
        {
            return;
        }

        if (!callbackContext.action.WasPerformedThisFrame())
        {
            return;
        }
     
        if (GameMasterManager.GUIOpen)
        {
            return;
        }
        
        if (!Application.isFocused)
        {
            return;
        }
        
        // A drag is cancelled and a preview or exchange is ended before acting, so both states are
        // cleared.
        if (Singleton<DragManager>.Instance().isDragging)
        {
            Singleton<DragManager>.Instance().CancelSelectAndRemoved();
        }

        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }

        // This check comes after the cleanup, so the drag and preview are ended even when the
        // target has been destroyed.
        if (target.IsDestroyed())
        {
            return;
        }
        
        // With exactly two children the switch is submitted at once, with null event data. With
        // more than two, only its button is selected. With fewer than two, nothing happens.
        if (this.transform.childCount == 2)
        {
            var effectSwitch = gameObject.GetComponentInChildren<EffectSwitch>();
            if (effectSwitch != null)
            {
                Singleton<UIControllerManager>.Instance().DeselectCurrent();
                effectSwitch.buttonExtension.OnSubmit(null);
            }
        }
        else if (transform.childCount > 2)
        {
            var effectSwitch = gameObject.GetComponentInChildren<EffectSwitch>();
            if (effectSwitch != null)
            {
                Singleton<UIControllerManager>.Instance().DeselectCurrent();
                effectSwitch.buttonExtension.Select();
            }
        }
    }
}
