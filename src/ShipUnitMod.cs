/*
 * Swaps materials on a ship unit's sprite renderers to show hover, equip eligibility and destroy
 * preview, and places its shadows by direction. OnInit stores the controller that the hover,
 * preview, equip and shadow methods read, so it must run before them. enterMaterial holds the
 * first renderer's material from when a hover or preview began, and HoverOff and DestroyPreviewOff
 * put it back, or the lit default, then clear it. While destroy preview is on, hover calls do
 * nothing. Player units are mirrored on X, and shadow left and right are swapped to match.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipUnitMod : MonoBehaviour
{
    /// <summary>
    /// Used for the slot outline on hover; if left unassigned, Awake or OnInit picks the renderer
    /// with the lowest sortingOrder.
    /// </summary>
    public SpriteRenderer slotBasedRenderer;
    public List<SpriteRenderer> shadows;
    [HideInInspector]
    public Material enterMaterial;
    [HideInInspector]
    public Material defaultMaterial;
    [HideInInspector]
    public Material hoverMaterial;
    [HideInInspector]
    public Material destroyPreviewMaterial;
    private Material equiptBlueMaterial;
    private Material equiptRedMaterial;
    [HideInInspector]
    public Material hoverMaterialNoSlot;
    private Material equiptBlueMaterialNoSlot;
    private Material equiptRedMaterialNoSlot;
    private ShipUnitController shipUnitController;
    /// <summary>
    /// While true, HoverOn and HoverOff return at once, so hovering cannot overwrite the preview
    /// material.
    /// </summary>
    private bool destroyPreviewOn;
    public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    /// <summary>
    /// Child named "Shadow"; when it exists it is moved as a whole, instead of each entry in
    /// shadows.
    /// </summary>
    private Transform shadowBase;

    void Awake()
    {
        defaultMaterial = Materials.GetMaterial(FilePath.lit);
        hoverMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptYellow);
        equiptBlueMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptBlue);
        equiptRedMaterial = Materials.GetMaterial(FilePath.outlineUnitEquiptRed);
        hoverMaterialNoSlot = Materials.GetMaterial(FilePath.outlineUnitEquiptYellowNoSlot);
        equiptBlueMaterialNoSlot = Materials.GetMaterial(FilePath.outlineUnitEquiptBlueNoSlot);
        equiptRedMaterialNoSlot = Materials.GetMaterial(FilePath.outlineUnitEquiptRedNoSlot);
        destroyPreviewMaterial = Materials.GetMaterial(FilePath.destroyUnitPreview);
        shadowBase = transform.Find("Shadow");
        // The strict less-than keeps the earliest of equal orders, e.g. orders 2, 0, 0 pick the
        // renderer at index 1.
        if (slotBasedRenderer == null)
            foreach (var sr in spriteRenderers)
                if (slotBasedRenderer == null || sr.sortingOrder < slotBasedRenderer.sortingOrder)
                    slotBasedRenderer = sr;
    }

    public void OnInit(ShipUnitController shipUnitController, ShadowDir shadowDir)
    {
        this.shipUnitController = shipUnitController;

        // Runs again only if nothing was picked in Awake, such as when spriteRenderers was empty
        // then.
        if (slotBasedRenderer == null)
            foreach (var sr in spriteRenderers)
                if (slotBasedRenderer == null || sr.sortingOrder < slotBasedRenderer.sortingOrder)
                    slotBasedRenderer = sr;

        SetShadowAndPos(shadowDir);
    }

    public void HoverOn()
    {
        if (shipUnitController.destroyed)
            return;
        if (destroyPreviewOn)
            return;
        // Captured only when empty, so a second HoverOn without a HoverOff keeps the original
        // material rather than the hover outline; needs at least one renderer.
        if (enterMaterial == null)
            enterMaterial = spriteRenderers[0].material;


        // A unit with no slots gets the no-slot outline on every renderer; otherwise only
        // slotBasedRenderer gets the slot outline.
        if (shipUnitController.unitSlots.Count == 0)
        {
            SetSpritesHoverMaterial(hoverMaterialNoSlot, hoverMaterialNoSlot);
            return;
        }
        SetSpritesHoverMaterial(hoverMaterial, hoverMaterialNoSlot);
    }

    public void HoverOff()
    {
        if (shipUnitController.destroyed)
            return;

        if (destroyPreviewOn)
            return;

        if (enterMaterial != null)
        {
            SetSpritesMaterial(enterMaterial);
        }
        else
        {
            SetSpritesMaterial(defaultMaterial);
        }
        // Cleared so the next HoverOn captures the material current at that time.
        enterMaterial = null;
    }

    public void DestroyPreviewOn()
    {
        // Restores the pre-hover material before the flag is set, so the material captured next is
        // not a hover outline.
        HoverOff();
        destroyPreviewOn = true;
        enterMaterial = spriteRenderers[0].material;
        SetSpritesMaterial(destroyPreviewMaterial);
    }

    public void DestroyPreviewOff()
    {
        destroyPreviewOn = false;
        if (enterMaterial != null)
        {
            SetSpritesMaterial(enterMaterial);
        }
        else
        {
            SetSpritesMaterial(defaultMaterial);
        }
        enterMaterial = null;
    }

    /// <summary>
    /// Blue marks a valid equip target; this overwrites every renderer without touching
    /// enterMaterial.
    /// </summary>
    public void Equiptable()
    {
        if (shipUnitController.unitSlots.Count == 0)
        {
            SetSpritesMaterial(equiptBlueMaterialNoSlot);
            return;
        }
        SetSpritesMaterial(equiptBlueMaterial);
    }

    public void UnEquiptable()
    {
        if (shipUnitController.unitSlots.Count == 0)
        {
            SetSpritesMaterial(equiptRedMaterialNoSlot);
            return;
        }
        SetSpritesMaterial(equiptRedMaterial);
    }

    public void SetSpritesMaterial(Material material)
    {
        foreach (var spriteRenderer in spriteRenderers)
        {
            spriteRenderer.material = material;
        }
    }

    /// <summary>
    /// Null entries in either list are skipped.
    /// </summary>
    public void SetSpritesAndShadowsMaterial(Material material)
    {
        foreach (var spriteRenderer in spriteRenderers)
        {
            if (spriteRenderer != null)
                spriteRenderer.material = material;
        }

        foreach (var spriteRenderer in shadows)
        {
            if (spriteRenderer != null)
                spriteRenderer.material = material;
        }
    }

    /// <summary>
    /// slotBasedRenderer must be set; it gets the first material and every other renderer gets the
    /// second.
    /// </summary>
    public void SetSpritesHoverMaterial(Material materialSlotBased, Material materialOther)
    {
        slotBasedRenderer.material = materialSlotBased;

        foreach (var spriteRenderer in spriteRenderers)
        {
            if (spriteRenderer != slotBasedRenderer)
                spriteRenderer.material = materialOther;
        }
    }

    /// <summary>
    /// Each shadow is compared with the renderer's old sprite before that sprite is replaced, so
    /// shadows that showed it switch to the new one too.
    /// </summary>
    public void SetSprite(int index, Sprite sprite)
    {
        foreach (var shadow in shadows)
        {
            if (shadow == null)
                continue;
            if (shadow.sprite == spriteRenderers[index].sprite)
                shadow.sprite = sprite;
        }

        if (spriteRenderers[index] == null)
            return;

        spriteRenderers[index].sprite = sprite;
    }

    /// <summary>
    /// Drops any captured material and always falls back to the default.
    /// </summary>
    public void OnDragEnd()
    {
        if (enterMaterial != null)
        {
            enterMaterial = null;
        }
        SetSpritesMaterial(defaultMaterial);
    }

    public void SetShadowAndPos(ShadowDir shadowDir)
    {
        // A Null direction is placed like Center.
        if (shadowDir == ShadowDir.Null)
            shadowDir = ShadowDir.Center;

        // Either the "Shadow" child is moved, or each listed shadow is, never both.
        if (shadowBase != null)
        {
            ShadowHandle(shadowBase, shadowDir);
        }
        else
        {
            foreach (var shadow in shadows)
            {
                ShadowHandle(shadow.transform, shadowDir);
            }
        }

        // The X flip mirrors the children, so ShadowHandle swaps left and right to keep Left on
        // the screen's left.
        if (shipUnitController.shipUnitVisual.isPlayer)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    void ShadowHandle(Transform shadow, ShadowDir shadowDir)
    {
        // 그림자 사이즈
        shadow.transform.localScale = Vector3.one * 1.05f;

        // 그림자 위치
        Vector3 leftVec = shipUnitController.shipUnitVisual.isPlayer ? Vector3.right : Vector3.left;
        // For a player, Left uses Vector3.right, which the parent's -1 X scale turns back into
        // screen left.
        Vector3 rightVec = shipUnitController.shipUnitVisual.isPlayer ? Vector3.left : Vector3.right;

        // Diagonals add two unit vectors, so LeftUp on a non-player gives (-1, 1, 0) times
        // shadowOffset. A direction with no case keeps its old position.
        switch (shadowDir)
        {
            case ShadowDir.Center:
                shadow.transform.localPosition = Vector3.zero;
                break;
            case ShadowDir.Left:
                shadow.transform.localPosition = leftVec * Define.shadowOffset;
                break;
            case ShadowDir.Right:
                shadow.transform.localPosition = rightVec * Define.shadowOffset;
                break;
            case ShadowDir.Up:
                shadow.transform.localPosition = Vector3.up * Define.shadowOffset;
                break;
            case ShadowDir.Down:
                shadow.transform.localPosition = Vector3.down * Define.shadowOffset;
                break;
            case ShadowDir.LeftUp:
                shadow.transform.localPosition = (leftVec + Vector3.up) * Define.shadowOffset;
                break;
            case ShadowDir.LeftDown:
                shadow.transform.localPosition = (leftVec + Vector3.down) * Define.shadowOffset;
                break;
            case ShadowDir.RightUp:
                shadow.transform.localPosition = (rightVec + Vector3.up) * Define.shadowOffset;
                break;
            case ShadowDir.RightDown:
                shadow.transform.localPosition = (rightVec + Vector3.down) * Define.shadowOffset;
                break;
        }
    }
}
