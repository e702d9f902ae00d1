using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using Utils;

/// <summary>
/// The achievements of the records page: one AchievementSlot per achievement of the table, in the
/// table's order, refreshed from the save's counts on every Show.
/// </summary>
public class AchievementDicPanel : BasePanel
{
    public Transform baseContent;
    private List<AchievementSlot> slots = new List<AchievementSlot>();

    public override void Show()
    {
        base.Show();
        foreach (AchievementSlot slot in slots)
        {
            slot.gameObject.SetActive(false);
        }
        foreach (DataAchievement data in DataAchievementManager.Instance().GetDataList())
        {
            // The save holds an entry for every row of the table once the launcher has loaded it.
            AchievementData achievementData = Singleton<AchievementManager>.Instance().GetAchievementData(data.ID);
            if (achievementData != null)
            {
                UtilsClass.CreateResourcesByLowUse<AchievementSlot>(slots, baseContent, FilePath.achievementSlot, (slot) =>
                {
                    slot.Refresh(achievementData);
                });
            }
        }
    }
}
