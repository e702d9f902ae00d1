/*
 * Sizes this RectTransform every frame, in edit mode too, so that it takes the width left after
 * the other parts and half of the center part. It rebuilds the parent layout only when that
 * remaining width changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UICenterLineWidthAdjust : MonoBehaviour
{
    public List<RectTransform> otherParts = new List<RectTransform>();

    public RectTransform centerPart;

    private float total;

    RectTransform rect;

    RectTransform fatherRect;
    float lastTotal;
    private CanvasScaler canvasScaler;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        fatherRect = transform.parent.GetComponent<RectTransform>();
        canvasScaler = UIManager.Instance().canvaScaler;
        EventCenter.Instance().AddEventListener(EventName.changedResolution, Change);

    }

    private void OnDestroy()
    {
        EventCenter.Instance().RemoveEventListener(EventName.changedResolution, Change);
    }

    /// <summary>
    /// Resetting lastTotal makes the next Refresh reapply the width after a resolution change.
    /// </summary>
    void Change()
    {
        lastTotal = 0;
    }

    void Update()
    {
        Refresh();
    }

    void OnEnable()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(fatherRect);
    }

    void Refresh()
    {
        total = 0;
        foreach (RectTransform t in otherParts)
        {
            total += t.rect.width;
        }
        if (null != centerPart) total += centerPart.rect.width / 2;
        if (lastTotal == total) return;
        lastTotal = total;
        // Example: other parts of 100 and 50 and a center part of 80 give a total of 190 and a
        // width of 770. When the scaler fully matches height, 960 is first divided by
        // Define.SizeScale().
        if (null != canvasScaler && canvasScaler.matchWidthOrHeight == 1)
        {
            rect.sizeDelta = new Vector2(960 / Define.SizeScale() - total, rect.sizeDelta.y);
        }
        else
        {
            rect.sizeDelta = new Vector2(960 - total, rect.sizeDelta.y);
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(fatherRect);
    }
}
