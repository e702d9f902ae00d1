/*
 * Animates the material's "_Process" float from 0 to 1 each time this component is enabled,
 * repeating the whole cycle, delay included, when loopNotOnce is set; disabling kills the tween
 * and zeroes the value.
 */
using DG.Tweening;
using UnityEngine;

public class MaterialProcessController : MonoBehaviour
{
    public Material material;
    public float duration;
    public Ease ease = Ease.Linear;
    public float invoke;
    public bool loopNotOnce = true;

    Tween tween;

    float initProcess;

    void Awake()
    {
        // Kept so OnDestroy can put the material's value back after the tweens have changed it.
        initProcess = material.GetFloat("_Process");
    }

    void OnDestroy()
    {
        material.SetFloat("_Process", initProcess);
    }

    void OnEnable()
    {
        StartTween();
    }

    void StartTween()
    {
        material.SetFloat("_Process", 0);
        if (loopNotOnce)
        {
            tween = material.DOFloat(1, "_Process", duration).SetEase(ease).SetDelay(invoke).OnComplete(StartTween);
        }
        else
        {
            tween = material.DOFloat(1, "_Process", duration).SetEase(ease).SetDelay(invoke);
        }
    }

    void OnDisable()
    {
        if (tween != null)
        {
            tween.Kill();
        }
        material.SetFloat("_Process", 0);
    }
}
