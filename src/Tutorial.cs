/*
 * Holds one tutorial's saved state, keyed by panel name, plus the event hook that opens its panel;
 * SetOver marks it done and saves at once.
 */
using UnityEngine;
using UnityEngine.Events;

public class Tutorial
{
    public bool isOver;
    public string panelName;
    public string eventName;
    public string dicName;

    public int count;

    private UnityAction action;

    /// <summary>
    /// A live scene object, kept out of the JSON save data.
    /// </summary>
    [LitJson.Extensions.JsonIgnore]
    public TutorialBasePanel panel;

    /// <summary>
    /// 方便序列化
    /// </summary>
    public Tutorial() { }

    public Tutorial(string panelName)
    {
        isOver = false;
        this.panelName = panelName;
    }
    public bool IsOver()
    {
        return isOver;
    }
    public void SetOver()
    {
        isOver = true;
        SaveManager.Instance().SavePermanentData();
    }


    /// <summary>
    /// T must derive from TutorialBasePanel, because the show callback casts to it and passes this
    /// entry to Init.
    /// </summary>
    public void SignIn<T>(string panelName, string eventName) where T : BasePanel
    {
        this.eventName = eventName;
        action = () =>
        {
            UIManager.Instance().ShowPanel<T>(panelName, UI_Layer.System, (T panel) =>
            {
                (panel as TutorialBasePanel).Init(this);
            });
            // The listener removes itself on the first event, so one SignIn opens the panel at
            // most once.
            this.SignOut();
        };

        EventCenter.Instance().AddEventListener(eventName, action);
    }
    public void SignOut()
    {
        if (action != null)
        {
            EventCenter.Instance().RemoveEventListener(eventName, action);
        }
        action = null;
    }
}
