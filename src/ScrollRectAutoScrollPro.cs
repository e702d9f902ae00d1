using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls a vertical scroll view so that an item of its list is in view, for gamepad focus
/// moving through a list longer than the view. The item's place among the active items of its
/// list sets the scrollbar: the first item is the top (1), the last the bottom (0).
/// </summary>
public class ScrollRectAutoScrollPro : MonoBehaviour
{
    public Scrollbar scrollbar;
    public float scrollTime = 0.2f;

    private Tween tween;

    public void ScrollToTarget(GameObject target, bool immediately)
    {
        if (scrollbar == null)
        {
            scrollbar = GetComponentInChildren<Scrollbar>();
        }
        Transform content = target.transform.parent;
        int index = 0;
        int count = 0;
        for (int i = 0; i < content.childCount; i++)
        {
            Transform child = content.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            if (child == target.transform)
            {
                index = count;
            }
            count++;
        }
        float value = count <= 1 ? 1f : 1f - (float)index / (count - 1);
        tween?.Kill();
        if (immediately)
        {
            scrollbar.value = value;
        }
        else
        {
            tween = DOTween.To(() => scrollbar.value, (v) => scrollbar.value = v, value, scrollTime).SetEase(Ease.OutQuad);
        }
    }
}
