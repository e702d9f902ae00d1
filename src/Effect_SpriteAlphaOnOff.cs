/*
 * Fades every SpriteRenderer on this object and its children in or out over time seconds.
 * Renderers are gathered once in Awake, so children added later are not affected. Enable starts
 * each at RareColor.alphaZero and fades to opaque; Disable starts at white and fades to clear.
 * DOKill before each fade stops any running fade, and OnDestroy kills them all.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Effect_SpriteAlphaOnOff : MonoBehaviour
{
    public float time = 1f;
    List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    Tween tween;
    private void Awake()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>().ToList();
    }
    public void Enable()
    {
        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            if (spriteRenderer==null)
            {
                continue;
            }
            spriteRenderer.color = RareColor.alphaZero;
            spriteRenderer.DOKill();
            spriteRenderer.DOFade(1, time);
        }
    }

    public void Disable()
    {
        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            if (spriteRenderer == null)
            {
                continue;
            }
            spriteRenderer.color = Color.white;
            spriteRenderer.DOKill();
            spriteRenderer.DOFade(0, time);
        }
    }

    private void OnDestroy()
    {
        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            if (spriteRenderer == null)
            {
                continue;
            }
            spriteRenderer.DOKill();
        }
    }

}
