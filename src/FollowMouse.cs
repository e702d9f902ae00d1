/*
 * Moves this object to the mouse's world position every frame while a mouse exists.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class FollowMouse : MonoBehaviour
{
    private void Update()
    {
        if (Mouse.current == null)
        {
            return;
        }
        this.transform.position = Utils.UtilsClass.GetMouseWorldPosition();
    }
}
