/*
 * Holds tweens passed to AddTween and, on destroy, kills them without completing them, along with
 * any tweens targeting its transform.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DotweenDestroyKiller : MonoBehaviour
{
    List<Tween> tweens = new List<Tween>();

    public void AddTween(Tween tween)
    {
        tweens.Add(tween);
    }

    private void OnDestroy()
    {
        foreach (var i in tweens)
        {
            if (i != null) i.Kill(false);
        }

        transform.DOKill(false);
    }
}
