/*
 * A tooltip placed beside a target. SetPos, called directly or through Init, stores an anchor
 * position and a gap based on the target rect's size. Refresh or RefreshTranslated set the target,
 * the side and the text, and stop following. Show runs Limit, which waits for the layout, places
 * the tip on the chosen side, records its offset from the target and turns following on. While
 * following, Update keeps that offset, limits the tip to the UI area and hides it once the target
 * becomes inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Lean.Localization;
using DG.Tweening;
using UnityEngine.EventSystems;

public class CommonTips : BasePanel, IHideIgnore
{
    public float width = 285;
    public TextMeshProUGUI des;
    /// <summary>
    /// An off-screen start point, so the tip does not appear at a stale spot before Limit places
    /// it.
    /// </summary>
    Vector3 ori = new Vector3(2000, 0, 0);

    ShowDir showDir;
    public Vector3 targetPos; public Vector3 offsetVector;

    RectTransform rect;

    public VerticalLayoutGroup layoutGroup;

    bool follow = false;
    Vector3 relatedPos;

    Transform target;

    public bool hoverPivot = false;

    protected override void Awake()
    {
        base.Awake();
        rect = GetComponent<RectTransform>();
        // The prefab's actual width replaces the field's default of 285.
        width = rect.sizeDelta.x;
        transform.localScale = Vector3.one * Define.ItemtipsScale;
    }

    public void Init(float width, ShowDir showDir, RectTransform targetRect)
    {
        this.width = width;

        rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
        transform.position = ori;
        SetPos(targetRect.transform.position, targetRect, showDir);
    }

    /// <summary>
    /// The gap is the target rect's width (left or right) or height (up or down) divided by
    /// rectIntervalScale. For example, a 150-wide rect with the default 1.5 gives 100. Limit
    /// applies the sign for each side. Inside this method, rect means the parameter, not the field.
    /// </summary>
    public void SetPos(Vector3 targetPos,RectTransform rect, ShowDir showDir, float rectIntervalScale = 1.5f)
    {
        this.targetPos = targetPos;

        if (rect != null)
        {
            switch (showDir)
            {
                case ShowDir.left:
                    offsetVector = new Vector3(rect.rect.width / rectIntervalScale, 0, 0);
                    break;

                case ShowDir.right:
                    offsetVector = new Vector3(rect.rect.width / rectIntervalScale, 0, 0);
                    break;

                case ShowDir.up:
                    offsetVector = new Vector3(0, rect.rect.height / rectIntervalScale, 0);
                    break;

                case ShowDir.down:
                    offsetVector = new Vector3(0, rect.rect.height / rectIntervalScale,0);
                    break;
            }
        }
        else
        {
            offsetVector = Vector3.zero;
        }

        if(hoverPivot)
        {
            // The gap is shifted by the target pivot's distance from centre. For example, a pivot
            // x of 1 on a 200-wide rect subtracts 100 in x.
            offsetVector -= new Vector3((rect.pivot.x - 0.5f) * rect.rect.width, (rect.pivot.y - 0.5f) * rect.rect.height,0);
        }
    }

    private void Update()
    {
        if(target!=null&&follow)
        {
            if(!target.gameObject.activeInHierarchy)
            {
                Hide();
                return;
            }
            // Repositioning only on a change avoids limiting the area every frame.
            if(transform.position - target.transform.position != relatedPos)
            {
                transform.position = target.transform.position + relatedPos;
                UIManager.Instance().UIAreaLimit(this);
            }
        }        
    }

    public void Refresh(Transform target, ShowDir showDir, string tipDes)
    {
        this.target = target;
        this.showDir = showDir;
        des.text = Lean.Localization.LeanLocalization.GetTranslationText(tipDes);

        follow = false;
    }

    public void RefreshTranslated(Transform target, ShowDir showDir, string tipDes)
    {
        this.target = target;
        this.showDir = showDir;
        des.text = tipDes;

        follow = false;
    }

    public override void Show()
    {
        base.Show();
        StartCoroutine(Limit());
    }

    /// <summary>
    /// Switching the layout group off and on across two end-of-frame waits lets it recompute sizes
    /// before sizeDelta is read. pre holds the target's position at Show time.
    /// </summary>
    IEnumerator Limit()
    {
        Vector3 pre = Vector3.zero;
        if (target!=null)
        {
            pre = target.transform.position;
        }

        layoutGroup.enabled = false;
        yield return StaticTool.waitForEndOfFrame;
        layoutGroup.enabled = true;
        yield return StaticTool.waitForEndOfFrame;

        transform.position = targetPos;

        switch (showDir)
        {
            case ShowDir.left:
                // This steps past half of the tip's scaled width plus the gap. For example, at
                // scale 1, width 285 and a gap of 100, the tip moves 242.5 left.
                rect.localPosition -= offsetVector + new Vector3(rect.sizeDelta.x * Define.ItemtipsScale / 2, 0, 0);
                break;


            case ShowDir.right:
                rect.localPosition += offsetVector + new Vector3(rect.sizeDelta.x * Define.ItemtipsScale / 2, 0, 0);
                break;


            case ShowDir.up:
                rect.localPosition += offsetVector + new Vector3(0,rect.sizeDelta.y * Define.ItemtipsScale / 2,0);
                break;


            case ShowDir.down:
                rect.localPosition -= offsetVector + new Vector3(0, rect.sizeDelta.y * Define.ItemtipsScale / 2, 0);
                break;
        }
       
        // With no target, pre is zero, and Update never follows because target is null.
        relatedPos = transform.position - pre;
        follow = true;
        UIManager.Instance().UIAreaLimit(this);
    }
}
