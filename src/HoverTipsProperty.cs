/*
 * Shows a hover tooltip for a UI element, either a CommonTips panel filled with des or a linked
 * BasePanel. It hooks pointer and selection events on whichever of SelectableExtension,
 * ButtonExtension and ToggleExtension sit on the same object. Pointer enter and exit drive it for
 * every device except touchscreens, while select and deselect drive it only on touchscreens. With
 * a positive delay, entering only sets startHover and Update counts time before calling Hover;
 * leaving resets the count and hides the tip.
 */
using UnityEngine;

public class HoverTipsProperty : MonoBehaviour
{
    [TextArea(4, 6)]
    public string des;
    /// <summary>
    /// When true, des goes to RefreshTranslated; otherwise it goes to Refresh.
    /// </summary>
    public bool translated;
    /// <summary>
    /// Picks the centered tip prefab, FilePath.commonTipsCenter, over the normal one, both when
    /// showing and when hiding.
    /// </summary>
    public bool textCenter;
    public bool isOn = true;
    /// <summary>
    /// When set, this panel is shown or hidden in place of a CommonTips tip, and des may be empty.
    /// </summary>
    public BasePanel showGameObject;
    /// <summary>
    /// Seconds to wait before showing; 0 shows at once.
    /// </summary>
    public float delay;
    private float timeCount;
    public bool startHover;
    public bool hovering;
    public bool hoverPivot;
    /// <summary>
    /// Width passed to CommonTips.Init.
    /// </summary>
    public float width = 325;
    private SelectableExtension selectableExtension;
    public ShowDir showDir = ShowDir.down;
    ButtonExtension buttonExtension;
    ToggleExtension toggleExtension;
    private void Awake()
    {
        selectableExtension = GetComponent<SelectableExtension>();
        buttonExtension = GetComponent<ButtonExtension>();
        toggleExtension = GetComponent<ToggleExtension>();
        // Every extension found gets the same four handlers, so one hover component works with any
        // of them.
        if (selectableExtension != null)
        {
            selectableExtension.AddPointEnter(PointEnter);
            selectableExtension.AddPointExit(PointExit);
            selectableExtension.AddOnSelect(Select);
            selectableExtension.AddDeselect(Deselect);
        }
        if(buttonExtension != null)
        {
            buttonExtension.AddPointEnter(PointEnter);
            buttonExtension.AddPointExit(PointExit);
            buttonExtension.AddOnSelect(Select);
            buttonExtension.AddOnDeselect(Deselect);
        }
        if(toggleExtension!= null) 
        {
            toggleExtension.AddPointEnter(PointEnter);
            toggleExtension.AddPointExit(PointExit);
            toggleExtension.AddOnSelect(Select);
            toggleExtension.AddDeselect(Deselect);
        }
    }

    public void SetDes(string text, bool translated = false)
    {
        des = text;
        this.translated = translated;
    }

    private void Update()
    {
        if (!startHover)
            return;
        // Example: with delay 0.5 at 60 frames per second, timeCount reaches 0.5 after about 30
        // frames; Hover then runs once and the counter is reset.
        if(delay>0)
        {
            timeCount += Time.deltaTime;
            if(delay <= timeCount)
            {
                Hover();
                startHover = false;
                timeCount = 0;
            }
        }
    }

    void PointEnter()
    {
        if (UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
            return;
        if (isOn == false)
            return;
        // There is nothing to show when there is neither text nor a linked panel.
        if (string.IsNullOrEmpty(des) && showGameObject == null)
            return;
        if (showGameObject != null)
        {
            showGameObject.Show();
            return;
        }
        if (delay == 0f)
        {
            
            Hover();
            return;
        }
        startHover = true;
    }

    public void Hover()
    {
        hovering = true;
        // The two branches do the same setup and differ only in the prefab path.
        if (textCenter == false)
            UIManager.Instance().ShowPanel<CommonTips>(FilePath.commonTips, UI_Layer.System, (CommonTips panel) =>
            {
                panel.hoverPivot = hoverPivot;
                panel.Init(width, showDir, GetComponent<RectTransform>());
                if (translated == false)
                {
                    panel.Refresh(transform, showDir, des);
                }
                else
                {
                    panel.RefreshTranslated(transform, showDir, des);
                }
            }, false);
        else
            UIManager.Instance().ShowPanel<CommonTips>(FilePath.commonTipsCenter, UI_Layer.System, (CommonTips panel) =>
            {
                panel.hoverPivot = hoverPivot;
                panel.Init(width, showDir, GetComponent<RectTransform>());
                if (translated == false)
                {
                    panel.Refresh(transform, showDir, des);
                }
                else
                {
                    panel.RefreshTranslated(transform, showDir, des);
                }
            }, false);
    }

    void PointExit()
    {
        //悬停离开
        if (UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen)
            return;
        startHover = false;
        hovering = false;
        timeCount = 0f;
        if (showGameObject != null)
        {
            showGameObject.Hide();
            return;
        }
        // The tip panel is hidden without being destroyed, so it can be shown again later.
        if (textCenter == false)
            UIManager.Instance().HidePanelNoDestroy(FilePath.commonTips);
        else
            UIManager.Instance().HidePanelNoDestroy(FilePath.commonTipsCenter);
    }

    void Select()
    {
        // The reverse of PointEnter's check: on touchscreens, selection takes the place of
        // hovering.
        if (UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen == false)
            return;
        if (isOn == false)
            return;
        if (string.IsNullOrEmpty(des) && showGameObject == null)
            return;
        if (showGameObject != null)
        {
            showGameObject.Show();
            return;
        }
        if (delay == 0f)
        {
            Hover();
            return;
        }
        startHover = true;
    }

    void Deselect()
    {
        if (UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen == false)
            return;
        startHover = false;
        hovering = false;
        timeCount = 0f;
        if (showGameObject != null)
        {
            showGameObject.Hide();
            return;
        }
        if (textCenter == false)
            UIManager.Instance().HidePanelNoDestroy(FilePath.commonTips);
        else
            UIManager.Instance().HidePanelNoDestroy(FilePath.commonTipsCenter);
    }
}
