using TMPro;
using UnityEngine;

/// <summary>
/// One achievement on the records page: its name, and while the pointer rests on it the
/// achievement's tip with the count reached out of the table's limit.
/// </summary>
public class AchievementSlot : MonoBehaviour
{
    public TextMeshProUGUI achievementName;
    public ButtonExtension buttonExtension;

    private AchievementData achievementData;

    void Awake()
    {
        buttonExtension.AddPointEnter(PointEnter);
        buttonExtension.AddPointExit(PointExit);
    }

    public void Refresh(AchievementData achievementData)
    {
        this.achievementData = achievementData;
        achievementName.text = achievementData.GetName();
    }

    private void PointEnter()
    {
        // The tip is built once the panel shows: its progress slider looks for its text among
        // the active children only.
        Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System);
        ItemTipsPanel panel = Singleton<UIManager>.Instance().GetPanel<ItemTipsPanel>(FilePath.itemTipsPanel);
        panel.CreateTipAchievement(achievementData, ShowDir.right, transform);
        panel.SetPos(transform.position, GetComponent<RectTransform>());
    }

    private void PointExit()
    {
        Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
    }
}
