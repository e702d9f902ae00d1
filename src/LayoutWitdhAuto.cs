/*
 * Keeps a LayoutElement's minimum width at a base value, widened when the UI size scale drops
 * below 1. The width is recomputed whenever the canvas scaler's match value changes. After a
 * resolution-change event it is also recomputed every frame for about one second. The
 * resolution-change listener registered in Awake is removed in OnDestroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LayoutWitdhAuto : MonoBehaviour
{
    private float width;

    private LayoutElement layoutElement;

    private CanvasScaler canvaScaler;

    private float scale;

    private float times;

    private void Awake()
    {
        layoutElement = GetComponent<LayoutElement>();
        // The minimum width set in the editor becomes the base; SetWidth replaces it.
        width = layoutElement.minWidth;
        canvaScaler = Singleton<UIManager>.Instance().canvaScaler;
        Singleton<EventCenter>.Instance().AddEventListener(EventName.changedResolution, Change);
    }

    public void SetWidth(float width)
    {
        this.width = width;
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.changedResolution, Change);
    }

    private void Change()
    {
        // -1 differs from any match value, so the next Update recomputes; times then keeps
        // recomputing for about one second.
        scale = -1;
        times = 1;
    }

    private void Update()
    {
        if (canvaScaler == null) return;
        if (scale != canvaScaler.matchWidthOrHeight)
        {
            Set();
            scale = canvaScaler.matchWidthOrHeight;
        }
        if (times > 0)
        {
            times -= Time.deltaTime;
            Set();
        }
    }

    private void Set()
    {
        // Below 1 the width is enlarged, e.g. a base of 200 at 0.8 becomes 250; at 1 or above the
        // base is used.
        var scale = Define.SizeScale();
        if (scale < 1)
        {
            layoutElement.minWidth = width / scale;
        }
        else
        {
            layoutElement.minWidth = width;
        }
    }
}
