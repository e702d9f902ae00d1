/*
 * Static helpers that load materials through ResourcesManager and tween a material property by
 * driving a captured local value with DOTween and writing it into the material on each update.
 */
using System;
using UnityEngine;
using DG.Tweening;

public static class Materials
{
    public static Material GetMaterial(string materialPath)
    {
        return Singleton<ResourcesManager>.Instance().Load<Material>(materialPath);
    }

    /// <summary>
    /// new Material copies the loaded material, so changes to the result leave the loaded one
    /// untouched.
    /// </summary>
    public static Material CreateMaterial(string materialPath)
    {
        return new Material(Singleton<ResourcesManager>.Instance().Load<Material>(materialPath));
    }

    /// <summary>
    /// The tween is not returned, so callers cannot stop it; it runs for time seconds and then
    /// invokes callback if one was given.
    /// </summary>
    public static void SetFloat(Material material, string propertyName, float startValue, float endValue, float time, Ease ease = Ease.Linear, Action callback = null)
    {
        var val = startValue;
        DOTween.To(() => { return val; },
                (end) =>
                {
                    val = end;
                },
                endValue, time)
            .SetEase(ease)
            .OnUpdate(() =>
            {
                // Only this callback writes to the material; val itself is just the tween's state.
                material.SetFloat(propertyName, val);
            })
        .OnComplete(() =>
            {
                callback?.Invoke();
            });
    }

    /// <summary>
    /// Same as SetFloat, except that the tween waits delay seconds before it starts moving val.
    /// </summary>
    public static void SetFloatDelay(Material material, string propertyName, float startValue, float endValue, float time, float delay, Ease ease = Ease.Linear, Action callback = null)
    {
        var val = startValue;
        DOTween.To(() => { return val; },
                (end) =>
                {
                    val = end;
                },
                endValue, time)
            .SetDelay(delay)
            .SetEase(ease)
            .OnUpdate(() =>
            {
                material.SetFloat(propertyName, val);
            })
        .OnComplete(() =>
            {
                callback?.Invoke();
            });
    }

    public static void SetColor(Material material, string propertyName, Color startValue, Color endValue, float time, Ease ease = Ease.Linear, Action callback = null)
    {
        var val = startValue;
        // DOTween's Color overload interpolates all four channels, alpha included.
        DOTween.To(() => { return val; },
                (end) =>
                {
                    val = end;
                },
                endValue, time)
            .SetEase(ease)
            .OnUpdate(() =>
            {
                material.SetColor(propertyName, val);
            })
        .OnComplete(() =>
            {
                callback?.Invoke();
            });
    }
}
