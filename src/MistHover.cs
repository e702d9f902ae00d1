/*
 * Shows a tooltip for one fixed keyword while the pointer is over this UI element. Awake hooks the
 * pointer enter and exit events and caches the keyword and the RectTransform. Enter opens
 * ItemTipsPanel to the right of the element, and exit hides the panel without destroying it.
 */
using UnityEngine;
using Tool.Database;

public class MistHover : MonoBehaviour
{
    public SelectableExtension selectableExtension;
    private DataKeyWord keyWord;
    private RectTransform rect;
    private void Awake()
    {
        selectableExtension = GetComponent<SelectableExtension>();
        selectableExtension.AddPointEnter(OnPointEnter);
        selectableExtension.AddPointExit(OnPointExit);

        keyWord = DataKeyWordManager.Instance().GetDataByID(105);
        rect = GetComponent<RectTransform>();
    }
    private void OnPointEnter()
    {
        UIManager.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, (panel) =>
        {
            panel.CreateTipOnlyKeyWord(ShowDir.right, this.transform, new DataKeyWord[] { keyWord });
            // Offsets the tip 0.5 units to the right and passes rect so the panel can place itself
            // against this element.
            panel.SetPos(transform.position + Vector3.right * 0.5f, rect, 1f);
        });
    }

    private void OnPointExit()
    {
        UIManager.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
}
