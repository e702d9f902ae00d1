/*
 * When Define.systemValue.closeSomeVFX is anything other than 1, switches off the VisualEffect and
 * Light2D on this object, skipping whichever is absent.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.VFX;
public class NoGPUHider : MonoBehaviour
{
    void Awake()
    {
        if (Define.systemValue.closeSomeVFX != 1)
        {
            var vfx = GetComponent<VisualEffect>();
            if (vfx != null)
            {
                vfx.enabled = false;
            }
            var light = GetComponent<Light2D>();
            if (light != null)
            {
                light.enabled = false;
            }
        }
    }
}
