/*
 * While enabled, makes everything beneath it non-interactable: whole lower layers, earlier panels
 * in its own layer, the ship views, and the battle objects. Locks are counted per canvas group in
 * the static enabledDic, which every instance shares, so overlapping blocks unlock a group only
 * when the last of them releases it. Each instance records in localSign what it counted, and
 * OnDisable releases exactly those entries. current lists the enabled blocks, and when the last
 * one is disabled, the panel being selected is handed back to UIControllerManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class BlockPanel : BasePanel
{
    /// <summary>
    /// Groups this instance counted, with one entry per increment, so a group counted twice is also
    /// released twice.
    /// </summary>
    private List<CanvasGroup> localSign = new List<CanvasGroup>();
    /// <summary>
    /// Lock count per canvas group, shared by every BlockPanel and BlockPanelOnlyShip. A group
    /// becomes interactable again only when its count returns to 0.
    /// </summary>
    protected static Dictionary<CanvasGroup, int> enabledDic = new Dictionary<CanvasGroup, int>();
    public static List<BlockPanel> current = new List<BlockPanel>();
    
    
    bool initSelfLayer=false;
    public CanvasGroup selfLayer;
    
    private void OnEnable()
    {
        // The layer root is looked up only once: it is the first UIManager group that
        // UtilsClass.CheckFahter pairs with this transform.
        if (!initSelfLayer)
        {
            foreach (var canvasGroup in Singleton<UIManager>.Instance().canvasGroups)
            {
                if (UtilsClass.CheckFahter(transform, canvasGroup.transform))
                {
                    selfLayer = canvasGroup;
                    break;
                }
            }
            initSelfLayer = true;
        }
        
        current.Add(this);
        localSign.Clear();

        // Layers are walked in index order and cast to UI_Layer. Every layer before this panel's
        // own is locked whole, and the loop stops at its own layer, so later layers stay usable.
        for (int i = 0; i < Singleton<UIManager>.Instance().canvasGroups.Count; i++)
        {
            if (Singleton<UIManager>.Instance().canvasGroups[i] == selfLayer)
            {
                var groups = Singleton<UIManager>.Instance()
                    .GetLayerFatherBasePanelsCanvasGroup((UI_Layer)i);
                // The layer's panel that holds this one, compared with the layer's other panels.
                Transform top = transform;
                while (top.parent != selfLayer.transform) top = top.parent;
                // The climb to top ends only if this object lies under selfLayer. A panel that
                // contains this object locks just its canvas groups that are direct siblings of
                // this object with a lower sibling index. Any other panel is locked when it comes
                // before top; for example, top at index 3 locks the panels at 0 to 2.
                foreach (var canvasGroup in groups)
                {
                    if (canvasGroup == null)
                        continue;

                    if (transform.IsChildOf(canvasGroup.transform))
                    {
                        int selfIndex = transform.GetSiblingIndex();
                        var canvasGroups = canvasGroup.GetComponentsInChildren<CanvasGroup>();

                        foreach (var group in canvasGroups)
                        {
                            if (group != canvasGroup && group.transform.parent == transform.parent)
                            {
                                if (group.transform.GetSiblingIndex() < selfIndex)
                                {
                                    SignInGroupToDic(group);
                                }
                            }
                        }
                    }
                    else if (canvasGroup.transform.GetSiblingIndex() <
                             top.GetSiblingIndex())
                    {
                        SignInGroupToDic(canvasGroup);
                    }
                }

                break;
            }
            else
            {
                SignInGroupToDic(Singleton<UIManager>.Instance().canvasGroups[i]);
            }
        }

        if (ShipRefitController.shipRefitController != null)
            SignInGroupToDic(ShipRefitController.shipRefitController.GetComponent<CanvasGroup>());

        if (ShipShowController.shipController != null)
            SignInGroupToDic(ShipShowController.shipController.GetComponent<CanvasGroup>());
        
        // During a battle, both ships, when present, and the power root are locked too.
        if (Singleton<BattleManager>.Instance().inBattle)
        {
            if(Singleton<BattleManager>.Instance().playerShip!=null)
                SignInGroupToDic(Singleton<BattleManager>.Instance().playerShip.GetComponent<CanvasGroup>());
            if(Singleton<BattleManager>.Instance().enemyShip!=null)
                SignInGroupToDic(Singleton<BattleManager>.Instance().enemyShip.GetComponent<CanvasGroup>());
            SignInGroupToDic(Singleton<UIManager>.Instance().powerRoot.GetComponent<CanvasGroup>());
        }
    }


    bool SignInGroupToDic(CanvasGroup panelCanvasGroup)
    {
        // Inactive groups are neither counted nor recorded, so nothing is released for them later.
        if (!panelCanvasGroup.gameObject.activeInHierarchy)
        {
            return false;
        }

        if (!enabledDic.ContainsKey(panelCanvasGroup))
        {
            enabledDic.Add(panelCanvasGroup, 1);
        }
        else
        {
            enabledDic[panelCanvasGroup] += 1;
        }

        panelCanvasGroup.interactable = false;

        localSign.Add(panelCanvasGroup);
        
        return true;
    }


    public void SignOut(CanvasGroup panelCanvasGroup)
    {
        if (enabledDic.ContainsKey(panelCanvasGroup))
        {
            // A destroyed group still matches its dictionary key but compares equal to null, so
            // its entry is removed instead of decremented.
            if(panelCanvasGroup==null)
            {
                enabledDic.Remove(panelCanvasGroup);
                return;
            }
            enabledDic[panelCanvasGroup] -= 1;

            // A count below 0 means more releases than locks, so the group is unlocked and the
            // count is logged.
            if (enabledDic[panelCanvasGroup] == 0)
            {
                panelCanvasGroup.interactable = true;
            }
            else if (enabledDic[panelCanvasGroup] < 0)
            {
                panelCanvasGroup.interactable = true;
                Debug.LogError("BlockPanel Error : " + enabledDic[panelCanvasGroup]);
            }
        }
    }

    private void OnDisable()
    {
        foreach (var canvasGroup in localSign)
        {
            if (enabledDic.ContainsKey(canvasGroup))
            {
                if(canvasGroup==null)
                {
                    enabledDic.Remove(canvasGroup);
                    continue;
                }
                enabledDic[canvasGroup] -= 1;

                if (enabledDic[canvasGroup] == 0)
                {
                    canvasGroup.interactable = true;
                }
                else if (enabledDic[canvasGroup] < 0)
                {
                    canvasGroup.interactable = true;
                    Debug.LogError("BlockPanel Error : " + enabledDic[canvasGroup]);
                }
            }
        }

        localSign.Clear();
        current.Remove(this);

        // When the last block goes away, the panel being selected is registered with
        // UIControllerManager again.
        if (current.Count == 0 && Singleton<UIControllerManager>.Instance().selectingPanel != null)
        {
            Singleton<UIControllerManager>.Instance()
                .SignInSelectableBasePanel(Singleton<UIControllerManager>.Instance().selectingPanel);
        }
    }
}
