/*
 * Runs the three save slots: it shows each slot's state, marks the current one, and routes slot,
 * delete, rename and close clicks. Selecting a filled slot makes it current and saves. Selecting
 * an empty slot opens the rename panel; its confirm creates the data and calls NewData, which runs
 * a loading panel, then selects the new slot and opens the launcher's select panel. Hiding tells
 * the launcher panel to recheck its update state and buttons.
 */
using System.Collections.Generic;
using Utils;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class SaveDataPanel : BasePanel
{
    public List<SaveDataButton> saveDataButtons = new List<SaveDataButton>();
    public List<GameObject> currentMarks = new List<GameObject>();
    /// <summary>
    /// Taken from SaveManager on each Show. Every slot method reads through it, so Show must have
    /// run first.
    /// </summary>
    private SaveDataPack saveDataPack;

    public override void Show()
    {
        base.Show();
        saveDataPack = Singleton<SaveManager>.Instance().saveDataPack;
        RefreshInfo();
    }

    /// <summary>
    /// Runs on every close path, including after selecting a slot, so the launcher refreshes
    /// against the new current save.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        LauncherPanel panel = Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel);
        if (panel != null)
        {
            panel.CheckUpdate();
            panel.RefreshButtonActive();
        }
    }

    private void RefreshInfo()
    {
        // The slot count is fixed at three, so saveDatas and saveDataButtons must each hold at
        // least three entries.
        for (int i = 0; i < 3; i++)
        {
            SetSlotInfo(i);
        }
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "Slot_0")
        {
            SelectOrCreate(0);
            return;
        }
        if (btnName == "Slot_1")
        {
            SelectOrCreate(1);
            return;
        }
        if (btnName == "Slot_2")
        {
            SelectOrCreate(2);
            return;
        }
        if (btnName == "Delete_0")
        {
            DeleteSaveData(0);
            return;
        }
        if (btnName == "Delete_1")
        {
            DeleteSaveData(1);
            return;
        }
        if (btnName == "Delete_2")
        {
            DeleteSaveData(2);
            return;
        }
        if (btnName == "Rename_0")
        {
            ShowRenamePanel(0);
            return;
        }
        if (btnName == "Rename_1")
        {
            ShowRenamePanel(1);
            return;
        }
        if (btnName == "Rename_2")
        {
            ShowRenamePanel(2);
            return;
        }
        if (btnName == "CloseButton")
        {
            Hide();
            return;
        }
    }

    private void SetSlotInfo(int index)
    {
        SaveData saveData = saveDataPack.saveDatas[index];
        // Each slot call resets every mark. A mark is on only at the current index, and only while
        // that slot holds data, so an emptied current slot shows no mark.
        for (int i = 0; i < currentMarks.Count; i++)
        {
            if (i == saveDataPack.currentSaveData && saveDataPack.saveDatas[i]!=null)
            {
                currentMarks[i].gameObject.SetActive(true);
            }
            else
            {
                currentMarks[i].gameObject.SetActive(false);
            }
        }
            
        if (saveData != null)
        {
            saveDataButtons[index].Refresh(saveData.playerName, UtilsClass.TimeToString(saveData.playTime_H,saveData.playTime_M,saveData.playTime_S), saveData.totalLV);
        }
        else
        {
            saveDataButtons[index].Refresh();
        }
    }

    private void SelectOrCreate(int index)
    {
        if (saveDataPack.saveDatas[index] != null)
        {
            // The current index is set before Hide, so the launcher refresh inside Hide sees the
            // new slot; the permanent save follows.
            saveDataPack.currentSaveData = index;
            Hide();
            Singleton<SaveManager>.Instance().SavePermanentData();
        }
        else
        {
            // For an empty slot, the rename panel doubles as the create dialog.
            ShowRenamePanel(index);
        }
    }

    private void ShowRenamePanel(int index)
    {
        Singleton<UIManager>.Instance().ShowPanel<SaveDataRenamePanel>(FilePath.saveDataRenamePanel, UI_Layer.Top, (panel) =>
        {
            panel.Init(index, RenameOver, NewData);
        });
    }

    /// <summary>
    /// The index is unused; all three slots are redrawn.
    /// </summary>
    private void RenameOver(int index)
    {
        RefreshInfo();
    }

    private void NewData(int index)
    {
        Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (loadPanel) =>
        {
            // Once loading ends, the slots are redrawn. SelectOrCreate then finds the newly
            // created data and selects it, and the launcher shows its select panel.
            loadPanel.Init(()=> {
                RefreshInfo();
                SelectOrCreate(index);
                Singleton<UIManager>.Instance().GetPanel<LauncherPanel>(FilePath.launcherPanel).ShowSelectPanel();
            },0.4f,0.3f,0.2f,0);
        });
    }

    private void DeleteSaveData(int index)
    {
        Singleton<UIManager>.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (panel) =>
        {
            // The delete and the redraw only happen once the player confirms.
            panel.Init(LeanLocalization.GetTranslationText("SaveDataPanel/ConfirmDelete"), () =>
            {
                Singleton<SaveManager>.Instance().DeleteSaveData(index);
                RefreshInfo();
            });
        });
    }
}
