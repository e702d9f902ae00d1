using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs one "preview before commit" at a time. StartPreview raises previewStart, on which every
/// holder of a live value copies it into its preview twin (DynamicValue pairs, the preview hand,
/// preview HP and shields, the break gauge), and then runs the preview action, which works on the
/// preview twins only while isPreviewing is set. EndPreview raises previewEndPrePre and
/// previewEndPre (undo preview-only state), runs the caller's end action, clears isPreviewing and
/// raises previewEnd and previewEndOver. The exchange drag keeps its own state here too
/// (isExchanging, startCell, startCoor, enterCell); its owner sets and clears it.
/// </summary>
public class PreviewManager : Singleton<PreviewManager>
{
    public bool isPreviewing;
    public bool isExchanging;
    /// <summary>
    /// The unit the running preview is about; null for previews not tied to a unit.
    /// </summary>
    public ShipUnitController previewUnit;
    /// <summary>
    /// The cell being dragged in an exchange and its coordinate when the drag began.
    /// </summary>
    public ShipCell startCell;
    public Vector2Int startCoor;
    /// <summary>
    /// The cell an exchange preview is swapped with; null while no swap is shown.
    /// </summary>
    public ShipCell enterCell;

    private UnityAction endAction;

    /// <summary>
    /// Ends any running preview and says whether a new one may start: not while an exchange drag
    /// owns the preview.
    /// </summary>
    public bool CheckPreview()
    {
        if (isExchanging)
        {
            return false;
        }
        if (isPreviewing)
        {
            EndPreview();
        }
        return true;
    }

    /// <summary>
    /// A preview still running is ended first, so each preview starts from the live state.
    /// </summary>
    public void StartPreview(UnityAction previewAction, ShipUnitController previewUnit = null, UnityAction endAction = null)
    {
        if (isPreviewing)
        {
            EndPreview();
        }
        isPreviewing = true;
        this.previewUnit = previewUnit;
        this.endAction = endAction;
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.previewStart, previewUnit);
        if (previewAction != null)
        {
            previewAction();
        }
    }

    /// <summary>
    /// Does nothing when no preview runs.
    /// </summary>
    public void EndPreview()
    {
        if (!isPreviewing)
        {
            return;
        }
        ShipUnitController unit = previewUnit;
        UnityAction action = endAction;
        endAction = null;
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.previewEndPrePre, unit);
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.previewEndPre, unit);
        if (action != null)
        {
            action();
        }
        isPreviewing = false;
        previewUnit = null;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.previewEnd);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.previewEndOver);
    }
}
