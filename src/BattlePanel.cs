/*
 * Runs the main battle HUD. Show and Hide attach and detach the ship-selection input handlers, so
 * they have to be called in pairs or handlers run twice. LateUpdate keeps the end-turn button, the
 * round label, the row of power-creation previews and the keyword signer in step with the battle
 * managers each frame. An end-turn click goes through death previews, listener vetoes carried in a
 * DynamicValue and a possible confirmation panel before BattleManager.EndTurn. The panel also
 * spawns fading image effects and reuses inactive core-info entries.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.InputSystem;

public class BattlePanel : BasePanel
{
    List<PowerPreview> powerPreviews = new List<PowerPreview>();
    List<PowerPreview> powerPreviewsOverNum = new List<PowerPreview>();
    /// <summary>
    /// Parallel lists rebuilt each frame: isOverNumList[i] is true when energyDataPreviews[i] came
    /// from the over-number preview list.
    /// </summary>
    List<EnergyDataPreview> energyDataPreviews = new List<EnergyDataPreview>();
    List<bool> isOverNumList = new List<bool>();
    string currentRoundString = "BattlePanel/CurrentTurn";
    /// <summary>
    /// Pool of core-info entries; an inactive one is reused before a new one is loaded.
    /// </summary>
    List<BasePanel> coreInfos = new List<BasePanel>();

    public Button endTurnButton;
    public SelectableExtension core;
    public TextMeshProUGUI round;
    public Transform imageEffectBase;
    public Transform powerCreatePreviewBase;
    public KeySigner keySignerCore;
    public GameObject coreInfoContent;
    public BattleEventPanel eventPanel;

    /// <summary>
    /// Passed to endTurnClick listeners, which can set Value to false to cancel; it is reset to
    /// true before each trigger.
    /// </summary>
    public DynamicValue<bool> checkEndTurn = new DynamicValue<bool>(true);

    public DynamicValue<bool> endCheck = new DynamicValue<bool>(true);

    protected override void Awake()
    {
        base.Awake();
        // These lookups by child name replace whatever the public fields held.
        endTurnButton = GetController<Button>("EndTurnButton");
        round = GetController<TextMeshProUGUI>("Round");
        imageEffectBase = GetController<GridLayoutGroup>("ImageEffectBase").transform;
    }

    public override void Show()
    {
        base.Show();
        core.gameObject.SetActive(true);
        // Each Show adds the handlers again, and only the matching Hide removes them.
        Singleton<UIManager>.Instance().input.actions["SelectShip"].performed += OnActionTriggered;
        Singleton<UIManager>.Instance().input.actions["SelectEnemyShip"].performed += OnActionTriggeredEnemy;
    }

    public override void Hide()
    {
        base.Hide();
        eventPanel.Hide();
        Singleton<UIManager>.Instance().input.actions["SelectShip"].performed -= OnActionTriggered;
        Singleton<UIManager>.Instance().input.actions["SelectEnemyShip"].performed -= OnActionTriggeredEnemy;
    }

    private void OnActionTriggered(InputAction.CallbackContext callbackContext)
    {
        Singleton<UIControllerManager>.Instance().SelectShipUnitUse();
    }

    private void OnActionTriggeredEnemy(InputAction.CallbackContext callbackContext)
    {
        Singleton<UIControllerManager>.Instance().SelectShipUnit(Singleton<BattleManager>.Instance().enemyShip.shipUnitControllers);
    }

    private void LateUpdate()
    {
        // The button can be pressed only during the player's turn.
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            endTurnButton.interactable = true;
        }
        else
        {
            endTurnButton.interactable = false;
        }
        round.text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText(currentRoundString), Singleton<BattleManager>.Instance().round);
        // Previews appear only while previewing and when either hand preview list has entries.
        if (Singleton<PreviewManager>.Instance().isPreviewing && (Singleton<PowerManager>.Instance().GetHandPowersPreview().Count > 0 || Singleton<PowerManager>.Instance().GetHandPowersPreviewOverNum().Count > 0))
        {
            energyDataPreviews.Clear();
            isOverNumList.Clear();
            foreach (var item in Singleton<PowerManager>.Instance().GetHandPowersPreview())
            {
                // Only entries with null energyData are collected; e.g. one such entry in each
                // list gives two widgets, the second flagged as over number.
                if (item.energyData == null)
                {
                    energyDataPreviews.Add(item);
                    isOverNumList.Add(false);
                }
            }
            foreach (var item in Singleton<PowerManager>.Instance().GetHandPowersPreviewOverNum())
            {
                if (item.energyData == null)
                {
                    energyDataPreviews.Add(item);
                    isOverNumList.Add(true);
                }
            }

            // The early return also skips the keySigner update below for this frame.
            if (energyDataPreviews.Count == 0)
            {
                powerCreatePreviewBase.gameObject.SetActive(false);
                return;
            }
            else
            {
                powerCreatePreviewBase.gameObject.SetActive(true);
                // All pooled widgets are turned off first, then the pool helper is asked for one
                // widget per collected entry.
                foreach (var item in powerPreviews)
                {
                    item.gameObject.SetActive(false);
                }

                for (int i = 0; i < energyDataPreviews.Count; i++)
                {
                    var powerPreview = Utils.UtilsClass.CreateResourcesByLowUse(powerPreviews, powerCreatePreviewBase, FilePath.powerPreview);

                    powerPreview.Refresh(energyDataPreviews[i].showPower, energyDataPreviews[i].showPowerColor, energyDataPreviews[i].power, energyDataPreviews[i].powerColors, isOverNumList[i]);
                }
            }
        }
        else
        {
            powerCreatePreviewBase.gameObject.SetActive(false);
        }

        if (KeyWordBase.showed)
        {
            // The core key signer is off while a keyword popup is showing.
            keySignerCore.enabled = false;
        }
        else
        {
            keySignerCore.enabled = true;
        }
    }

    /// <summary>
    /// Listeners of endTurnClick can veto the turn end before BattleManager is told.
    /// </summary>
    void EndTurn()
    {
        checkEndTurn.Value = true;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.endTurnClick, checkEndTurn);
        if (checkEndTurn.Value)
        {
            Singleton<BattleManager>.Instance().EndTurn();
        }
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "EndTurnButton")
        {
            // If the player's ship is not predicted dead, the turn ends at once. Otherwise,
            // confirmation is asked unless the enemy is predicted dead both now and by total
            // turn-end damage, in which case the turn ends directly.
            if (HPBarPanel.IsDeadPreview(Singleton<BattleManager>.Instance().playerShip))
            {
                if (!HPBarPanel.IsDeadPreview(Singleton<BattleManager>.Instance().enemyShip))
                {
                    EndTurnCheck();
                    return;
                }
                if (!HPBarPanel.IsDeadByTotalDamageTurnEnd(Singleton<BattleManager>.Instance().enemyShip))
                {
                    EndTurnCheck();
                    return;
                }
                EndTurn();
            }
            else
            {
                EndTurn();
            }
        }
    }

    /// <summary>
    /// Listeners of shipDeadEndCheck can set endCheck to false to skip the confirmation panel and
    /// end the turn straight away.
    /// </summary>
    private void EndTurnCheck()
    {
        endCheck.Value = true;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.shipDeadEndCheck,endCheck);
        if (endCheck.Value)
        {
            Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay,(CheckConfirmPanel panel) =>
            {
                panel.Init(Lean.Localization.LeanLocalization.GetTranslationText("BattlePanel/CheckEndTurn"), () => EndTurn(), true) ;
            });
        }
        else
        {
            EndTurn();
        }
    }

    /// <summary>
    /// Every call loads a new effect, parents it to the grid, waits 1 second, fades alpha to 0 over
    /// 0.5 seconds and then destroys it; nothing is pooled.
    /// </summary>
    public void ImageEffect(Sprite sprite)
    {
        Image imageEffect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.imageEffect).GetComponent<Image>();
        imageEffect.transform.SetParent(imageEffectBase, false);
        imageEffect.transform.localScale = Vector3.one;
        imageEffect.sprite = sprite;
        Singleton<UIManager>.Instance().ImageEffect(imageEffect);
        imageEffect.DOColor(new Color(Color.white.r, Color.white.g, Color.white.b, 0f), 0.5f).SetDelay(1f).OnComplete(() =>
          {
              Destroy(imageEffect.gameObject);
          });
    }

    /// <summary>
    /// The first inactive entry is reused with the new text; only when all are active is a new
    /// entry loaded, parented, added to the pool and shown.
    /// </summary>
    public void CreateBattleCoreInfo(string translated)
    {
        foreach (var item in coreInfos)
        {
            if (!item.gameObject.activeSelf)
            {
                item.GetComponentInChildren<TextMeshProUGUI>().text = translated;
                item.Show();
                return;
            }
        }
        var info = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.coreInfo).GetComponent<BasePanel>();
        info.GetComponentInChildren<TextMeshProUGUI>().text = translated;
        info.transform.SetParent(coreInfoContent.transform, false);
        info.transform.localScale = Vector3.one;
        coreInfos.Add(info);
        info.Show();
    }
}
