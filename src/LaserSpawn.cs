/*
 * Drives a VFX graph from the state of a LaserController's line renderer. LateUpdate changes the
 * graph's IsOn flag only when lineRenderer.enabled changes. While on, it pushes the controller's
 * centerPos and lineLength as CenterPos and BoxSize every frame, and turning off resets BoxSize to
 * 0.
 */
using UnityEngine;
using UnityEngine.VFX;

public class LaserSpawn : MonoBehaviour
{
    public LaserController laserController;
    private VisualEffect visualEffect;
    private bool isOn;

    private void Start()
    {
        visualEffect = GetComponent<VisualEffect>();
        visualEffect.SetBool("IsOn", false);
        BoxSizeZero();

        // Non-player lasers get 180 degrees added to the z rotation, so the effect faces the other
        // way.
        if (!laserController.isPlayer)
        {
            var angle = transform.rotation.eulerAngles;
            transform.rotation = Quaternion.Euler(new Vector3(angle.x, angle.y, angle.z + 180));
        }
    }

    private void LateUpdate()
    {
        // isOn caches the last value sent, so SetBool runs only on a change and not every frame.
        if (laserController.lineRenderer.enabled && !isOn)
        {
            isOn = true;
            visualEffect.SetBool("IsOn", true);
        }
        else if (!laserController.lineRenderer.enabled && isOn)
        {
            isOn = false;
            visualEffect.SetBool("IsOn", false);
            BoxSizeZero();
        }

        if (isOn)
        {
            BoxSize();
        }
    }

    private void BoxSize()
    {
        visualEffect.SetVector3("CenterPos", laserController.centerPos);
        visualEffect.SetFloat("BoxSize", laserController.lineLength);
    }

    private void BoxSizeZero()
    {
        visualEffect.SetVector3("CenterPos", laserController.centerPos);
        visualEffect.SetFloat("BoxSize", 0f);
    }
}
