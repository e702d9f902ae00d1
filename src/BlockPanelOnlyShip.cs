/*
 * Locks only the ship refit view's canvas group while enabled, using the same shared counts as
 * BlockPanel so it works alongside other blocks on that group. Its handlers neither add to current
 * nor record anything in localSign, and they do nothing when no refit controller exists.
 */
using UnityEngine;

public class BlockPanelOnlyShip : BlockPanel
{
     private void OnEnable()
    {
        if (ShipRefitController.shipRefitController != null)
        {
            CanvasGroup shipCanvasGroup =
                ShipRefitController.shipRefitController.GetComponent<CanvasGroup>();
            if (!enabledDic.ContainsKey(shipCanvasGroup))
            {
                enabledDic.Add(shipCanvasGroup, 1);
            }
            else
            {
                enabledDic[shipCanvasGroup] += 1;
            }

            shipCanvasGroup.interactable = false;
        }
    }

    private void OnDisable()
    {
        if (ShipRefitController.shipRefitController != null)
        {
            CanvasGroup shipCanvasGroup =
                ShipRefitController.shipRefitController.GetComponent<CanvasGroup>();
            if (enabledDic.ContainsKey(shipCanvasGroup))
            {
                enabledDic[shipCanvasGroup] -= 1;

                if (enabledDic[shipCanvasGroup] == 0)
                {
                    shipCanvasGroup.interactable = true;
                }
            }
        }
    }
}
