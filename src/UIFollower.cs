using UnityEngine;

/// <summary>
/// Keeps a UI mark (a tutorial arrow) at a target's position plus an offset, every frame after the
/// target has moved.
/// </summary>
public class UIFollower : MonoBehaviour
{
    private Transform target;
    private Vector3 offset;

    public void Init(Transform target, Vector3 offset)
    {
        this.target = target;
        this.offset = offset;
        Follow();
    }

    private void LateUpdate()
    {
        Follow();
    }

    private void Follow()
    {
        if (target != null)
        {
            transform.position = target.position + offset;
        }
    }
}
