/*
 * One battle-event option: Refresh sets its data and icon, On and Off show or hide the selection
 * mark, and hovering opens a tip panel for the event to the left of the toggle, hidden again on
 * exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WantedPanelBattleEventChoiceToggle : MonoBehaviour
{
    public Image image;
    ButtonExtension s;
    private Tool.Database.DataBattleEvent data;
    public Image select;

    private void Awake()
    {
        s = GetComponent<ButtonExtension>();
        s.AddPointEnter(OnPointEnter);
        s.AddPointExit(OnPointExit);
    }

    public void Refresh(Tool.Database.DataBattleEvent data)    {
        this.data = data;
        // The icon path is the battle-event icon folder plus the data's Sprite name.
        image.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconBattleEvent + data.Sprite);
    }

    public void On()    {
        select.gameObject.SetActive(true);
    }

    public void Off()    {
        select.gameObject.SetActive(false);
    }

    private void OnPointEnter()
    {
        // Before the first Refresh there is no data, so hovering shows no tip.
        if (data==null)        {
            return;
        }

        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, panel =>
        {
            panel.CreateTipBattleEvent(data, ShowDir.left, transform);
            panel.SetPos(transform.position, GetComponent<RectTransform>(), 1.5f);
        }, false);
    }

    private void OnPointExit()
    {
        if (data == null)
        {
            return;
        }
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
        
    }
}
