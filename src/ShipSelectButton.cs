/*
 * A ship-selection button fills itself from a ship's data and save record. It feeds a shared tips
 * panel with the ship's name, HP, description and unlocked-versus-total counts of units and
 * treasures. Refresh builds and caches those strings, so the tip handlers show empty text until it
 * has run. Hover drives the tips for non-touch input, and selection drives them for touch. Refresh
 * also swaps the button sprites, places the tips panel, and rebinds the click for unlocked ships
 * only.
 */
using Lean.Localization;
using Mods;
using System.Linq;
using TMPro;
using Tool;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class ShipSelectButton : MonoBehaviour
{
    public ButtonExtension buttonExtension;
    public TextMeshProUGUI nameText;
    public SaveDataShip saveDataShip;
    public ShipSelectTips shipSelectTips;
    public ButtonSelectGroupMember groupMember;

    /// <summary>
    /// Cached by Refresh and read by PointEnter and Select, so the tips always show the last
    /// refreshed ship.
    /// </summary>
    string nameString, hpString, desString, unitString, treastureString;

    void Awake()
    {
        // Replaces any inspector value with the component on this GameObject; Refresh relies on
        // its selected child for the picked sprite.
        groupMember = GetComponent<ButtonSelectGroupMember>();
        buttonExtension.AddPointEnter(PointEnter);
        buttonExtension.AddPointExit(PointExit);
        buttonExtension.AddOnSelect(Select);
        buttonExtension.AddOnDeselect(Deselect);
    }

    void PointEnter()
    {
        // Hover handles tips for every device except touch, while Select and Deselect handle
        // touch, so only one pair of handlers is active for the last used device.
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
        {
            return;
        }
        // Locked ships are made non-interactable in Refresh, so they never open the tips, though
        // PointExit still hides them.
        if (!buttonExtension.interactable)
        {
            return;
        }
        shipSelectTips.Show();
        shipSelectTips.Refresh(nameString, hpString, desString, unitString, treastureString);
    }

    void PointExit()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
        {
            return;
        }
        shipSelectTips.Hide();
    }

    void Select()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen == false)
        {
            return;
        }
        if (!buttonExtension.interactable)
        {
            return;
        }
        shipSelectTips.Show();
        shipSelectTips.Refresh(nameString, hpString, desString, unitString, treastureString);
    }

    void Deselect()
    {
        if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen == false)
        {
            return;
        }
        shipSelectTips.Hide();
    }

    public void Refresh(SaveDataShip saveDataShip,
        DataShip dataShip,
        System.Action<ButtonSelectGroupMember, int, bool> onClick,
        ShowDir showDir = ShowDir.up
        )
    {
        // A null ship hides the button and returns early, so the previous sprites and click
        // binding stay in place.
        if (dataShip == null)
        {
            gameObject.SetActive(false);
            return;
        }

        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
        else
        {
            // 重新触发动画
            foreach (var uiAnim in GetComponentsInChildren<BaseUIAnimAuto>())
            {
                uiAnim.Show();
            }
        }

        nameText.text = LeanLocalization.GetTranslationText(dataShip.Name);

        this.saveDataShip = saveDataShip;
        SaveData saveData = Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData();


        int allUnitCount = 0;
        int unlockUnitCount = 0;
        int allTreasureCount = 0;
        int unlockTreasureCount = 0;

        int shipLv = saveDataShip.lv;

        // Counts units whose Pros list contains this ship's ID, taking only gain types 0 and 4 and
        // only level-1 entries. A unit counts as unlocked when its UnlockLV is at most the ship
        // level. For example, a level-3 ship with units unlocking at 1, 3 and 5 gives "2/3".
        foreach (var item in DataShipUnitManager.Instance().GetDataListByInGame(true))
        {
            if (item.Pros.Contains(dataShip.ID))
            {
                if (item.GainType == 0 || item.GainType == 4)
                {
                    if (item.Lv == 1)
                    {
                        allUnitCount++;
                    }
                    if (item.UnlockLV <= shipLv && item.Lv == 1)
                    {
                        unlockUnitCount++;
                    }
                }
            }
        }

        // A treasure needs both the ship level and an entry in the save's treasuresAdded to count
        // as unlocked, and only the four listed gain types count toward the total.
        foreach (var item in DataTreasureManager.Instance().GetDataListByInGame(true))
        {
            if (item.Pros.Contains(dataShip.ID))
            {
                if (item.GainType == (int)TreasureGain.Act || item.GainType == (int)TreasureGain.Rank || item.GainType == (int)TreasureGain.Curse || item.GainType == (int)TreasureGain.Reward_Level)
                {
                    allTreasureCount++;
                    if (item.UnlockLV <= shipLv && saveData.treasuresAdded.Contains(item.ID))
                    {
                        unlockTreasureCount++;
                    }
                }
            }
        }

        nameString = LeanLocalization.GetTranslationText(dataShip.Name);
        hpString = LeanLocalization.GetTranslationText("ShipSelectButton/HP") + RareColor.GetColorForm(RareColor.hpRed, dataShip.HP.ToString());
        desString = LeanLocalization.GetTranslationText(dataShip.Des);
        unitString = unlockUnitCount.ToString() + "/" + allUnitCount.ToString();
        treastureString = unlockTreasureCount.ToString() + "/" + allTreasureCount.ToString();

        // Starts empty; both branches fill all five sprites, and the whole state replaces the
        // button's at once further down.
        SpriteState spriteState = new SpriteState();

        // A null modID means a built-in ship, whose variants are loaded from the UI sprite folder
        // by name suffix. A mod ship derives every variant from one sprite, falling back to Image
        // when ButtonIcon is empty.
        if (dataShip.modID == null)
        {
            buttonExtension.image.sprite = Singleton<ResourcesManager>.Instance()
                .Load<Sprite>(FilePath.spriteUI + dataShip.ButtonIcon);
            spriteState.highlightedSprite = Singleton<ResourcesManager>.Instance()
                .Load<Sprite>(FilePath.spriteUI + dataShip.ButtonIcon + "_hover");
            spriteState.pressedSprite = Singleton<ResourcesManager>.Instance()
                .Load<Sprite>(FilePath.spriteUI + dataShip.ButtonIcon + "_pick");
            spriteState.selectedSprite = Singleton<ResourcesManager>.Instance()
                .Load<Sprite>(FilePath.spriteUI + dataShip.ButtonIcon + "_hover");
            spriteState.disabledSprite = Singleton<ResourcesManager>.Instance()
                .Load<Sprite>(FilePath.spriteUI + dataShip.ButtonIcon + "_disable");
            groupMember.selected.GetComponent<Image>().sprite =
                Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + dataShip.ButtonIcon + "_pick");
        }
        else
        {
            var sprite = ModUtils.LoadSprite(dataShip.modID, 
                string.IsNullOrEmpty(dataShip.ButtonIcon) ? dataShip.Image : dataShip.ButtonIcon, FilePath.spriteUI);
            buttonExtension.image.sprite = ModUtils.CreateShipButtonSprite(sprite, "none");
            spriteState.highlightedSprite = ModUtils.CreateShipButtonSprite(sprite, "hover");
            spriteState.pressedSprite = ModUtils.CreateShipButtonSprite(sprite, "pick");
            spriteState.selectedSprite = ModUtils.CreateShipButtonSprite(sprite, "hover");
            spriteState.disabledSprite = ModUtils.CreateShipButtonSprite(sprite, "disable");
            groupMember.selected.GetComponent<Image>().sprite = ModUtils.CreateShipButtonSprite(sprite, "pick");
        }
        

        buttonExtension.spriteState = spriteState;


        if (showDir == ShowDir.up)
        {
            // The offset grows with the tips scale; at scale 1 the panel sits at y = 219 above or
            // y = -249 below.
            shipSelectTips.transform.localPosition = new Vector3(0, 70f + 149f * Define.ItemtipsScale, 0);

        }
        else
        {
            shipSelectTips.transform.localPosition = new Vector3(0, -(100f + 149f * Define.ItemtipsScale), 0);
        }

        // Clearing first keeps repeated Refresh calls from stacking handlers, and a locked ship
        // ends with no click at all.
        buttonExtension.ClearOnClick();

        if (saveDataShip.unlock == false)
        {
            buttonExtension.interactable = false;
            // Only the button label shows the unlock level; nameString still holds the real name.
            nameText.text = string.Format(
                    LeanLocalization.GetTranslationText("ShipSelectPanel/Info/Unlock"), dataShip.UnlockLV
                    );
        }
        else
        {
            buttonExtension.interactable = true;
            buttonExtension.AddOnClick(() =>
            {
                // Reads the field at click time, which holds the record passed to the latest
                // Refresh; the flag passed is always false from here.
                onClick(groupMember, this.saveDataShip.shipID, false);
            });

        }
    }
}
