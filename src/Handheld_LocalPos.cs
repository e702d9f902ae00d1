/*
 * On each enable, sets the local position to handheld_localPos when Define.isHandheld is true,
 * otherwise to localPos.
 */
using UnityEngine;

public class Handheld_LocalPos : MonoBehaviour
{
    public Vector3 localPos;
    public Vector3 handheld_localPos;
    void OnEnable() {
        if (Define.isHandheld) {
            transform.localPosition = handheld_localPos;
        } else {
            transform.localPosition = localPos;
        }
    }
}
