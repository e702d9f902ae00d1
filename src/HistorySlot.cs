/*
 * Shows one saved-run record in the history list and offers load, delete and rename for it. Init
 * fills the labels and marks from a HistoryPanel.SaveMetaInfo, resolving mod-sourced ship and
 * pilot IDs from their mod ID and in-mod name before the lookup, and keeps the owning
 * HistoryPanel. Load opens LoadPanel, whose action calls SaveManager.LoadFromHistory and then
 * hides or re-shows the history panel. Delete goes through a confirmation panel, removes the
 * record from SaveManager and from the panel's dictionary, then refreshes the list. Rename goes
 * through HistoryRenamePanel.
 */
using System.Collections.Generic;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class HistorySlot : MonoBehaviour
{
    public TextMeshProUGUI timeText,shipText,pilotText,difText,resultText;
    public GameObject bossFightMark;
    public GameObject cusModMark;
    public GameObject seedMark;
    public GameObject hardMark;
    public GameObject clueMark;
    public Image background;
    public Sprite winSpriteBackground;
    public Sprite loseSpriteBackground;
    public Button button;
    public Button clearButton;
    /// <summary>
    /// Copied from save.is_bossfinish in Init; it is only used to toggle the boss mark.
    /// </summary>
    private bool bossFightOver;
    public HistoryPanel.SaveMetaInfo saveinfo;
    HistoryPanel panel;
    public void Init(HistoryPanel.SaveMetaInfo save, HistoryPanel panel)
    {
        if(!save.is_custom)
            cusModMark.SetActive(false);
        else
            cusModMark.SetActive(true);

        saveinfo = save;
        // A null or empty custom name falls back to the time string.
        timeText.text = (save.name == null || save.name.Length == 0)?save.time_str: save.name;
        if (save.ship_modID != null)
        {
            // The resolved ID replaces shipID, so the lookup below uses it.
            save.shipID = Mods.ModUtils.AutoAssign(save.ship_modID, save.ship_nameInMod);//存的时候只存了ID，现在再转
        }
        DataShip data = DataShipManager.Instance().GetDataByID(save.shipID);
        // For a mod-sourced ship, a lookup that returns the entry with ID 1 counts as not found,
        // and the localized "ShipName/null" text is shown instead.
        if (save.ship_modID != null && data.ID == 1)
            data = null;
        if (data != null)
        {
            shipText.text = Lean.Localization.LeanLocalization.GetTranslationText(data.Name);
        }
        else 
        {
            shipText.text = Lean.Localization.LeanLocalization.GetTranslationText("ShipName/null");
        }
       
        if (save.pilot_modID != null)
        {
            save.pilotID = Mods.ModUtils.AutoAssign(save.pilot_modID, save.pilot_nameInMod);
        }
        DataPilot datapilot = DataPilotManager.Instance().GetDataByID(save.pilotID);
        // The same rule applies to pilots, with ID 10000 as the entry that counts as not found.
        if (save.pilot_modID != null && datapilot.ID == 10000)
            datapilot = null;
        if (datapilot != null)
        {
            string titel = Lean.Localization.LeanLocalization.GetTranslationText(datapilot.PilotTitle);
            string name = Lean.Localization.LeanLocalization.GetTranslationText(datapilot.PilotName);
           
            pilotText.text = titel + " - " + name;
        }
        else 
        {
            pilotText.text = Lean.Localization.LeanLocalization.GetTranslationText("PilotName/null");
        }
        difText.text = save.hard.ToString();
        // Difficulty 0 hides the number and both difficulty marks; any other value shows the
        // number and a hover tip built from the "HistoryPanel/Advanced" template.
        if (save.hard == 0)
        {
            difText.gameObject.SetActive(false);
            hardMark.SetActive(false);
            clueMark.SetActive(false);
        }
        else 
        {
            difText.gameObject.SetActive(true);
            string res = Lean.Localization.LeanLocalization.GetTranslationText("HistoryPanel/Advanced", null, false);
            // For example, hard 5 turns "{0}" in the template into 5; SetDes is told the text is
            // already translated.
            res = res.Replace("{0}", save.hard.ToString());
            hardMark.GetComponent<HoverTipsProperty>().SetDes(res, true);
            hardMark.SetActive(true);

            // The clue mark needs both difficulty 9 and a clue count of at least Define.clueLimit;
            // hard 8 never shows it, whatever the count.
            if (save.hard == 9 && save.clueCount >= Define.clueLimit)
                clueMark.SetActive(true);
            else
                clueMark.SetActive(false);
        }

        // The localized result word is wrapped in the win or lose color through RareColor.
        resultText.text = save.is_win ? RareColor.GetColorForm(RareColor.historyWin,Lean.Localization.LeanLocalization.GetTranslationText("HistoryPanel/Win")) : RareColor.GetColorForm(RareColor.historyLose, Lean.Localization.LeanLocalization.GetTranslationText("HistoryPanel/Lose"));
        this.panel = panel;
        bossFightOver = save.is_bossfinish;
        if (bossFightOver)
        {
            bossFightMark.SetActive(true);
        }
        else
        {
            bossFightMark.SetActive(false);
        }
        if (save.is_win)
        {
            background.sprite = winSpriteBackground;
        }
        else 
        {
            background.sprite = loseSpriteBackground;
        }
        if (save.is_seeded)
        {
            seedMark.SetActive(true);
        }
        else 
        {
            seedMark.SetActive(false);
        }
    }

    public void Click()
    {
        // LoadPanel runs the action given to its Init; a failed load re-shows the history panel
        // with a tip, and a successful one hides it.
        UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (LoadPanel loadPanel) => {
            loadPanel.Init(() =>
            {
                if (!SaveManager.Instance().LoadFromHistory(saveinfo.Info, panel))
                {
                    panel.Show();
                    UIManager.Instance().ShowTips("HistoryPanel/DataNotUsed");
                }
                else
                {
                    panel.Hide();
                }   
            });
        });
    }

    public void ClearButton()
    {
        UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, (CheckConfirmPanel panel)=> {
            panel.Init(Lean.Localization.LeanLocalization.GetTranslationText("HistoryPanel/ClearSingleCheck"), OnClear);
        });
    }

    void OnClear()
    {
        // The record is deleted from the current save data by its path first, then the path key is
        // dropped from the panel's dictionary if it is present.
        SaveManager.Instance().DeleteSingleHistory(SaveManager.Instance().saveDataPack.currentSaveData,saveinfo.path);
        if (panel.AllMetaInfoDict.ContainsKey(saveinfo.path))
            panel.AllMetaInfoDict.Remove(saveinfo.path);//清理路径

        // SelectAnother receives this slot before the list is rebuilt with RefreshList(false).
        panel.SelectAnother(this);
        panel.RefreshList(false);
    }

    public void RenameButton()
    {
        UIManager.Instance().ShowPanel<HistoryRenamePanel>(FilePath.historyRenamePanel, UI_Layer.Overlay, (HistoryRenamePanel p) => { 
            // Passes the directory info, used for the timestamp, and the current name; OnRename
            // receives the result.
            p.Init(saveinfo.Info, saveinfo.name, OnRename);
        });
    }

    void OnRename(string rename)
    {
        // An empty result is ignored, so a rename cannot clear an existing name back to the time
        // string.
        if(rename.Length == 0)
        {
            return;
        }
        timeText.text = rename;
        saveinfo.name = rename;
        // The new name is stored in saveinfo and shown at once, then the panel's list is
        // refreshed.
        panel.RefreshList(false);
    }
}
