/*
 * Sets chooseTreasureAll when this treasure is added and also updates choice panels already
 * showing. On removal, once no held treasure shares its ID, it clears the flag and sets those
 * panels back.
 */
using System.Collections.Generic;

public class TS_ChoiseAllTreasure : TreasureSkill, IAdd {

    public void OnAdd(ItemTreasure itemTreasure) {
        if (itemTreasure != this.itemTreasure) {
            return;
        }
        Define.defineValue.chooseTreasureAll = true;
        List<ChoicePanel> choicePanels = Singleton<UIManager>.Instance().GetAllPanelWithType<ChoicePanel>();
        if (choicePanels.Count > 0) {
            foreach (var item in choicePanels) {
                // Only active panels with reward cells are touched, and only if at least one cell
                // is a treasure reward.
                if (item != null && item.gameObject.activeSelf && item.rewardCells.Count > 0) {
                    foreach (var item1 in item.rewardCells) {
                        if (item1 is RewardTreasureCell) {
                            // times becomes one less than the cell count, so 3 reward cells give
                            // 2. The break stops after the first treasure cell because the value
                            // does not depend on which cell matched.
                            item.times = item.rewardCells.Count - 1;
                            break;
                        }
                    }
                }
            }
        }
    }

    public override void OnRemove() {
        base.OnRemove();
        foreach (var item in Singleton<ItemManager>.Instance().treasures) {
            if (item.dataTreasure.ID == dataTreasure.ID) {
                return;
            }
        }
        Define.defineValue.chooseTreasureAll = false;
        List<ChoicePanel> choicePanels = Singleton<UIManager>.Instance().GetAllPanelWithType<ChoicePanel>();
        if (choicePanels.Count > 0) {
            foreach (var item in choicePanels) {
                if (item != null && item.gameObject.activeSelf && item.rewardCells.Count > 0) {
                    foreach (var item1 in item.rewardCells) {
                        if (item1 is RewardTreasureCell) {
                            // Removal sets times to 0 on the same kind of panels.
                            item.times = 0;
                            break;
                        }
                    }
                }
            }
        }

    }
}
