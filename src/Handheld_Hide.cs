/*
 * Deactivates its GameObject each time it is enabled while Define.isHandheld is true.
 */
using UnityEngine;

public class Handheld_Hide : MonoBehaviour
{
    void OnEnable() {
        if (Define.isHandheld) {
            gameObject.SetActive(false);
        }
    }
}
