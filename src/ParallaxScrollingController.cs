/*
 * Drives a group of ParallaxScrolling layers and VisualEffects through a warp: StartWarp ramps
 * each layer's speed up to 201 times its base while sliding the effects, and SwitchWarp ramps it
 * back down. It also rescales itself on resolution changes, subscribing in Awake and unsubscribing
 * in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;
using DG.Tweening;
using Utils;
using UnityEngine.Events;

public class ParallaxScrollingController : MonoBehaviour
{
    public List<ParallaxScrolling> list = new List<ParallaxScrolling>();
    public List<VisualEffect> flyings = new List<VisualEffect>();
    /// <summary>
    /// Base speed of each layer, which the warp multiplier scales; Add throws if list holds the
    /// same layer twice.
    /// </summary>
    Dictionary<ParallaxScrolling, float> dic = new Dictionary<ParallaxScrolling, float>();
    Tween tween;
    float addSpeedScale = 200;  // 视差滚动速度扩散系数
    public Color lightColor = Color.white;
    Vector3 initScale;
    void Awake()
    {
        initScale = transform.localScale;
        dic.Clear();
        foreach (var item in list)
        {
            dic.Add(item, item.speed);
        }

        Singleton<EventCenter>.Instance().AddEventListener(EventName.changedResolution, ChangeResolution);
        ChangeResolution();
    }

    void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.changedResolution, ChangeResolution);
    }

    public void ChangeResolution()
    {
        float scale;
        // At 1 or below the scale divides instead of multiplying, so for a positive scale the
        // result never drops below initScale; 0.5, for example, gives twice initScale.
        if (UtilsClass.CheckFahterHasLayer(transform, "UI"))
        {
            scale = Define.SizeScale();
            if (scale > 1)
            {
                transform.localScale = initScale * scale;
            }
            else
            {
                transform.localScale = initScale / scale;
            }
        }
        else
        {
            scale = Define.SizeScaleWithCameraScale();
            if (scale > 1)
            {
                transform.localScale = initScale * scale;
            }
            else
            {
                // Off the UI layer, a value of 1 or less gives initScale divided by SizeScale and
                // then multiplied by that value.
                transform.localScale = initScale / Define.SizeScale() * scale;
            }
        }
    }

    void OnDisable()
    {
        foreach (var item in list)
        {
            item.speed = item.initSpeed;
        }
        foreach (var item in flyings)
        {
            item.SetBool("Open", true);
        }
    }

    public void StartWarp(float time)
    {
        // Speeds are reset to initSpeed first so the multiplier applies to the unwarped speed, not
        // to one left over from an earlier warp.
        dic.Clear();
        foreach (var item in list)
        {
            item.speed = item.initSpeed;
            dic.Add(item, item.speed);
        }
        foreach (var item in flyings)
        {
            item.SetBool("Open", false);
        }
        float val = 0;
        // val climbs from 0 to time over time seconds, so val / time is progress from 0 to 1, and
        // time must be above zero.
        tween = DOTween.To(() => { return val; },
                (end) =>
                {
                    val = end;
                },
                time, time)
            .SetEase(Ease.InCubic)
            .OnUpdate(() =>
            {
                foreach (var item in flyings)
                {
                    item.transform.localPosition = new Vector3(val * -15, 0, 0);
                }
                foreach (var item in dic)
                {
                    // Speed is base × (1 + progress × addSpeedScale), which is 101 × base at
                    // progress 0.5 and 201 × base at the end; it stays there after completion
                    // until SwitchWarp or OnDisable changes it.
                    item.Key.speed = item.Value * (1 + val / time * addSpeedScale);
                }
            })
            .OnComplete(() =>
            {
                foreach (var item in flyings)
                {
                    item.transform.localPosition = Vector3.zero;
                }

                foreach (var item in flyings)
                {
                    item.SetBool("Open", true);
                }
            });
    }

    public void SwitchWarp(float time)
    {
        if (tween != null)
        {
            tween.Kill();
        }
        // Runs val from time down to 0, so speeds fall from 201 × base to base however far a
        // killed StartWarp had got; the effects are left where they are.
        float val = time;
        tween = DOTween.To(() => { return val; },
                (end) =>
                {
                    val = end;
                },
                0, time)
            .OnUpdate(() =>
            {
                foreach (var item in dic)
                {
                    item.Key.speed = item.Value * (1 + val / time * addSpeedScale);
                }
            })
            .SetEase(Ease.InCubic);
    }
}
