/*
 * Whenever this object is enabled, its own Selectable is reselected on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIControllerがSelectOnEnableを持たないので便利メソッド
/// </summary>
public class EnableAutoSelect : MonoBehaviour
{
    private Selectable target;
    private void Awake()
    {
        target = GetComponent<Selectable>();
    }

    private void OnEnable()
    {
        if (target != null)
        {
            // If Awake found no Selectable on this object, target is null and enabling does
            // nothing.
            Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(target);
        }
    }
}
