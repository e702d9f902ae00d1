/*
 * Manages the single player ship shown on the refit screen through a static instance.
 * CreateShipRefit builds it from the current player ship data or reuses the existing one, then
 * slides it in from the left. While it slides, the static moving flag blocks SelectShip input.
 * InitController subscribes to stat-change events and the input action, and OnDestroy removes the
 * same subscriptions.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ShipRefitController: ShipBaseController
{
    public static ShipRefitController shipRefitController;
    public ShipRefitVisual shipRefitVisual;
    public static bool moving = false;
    
    /// <summary>
    /// Besides the base setup, this hides the ship canvas, turns on the moving-trail parent, and
    /// subscribes to the input action and the stat-change events that OnDestroy later removes.
    /// </summary>
    public override void InitController(ShipData shipData)
    {
        base.InitController(shipData);
        shipRefitVisual = new ShipRefitVisual(this, shipData);
        shipRefitController = this;
        
        shipCanvas.gameObject.SetActive(false);
        var moving = shipRefitVisual.shipMod.GetMovingTrailFater();
        if (moving != null)
        {
            moving.gameObject.SetActive(true);
        }

        Singleton<UIManager>.Instance().input.actions["SelectShip"].performed += OnActionTriggered;
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int>(EventName.moveAdd_normal,MoveChangeEffect);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int>(EventName.moveSub_normal,MoveChangeEffect);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int>(EventName.healDamage_normal,HealEffect);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int>(EventName.takeDamage_normal,DamageEffect);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int>(EventName.shieldMaxAdd,ShieldAddEffect);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int>(EventName.shieldMaxSub,ShieldSubEffect);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int>(EventName.exchangeAdd_normal,ExchangeAddEffect);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int>(EventName.exchangeSub_normal,ExchangeSubEffect);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int,int>(EventName.colorSlotListAdd_normal,ColorSlotAddEffect);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData,int,int>(EventName.colorSlotListSub_normal,ColorSlotSubEffect);
    }

    private void OnActionTriggered(InputAction.CallbackContext callbackContext)
    {
        if (moving)
        {
            return;
        }

        // Selection is ignored while the entry slide is running.
        Singleton<UIControllerManager>.Instance().SelectShipUnit(shipUnitControllers);
    }
    /// <summary>
    /// Unity's null check treats a destroyed instance as null, so after DestroyShipRefit the next
    /// call builds a new ship.
    /// </summary>
    public static void CreateShipRefit()
    {
        //PlayerShip
        if (shipRefitController == null)
        {
            shipRefitController = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipResources).AddComponent<ShipRefitController>();
            shipRefitController.transform.position = Define.shipOrigin;
            shipRefitController.InitController(Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
        }
        else
        {
            shipRefitController.transform.position = Define.shipOrigin;
        }
        SetPosAni();
    }

    /// <summary>
    /// Starts at x = -15 and slides to shipOrigin over one second. The moving flag is cleared both
    /// on completion and on kill, so a slide cut short does not leave input blocked.
    /// </summary>
    private static void SetPosAni()
    {
        moving = true;
        shipRefitController.transform.position = new Vector3(-15, 0f);
        shipRefitController.transform.DOMove(Define.shipOrigin, 1f).SetEase(Ease.OutSine).OnComplete(()=>
        {
            moving = false;
        }).OnKill((() =>
        {
            moving = false;
        }));
    }

    public static void DestroyShipRefit()
    {
        if (shipRefitController != null)
        {
            // Killing the slide triggers its OnKill, which clears moving before the object is
            // removed immediately.
            shipRefitController.transform.DOKill();
            UnityEngine.Object.DestroyImmediate(shipRefitController.gameObject);
            moving = false;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        shipData.grid.ClearListener();
        // Unsubscribes from the input only when the input and the action still exist during
        // teardown.
        if (Singleton<UIManager>.Instance().input != null && Singleton<UIManager>.Instance().input.actions["SelectShip"] != null)
        {
            Singleton<UIManager>.Instance().input.actions["SelectShip"].performed -= OnActionTriggered;
        }
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int>(EventName.moveAdd_normal,MoveChangeEffect);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int>(EventName.moveSub_normal,MoveChangeEffect);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int>(EventName.healDamage_normal,HealEffect);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int>(EventName.takeDamage_normal,DamageEffect);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int>(EventName.shieldMaxAdd,ShieldAddEffect);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int>(EventName.shieldMaxSub,ShieldSubEffect);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int>(EventName.exchangeAdd_normal,ExchangeAddEffect);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int>(EventName.exchangeSub_normal,ExchangeSubEffect);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int,int>(EventName.colorSlotListAdd_normal,ColorSlotAddEffect);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData,int,int>(EventName.colorSlotListSub_normal,ColorSlotSubEffect);
    }
}
