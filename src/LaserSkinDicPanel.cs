/*
 * Shows a catalogue of laser skins for a chosen ship, lets the player pick an unlocked one and
 * previews it. Show hides the dictionary base panel, builds one button per in-game ship save
 * entry, selects the first one, and adds the UI sorting layer to the global light; Hide removes
 * that layer again. Selecting a ship rebuilds the skin slots, then reselects that ship's stored or
 * default skin through the same Click path a tap uses. Picks are written into the ship's save
 * entry, and saving is requested after the closing load transition.
 */
using System.Collections.Generic;
using Lean.Localization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Febucci.UI;
using DG.Tweening;
using Utils;
using UnityEngine.Events;

public class LaserSkinDicPanel : BasePanel
{
    /// <summary>
    /// Slots are kept between refreshes, and Refresh deactivates all of them first, so code that
    /// scans this list checks activeSelf.
    /// </summary>
    List<LaserSkinSlot> laserSkinSlots = new List<LaserSkinSlot>();
    /// <summary>
    /// Save entry of the selected ship, which Click writes the chosen skin ID into; when it is
    /// null, a pick only changes the preview.
    /// </summary>
    private SaveDataShip currentSaveDataShip;
    public List<ShipSelectButton> buttons;
    public ButtonSelectGroupPage selectGroup;
    public TextMeshProUGUI unlock;
    public Transform baseContent;
    public Transform skinControllerBase;
    /// <summary>
    /// Preview instance of the chosen skin, destroyed and replaced on every accepted Click.
    /// </summary>
    private LaserSkinController skinController;

    public override void Show()
    {
        base.Show();
        UIManager.Instance().HidePanelsImmediately(this, FilePath.dicBasePanel);
        RefreshSelectButton();
        // Starts on the first button and ship ID 7, whose stored or default skin SelectRefresh
        // then selects.
        OnSelect(0, 7, false);
        AddGlobalLight();
    }

    public override void Hide()
    {
        base.Hide();
        RemoveGlobalLight();
    }

    private void Refresh()
    {
        // A skin counts as unlocked when UnlockLv is at most totalLV: UnlockLv 12 is unlocked at
        // totalLV 12 but not at 11.
        int totalLV = SaveManager.Instance().saveDataPack.GetCurrentData().totalLV;
        int unlockCount = 0;
        int totalCount = 0;
        List<Tool.Database.DataLaserSkin> dataList = Tool.Database.DataLaserSkinManager.Instance().GetDataListByInGame(true);
        // Sorting ascending by UnlockLv puts every unlocked skin ahead of every locked one.
        dataList = dataList.OrderBy((p) => p.UnlockLv).ToList();

        foreach (var i in laserSkinSlots)
        {
            i.gameObject.SetActive(false);
        }
        foreach (var item in dataList)
        {
            // Both counters are raised inside the callback, so the label counts the slots actually
            // configured.
            UtilsClass.CreateResourcesByLowUse<LaserSkinSlot>(laserSkinSlots, baseContent, FilePath.laserSkinSlot,
                slot =>
                {
                    if (item.UnlockLv <= totalLV)
                    {
                        slot.Refresh(item, Click, true);
                        unlockCount++;
                    }
                    else
                    {
                        slot.Refresh(item, Click, false);
                    }
                    totalCount++;
                });
        }
        unlock.text = string.Format(LeanLocalization.GetTranslationText("DicPanel/Unlock"), unlockCount, totalCount);
    }

    private void Click(Tool.Database.DataLaserSkin dataLaserSkin)
    {
        // Taps on locked skins return here, leaving the highlight, save entry and preview
        // unchanged.
        if (SaveManager.Instance().saveDataPack.GetCurrentData().totalLV < dataLaserSkin.UnlockLv)
        {
            return;
        }

        foreach (var i in laserSkinSlots)
        {
            if (i.gameObject.activeSelf)
            {
                if (i.dataLaserSkin.ID == dataLaserSkin.ID)
                {
                    i.selected.gameObject.SetActive(true);
                }
                else
                {
                    i.selected.gameObject.SetActive(false);
                }
            }
        }

        if (currentSaveDataShip != null)
        {
            currentSaveDataShip.laserSkinIndex = dataLaserSkin.ID;
        }

        if (skinController != null)
        {
            // DestroyImmediate removes the old preview at once, so only the new one sits under
            // skinControllerBase.
            DestroyImmediate(skinController.gameObject);
        }
        var laserObj = ResourcesManager.Instance().Load<GameObject>(FilePath.laserSkin + dataLaserSkin.Path);
        if (laserObj != null)
        {
            // The loaded object is placed at the origin of skinControllerBase and given a
            // LaserSkinController so the next pick can find and replace it.
            laserObj.transform.SetParent(skinControllerBase);
            laserObj.transform.localPosition = Vector3.zero;
            skinController = laserObj.AddComponent<LaserSkinController>();
        }

    }

    private void AddGlobalLight()
    {
        int id = SortingLayer.NameToID("UI");
        // Returns early when the UI layer is already lit, so repeated Show calls never add it
        // twice.
        if (UtilsClass.GetLayers(Define.globalLight).Contains(id))
        {
            return;
        }

        // Grows the layer array by one and appends the UI layer ID at its end.
        int count = UtilsClass.GetLayers(Define.globalLight).Length;
        int[] ids = new int[count + 1];
        UtilsClass.GetLayers(Define.globalLight).CopyTo(ids, 0);
        ids[count] = id;
        UtilsClass.SetLayers(Define.globalLight, ids);
    }

    private void RemoveGlobalLight()
    {
        int id = SortingLayer.NameToID("UI");
        if (!UtilsClass.GetLayers(Define.globalLight).Contains(id))
        {
            return;
        }

        var oldLayers = UtilsClass.GetLayers(Define.globalLight);
        // Builds an array one shorter and copies every layer except the UI one in order; the index
        // check keeps writes inside the shorter array.
        int[] layers = new int[oldLayers.Length - 1];
        int layerIndex = 0;
        for (int i = 0; i < oldLayers.Length; i++)
        {
            if (oldLayers[i] != id && layerIndex < layers.Length)
            {
                layers[layerIndex++] = oldLayers[i];
            }
        }
        UtilsClass.SetLayers(Define.globalLight, layers);
    }

    private void RefreshSelectButton()
    {
        foreach (var i in buttons)
        {
            i.gameObject.SetActive(false);
        }

        List<SaveDataShip> openSaveDataShips = new List<SaveDataShip>();
        foreach (var i in SaveManager.Instance().saveDataPack.GetCurrentData().saveDataShips)
        {
            var shipData = Tool.Database.DataShipManager.Instance().GetDataByID(i.shipID);
            // Only save entries whose ship exists in the ship database and is marked InGame get a
            // button.
            if (shipData != null && shipData.InGame)
            {
                openSaveDataShips.Add(i);
            }
        }

        // Fills up to shipSelectPageLimit buttons, one per open ship in openSaveDataShips.
        for (int i = 0; i < Mathf.Min(Define.shipSelectPageLimit, openSaveDataShips.Count); i++)
        {
            UtilsClass.CreateResourcesByLowUse<ShipSelectButton>(buttons, selectGroup.transform, FilePath.shipSelectButton,
                button =>
                {
                    button.Refresh(openSaveDataShips[i], Tool.Database.DataShipManager.Instance().GetDataByID(openSaveDataShips[i].shipID), OnSelect, ShowDir.down);
                });
        }
        // leftIcon and rightIcon are moved to the ends of the sibling order after the buttons are
        // created, and Init then runs on that final order.
        selectGroup.leftIcon.transform.SetAsFirstSibling();
        selectGroup.rightIcon.transform.SetAsLastSibling();
        selectGroup.Init();

        if (openSaveDataShips.Count > Define.shipSelectPageLimit)
        {
            // Page
            selectGroup.leftPage.transform.SetAsFirstSibling();
            selectGroup.rightPage.transform.SetAsLastSibling();
            // The callback refills the buttons from the current first index and hides positions
            // past the last ship: with a limit of 4 and 6 ships, a page starting at 4 refreshes
            // buttons 0 and 1 and hides 2 and 3.
            selectGroup.InitPage(openSaveDataShips.Count, () =>
            {
                int currentFirstIndex = selectGroup.GetCurrentFirstIndex();
                for (int i = currentFirstIndex; i < currentFirstIndex + Define.shipSelectPageLimit; i++)
                {
                    int buttonIndex = i - currentFirstIndex;
                    if (i >= openSaveDataShips.Count)
                    {
                        selectGroup.buttonSelectGroupMembers[buttonIndex].gameObject.SetActive(false);
                    }
                    else if (i < openSaveDataShips.Count)
                    {
                        selectGroup.buttonSelectGroupMembers[buttonIndex].GetComponent<ShipSelectButton>()
                            .Refresh(openSaveDataShips[i], Tool.Database.DataShipManager.Instance().GetDataByID(openSaveDataShips[i].shipID), OnSelect, ShowDir.down);
                    }
                }
            });
        }
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "CloseButton")
        {
            Close();
        }
    }

    private void OnSelect(int index, int shipID, bool force = false)
    {
        selectGroup.SetSelected(index);
        currentSaveDataShip = SaveManager.Instance().saveDataPack.GetCurrentData().GetSaveDataShip(shipID);
        Refresh();
        SelectRefresh(shipID);
    }

    private void OnSelect(ButtonSelectGroupMember groupMember, int shipID, bool force = false)
    {
        selectGroup.SetSelected(groupMember);
        currentSaveDataShip = SaveManager.Instance().saveDataPack.GetCurrentData().GetSaveDataShip(shipID);
        Refresh();
        SelectRefresh(shipID);
    }

    private void SelectRefresh(int shipID)
    {
        var dataShip = Tool.Database.DataShipManager.Instance().GetDataByID(shipID);
        if (dataShip == null)
        {
            return;
        }
        // Maps ship IDs to a default skin ID, with unmatched IDs falling back to 1001; a
        // laserSkinIndex other than -1 in the save entry overrides it.
        int skinID = dataShip.ID switch
        {
            7 => 1001,
            77 => 1002,
            88 => 1029,
            _ => 1001
        };

        if (currentSaveDataShip != null)
        {
            if (currentSaveDataShip.laserSkinIndex != -1)
            {
                skinID = currentSaveDataShip.laserSkinIndex;
            }
        }

        var skin = Tool.Database.DataLaserSkinManager.Instance().GetDataByID(skinID);
        if (skin != null)
        {
            foreach (var i in laserSkinSlots)
            {
                if (i.dataLaserSkin == skin)
                {
                    // The slot's Click routes to this panel's Click, updating highlight, save
                    // entry and preview as if tapped; it relies on Refresh having just filled the
                    // slots.
                    i.Click();
                    return;
                }
            }
        }
    }

    private void Close()
    {
        // Hides this panel behind a load panel; when loading finishes, the other panels come back
        // and permanent data is saved.
        UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, loadPanel =>
        {
            Hide();
            loadPanel.Init(() =>
            {
                UIManager.Instance().ShowAllPanel(this);
                SaveManager.Instance().SavePermanentData();
            }, 0.2f, 0.1f, 0.2f, 0f);
        }, false);
    }
}
