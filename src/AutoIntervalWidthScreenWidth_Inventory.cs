/*
 * Spreads five grid cells across the minimum width of the parent's LayoutElement by recomputing
 * horizontal spacing on Start and on each resolution change. A coroutine can't be started on an
 * inactive GameObject, so a refresh requested while inactive only sets a flag, and OnEnable
 * replays it. The coroutine waits two end-of-frame yields before reading layout values.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AutoIntervalWidthScreenWidth_Inventory : MonoBehaviour
{
    GridLayoutGroup layoutGroup;
    LayoutElement layoutElement;
    RectTransform rect;
    bool change;

    void Start()
    {
        Singleton<EventCenter>.Instance().AddEventListener(EventName.changedResolution, Refresh);
        layoutGroup = GetComponent<GridLayoutGroup>();
        layoutElement = transform.parent.GetComponent<LayoutElement>();
        rect = GetComponent<RectTransform>();
        Refresh();
    }

    void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.changedResolution, Refresh);
    }

    void Refresh()
    {
        if (!gameObject.activeInHierarchy)
        {
            // Remembered here and replayed by OnEnable.
            change = true;
            return;
        }
        StartCoroutine(Delay());
    }

    void OnEnable()
    {
        if (change)
        {
            change = false;
            Refresh();
        }
    }

    IEnumerator Delay()
    {
        yield return StaticTool.waitForEndOfFrame;
        yield return StaticTool.waitForEndOfFrame;
        // Five cells leave four gaps. Example: minWidth 1000, cells 160 wide, padding 20 and 20
        // gives (1000 - 800 - 40) / 4 = 40.
        float x = (layoutElement.minWidth - layoutGroup.cellSize.x * 5 - layoutGroup.padding.left - layoutGroup.padding.right) / 4;
        // A zero or negative result leaves the current spacing untouched.
        if (x > 0)
        {
            layoutGroup.spacing = new Vector2(x, layoutGroup.spacing.y);
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        }
    }
}
