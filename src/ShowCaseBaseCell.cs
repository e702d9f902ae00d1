/*
 * Base for showcase cells. It outlines the image on hover, and while a cell is marked selecting,
 * it deselects the current selection once the cell has moved too far vertically from where
 * selection began.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ShowCaseBaseCell : BasePanel
{
    public TextMeshProUGUI textMesh;
    public Image itemImage;
    protected ButtonExtension buttonExtension;

    protected float y;
    protected bool selecting;

    protected float offset;
    protected float offsetLimit = Define.mobile_scrollrolloffsetlimit;
    public bool unlock = true;

    protected override void Awake()
    {
        base.Awake();

        textMesh = GetController<TextMeshProUGUI>("ItemName");
        itemImage = GetController<Image>("Image");
        buttonExtension = GetController<ButtonExtension>("ImageButton");
        buttonExtension.AddPointEnter(OnPointEnter);
        buttonExtension.AddPointExit(OnPointExit);
        buttonExtension.AddOnSelect(Select);
        buttonExtension.AddOnDeselect(Deselect);
    }

    protected virtual void Refresh(bool unlock = true)
    {
        this.unlock = unlock;
    }

    public virtual void OnPointEnter()
    {
        itemImage.material = Materials.GetMaterial(FilePath.outlineUI);
    }

    public virtual void OnPointExit()
    {
        itemImage.material = null;
    }

    public virtual void Select()
    {

    }

    public virtual void Deselect()
    {

    }

    protected void Update()
    {
        if (selecting)
        {
            // Example: with selection at y 100 and a limit of 20, moving to 125 gives 25, which is
            // more than 20, so the selection is cleared; a move of exactly 20 keeps it.
            if (transform.position.y - y > offsetLimit || transform.position.y - y < -offsetLimit)
                Singleton<UIControllerManager>.Instance().DeselectCurrent();
        }
    }
}
