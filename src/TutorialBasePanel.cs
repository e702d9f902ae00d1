/*
 * Base for tutorial step panels. Init links a panel and its Tutorial in both directions, and the
 * two close methods end the step by calling SignOut and then SetOver. The helpers pin a UI object
 * onto a world position, or give controller focus to the first active ButtonExtension under a
 * root.
 */
using System.Linq;
using UnityEngine;


public class TutorialBasePanel : BasePanel, IHideIgnore
{
    protected Tutorial tutorial;
    /// <summary>
    /// Stores the tutorial and writes this panel back into tutorial.panel, so subclasses must call
    /// base.Init before they use the tutorial field.
    /// </summary>
    public virtual void Init(Tutorial tutorial)
    {
        this.tutorial = tutorial;
        this.tutorial.panel = this;
    }

    public virtual void Close()
    {
        Hide();
        tutorial.SignOut();
        tutorial.SetOver();
    }

    public virtual void CloseWithOutHide()
    {
        tutorial.SignOut();
        tutorial.SetOver();
    }

    // 参数是受UI影响的世界坐标
    protected void SetScreenObjectTargetPos(Vector3 worldPosTarget, GameObject uiObject)
    {
        uiObject.transform.position = worldPosTarget;
    }

    protected void SetScreenObjectTargetPos(Transform worldPosTarget, GameObject uiObject)
    {
        uiObject.transform.position = worldPosTarget.position;
    }

    public void ReselectCurrentActive()
    {
        // Focuses the first active button found under this panel and stops there; if none is
        // active, focus is left unchanged.
        foreach (var item in GetComponentsInChildren<ButtonExtension>().ToList())
        {
            if(item.gameObject.activeInHierarchy)
            {
                Singleton<UIControllerManager>.Instance().ReselectSelectable(item);
                return;
            }
        }
    }

    public void ReselectCurrentActive(GameObject target)
    {
        foreach (var item in target.GetComponentsInChildren<ButtonExtension>().ToList())
        {
            if(item.gameObject.activeInHierarchy)
            {
                Singleton<UIControllerManager>.Instance().ReselectSelectable(item);
                return;
            }
        }
    }

    
}
