/*
 * Turns an object carrying a LaserController into a still display drawn on the UI sorting layer.
 * Awake disables the controller so its own logic stops, forces its line and start and counter
 * effects on, hides the other effects, and lays every line renderer out as a fixed 10-unit segment
 * in local space. It then writes isPlayer, centerPos and lineLength back into the controller, and
 * LaserSpawn components read these each frame to size their effect box.
 */
using Utils;
using UnityEngine;
using UnityEngine.VFX;

public class LaserSkinController : MonoBehaviour
{
    private LaserController laserController;

    private void Awake()
    {
        laserController = GetComponent<LaserController>();

        // The controller is disabled but its line renderer stays on, because LaserSpawn switches
        // its effect on from lineRenderer.enabled.
        laserController.enabled = false;
        laserController.lineRenderer.enabled = true;

        transform.localScale = new Vector3(100f, 100f, 100f);

        laserController.startEffect.gameObject.SetActive(true);
        laserController.counterEffect.gameObject.SetActive(true);

        // The same change to the UI sorting layer is made for four groups: start effect VFX,
        // counter effect VFX, LaserSpawn objects and line renderers. Objects without a Renderer
        // are skipped.
        foreach (var vfx in laserController.startEffect.GetComponentsInChildren<VisualEffect>())
        {
            var renderer = vfx.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.sortingLayerName = "UI";
            }
        }

        foreach (var vfx in laserController.counterEffect.GetComponentsInChildren<VisualEffect>())
        {
            var renderer = vfx.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.sortingLayerName = "UI";
            }
        }  

        foreach (var spawn in laserController.GetComponentsInChildren<LaserSpawn>())
        { 
            var renderer = spawn.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.sortingLayerName = "UI";
            }
        }

        foreach (var laser in laserController.GetComponentsInChildren<LineRenderer>())
        {
            var renderer = laser.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.sortingLayerName = "UI";
            }
        }

        laserController.chargeEffect.gameObject.SetActive(false);
        laserController.disappearEffect.gameObject.SetActive(false);
        laserController.explosionEffect.gameObject.SetActive(false);
        laserController.laserBreakEffect.gameObject.SetActive(false);
        laserController.laserHeadEffect.gameObject.SetActive(false);

        laserController.startEffect.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        laserController.startEffect.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

        var lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.useWorldSpace = false;
        // Width is 80% of initLaserWidth, so an initLaserWidth of 0.5 gives 0.4 at both ends.
        lineRenderer.startWidth = laserController.initLaserWidth * 0.8f;
        lineRenderer.endWidth = lineRenderer.startWidth;

        // GetComponentsInChildren also returns the LineRenderer on this object, so the main line
        // gets the same endpoints. Going from -5 to 5 on x gives a length of 10, which matches
        // lineLength below.
        foreach (var subLineRenderer in GetComponentsInChildren<LineRenderer>())
        {
            subLineRenderer.useWorldSpace = false;
            UtilsClass.SetStraightLineRenderPos(subLineRenderer, new Vector3(-5f, 0f, 0f), new Vector3(5f, 0f, 0f));
        }

        // With isPlayer true, LaserSpawn.Start does not turn its object by 180 degrees.
        laserController.isPlayer = true;
        laserController.centerPos = new Vector3(0, -3.85f, 0f);
        laserController.lineLength = 10;
    }
}
