using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.Universal;

/// <summary>
/// The lights of a ship part. Each light in lights breathes: its intensity swings from its own
/// value down to minIntensity times it and back, over time seconds each way, while the object is
/// enabled. The lights in nobreathLight stay steady; the list is kept so they can be switched
/// together with the others.
/// </summary>
public class Effect_BreathingLights : MonoBehaviour
{
    public List<Light2D> lights = new List<Light2D>();
    public List<Light2D> nobreathLight = new List<Light2D>();
    public float time = 1.5f;
    public float minIntensity = 0.3f;
    public Ease ease = Ease.InOutSine;

    private List<Tween> tweens = new List<Tween>();
    private Dictionary<Light2D, float> intensities = new Dictionary<Light2D, float>();

    private void OnEnable()
    {
        foreach (Light2D light in lights)
        {
            if (light == null)
            {
                continue;
            }
            // The full intensity is the light's value the first time it breathes, so a restart
            // does not start from a dimmed value.
            if (!intensities.ContainsKey(light))
            {
                intensities[light] = light.intensity;
            }
            float full = intensities[light];
            light.intensity = full;
            tweens.Add(DOTween.To(() => light.intensity, (value) => light.intensity = value, full * minIntensity, time)
                .SetEase(ease)
                .SetLoops(-1, LoopType.Yoyo));
        }
    }

    private void OnDisable()
    {
        foreach (Tween tween in tweens)
        {
            tween.Kill();
        }
        tweens.Clear();
    }
}
