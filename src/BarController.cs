/*
 * Lazily instantiates the bar prefab at the origin and rescales it to the screen on Awake and
 * whenever the resolution-changed event fires; the listener is removed in OnDestroy.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class BarController : MonoBehaviour
{
    private static BarController _barController;
    public static BarController barController
    {
        get
        {
            if (_barController == null)
            {
                _barController = Singleton<ResourcesManager>.Instance().LoadResNoCache<GameObject>("Prefabs/Background/Bar").GetComponent<BarController>();
                _barController.transform.position = Vector3.zero;
            }
            return _barController;
        }
        set
        {

        }
    }

    public List<Effect_BreathingLights> lights;

    private void Awake()
    {
        Singleton<EventCenter>.Instance().AddEventListener(EventName.changedResolution, ChangeResolution);

        ChangeResolution();
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.changedResolution, ChangeResolution);
    }

    private void ChangeResolution()
    {
        var f = Define.SizeScaleWithCameraScale();

        // When f is at most 1, SizeScale is divided out as well: f 0.8 with SizeScale 2 gives a
        // scale of 0.4.
        if(f > 1)
        {
            transform.localScale = new Vector3(1f * f, 1f * f, 1);
        }
        else
        {
            transform.localScale = new Vector3(1f / Define.SizeScale() * f, 1f / Define.SizeScale() * f, 1);
        }
    }
}
