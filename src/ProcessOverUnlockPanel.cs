/*
 * Init marks each listed ship unlocked in the current save data and builds one translated line per
 * ship, pilot and talent, in that order. Close hides the panel before it runs the stored callback.
 */
using System.Collections.Generic;
using Lean.Localization;
using TMPro;
using Tool.Database;
using UnityEngine.Events;

/// <summary>
/// Lists what a finished run unlocked (ships, pilots, talents) and unlocks the ships, whose
/// callers only collect them; Close runs the caller's callback.
/// </summary>
public class ProcessOverUnlockPanel : BasePanel
{
    private TextMeshProUGUI des;
    private UnityAction closeCallback;

    protected override void Awake()
    {
        base.Awake();
        des = GetController<TextMeshProUGUI>("Des");
    }

    public void Init(List<int> unlockShipIDs, List<DataPilot> dataPilots, List<DataTalent> dataTalents, UnityAction closeCallback = null)
    {
        this.closeCallback = closeCallback;
        List<string> lines = new List<string>();
        foreach (int shipID in unlockShipIDs)
        {
            // The unlock flag is set while the list is being built, so a ship is unlocked as soon
            // as Init runs, before Close is pressed.
            Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().GetSaveDataShip(shipID).unlock = true;
            lines.Add(LeanLocalization.GetTranslationText(DataShipManager.Instance().GetDataByID(shipID).Name));
        }
        foreach (DataPilot dataPilot in dataPilots)
        {
            lines.Add(LeanLocalization.GetTranslationText(dataPilot.PilotName));
        }
        foreach (DataTalent dataTalent in dataTalents)
        {
            lines.Add(LeanLocalization.GetTranslationText(dataTalent.Name));
        }
        // With all three lists empty the text is empty. For example, two ships and one talent give
        // three lines.
        des.text = string.Join("\n", lines);
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "Close")
        {
            Hide();
            // A panel opened without a callback only hides.
            closeCallback?.Invoke();
        }
    }
}
