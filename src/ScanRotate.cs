/*
 * Plays a one-shot sweep on a material: on enable, _Process is reset to 0 and tweened to 1 over
 * time seconds, and then the object deactivates itself. Disabling or destroying kills the tween,
 * and disabling also resets _Process to 0.
 */
using DG.Tweening;
using UnityEngine;

public class ScanRotate : MonoBehaviour
{
    public float time;
    Tween materialTween;
    public Material material;

    private void OnEnable()
    {
        material.SetFloat("_Process", 0);
        materialTween = material.DOFloat(1, "_Process", time).OnComplete(()=> {
            gameObject.SetActive(false);
        });
    }

    private void OnDisable()
    {
        material.SetFloat("_Process", 0);
        if (materialTween != null)
        {
            materialTween.Kill();
            materialTween = null;
        }
    }

    private void OnDestroy()
    {
        if (materialTween != null)
        {
            materialTween.Kill();
            materialTween = null;
        }
    }
}
