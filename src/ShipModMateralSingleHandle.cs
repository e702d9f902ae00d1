/*
 * Each frame, checks whether the target renderer's material reference has changed. If it has, the
 * parent unit's skill handler supplies a matching material for this renderer. The update is
 * skipped until the parent unit and its handler exist.
 */
using UnityEngine;

public class ShipModMateralSingleHandle : MonoBehaviour
{
    public SpriteRenderer target = null;
    private SpriteRenderer self;
    private Material localTargetMaterial;
    private ShipUnitController c;

    //避免母船拆卸后仍为旧材质 
    void Awake()
    {
        self = GetComponent<SpriteRenderer>();
    }
    void LateUpdate()
    {
        if (target == null || self == null)
        {
            return;
        }
        if (c == null)
        {
            c = GetComponentInParent<ShipUnitController>();
        }
        if (c == null)
        {
            return;
        }
        if (c.shipUnitSkillActiveHandler == null)
        {
            return;
        }

        // Only a change in the material reference triggers the lookup, so the handler is not
        // called every frame.
        if (localTargetMaterial != target.material)
        {
            localTargetMaterial = target.material;
            self.material = c.shipUnitSkillActiveHandler.GetNoSlotByHasSlot(target);
        }
    }
}
