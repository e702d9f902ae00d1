/*
 * Keeps a secondary line renderer shaped like a parent one. Awake records the width ratio and the
 * y of its own first point. Each Update then copies the parent's enabled state, its widths scaled
 * by that ratio, its end points shifted by that y, and the material's _Alpha.
 */
using Utils;
using UnityEngine;

public class LineFollower : MonoBehaviour
{
    public LineRenderer father;
    public LineRenderer self;

    private float sizeScale;

    private Vector3 offset;

    private void Awake()
    {
        // The ratio is fixed at Awake: self 0.2 over father 0.5 gives 0.4, so a later father width
        // of 1 gives 0.4.
        sizeScale = self.startWidth / father.startWidth;
        offset = new Vector3(0, self.GetPosition(0).y, 0);

        OnUpdate();
    }

    private void Update()
    {
        OnUpdate();
    }

    private void OnUpdate()
    {
        if (father.enabled)
        {
            self.enabled = true;
            self.startWidth = father.startWidth * sizeScale;
            self.endWidth = father.endWidth * sizeScale;

            UtilsClass.SetStraightLineRenderPos(self, father.GetPosition(0) + offset, father.GetPosition(father.positionCount - 1) + offset);

            self.material.SetFloat("_Alpha", father.material.GetFloat("_Alpha"));
        }
        else
        {
            self.enabled = false;
        }
    }
}
