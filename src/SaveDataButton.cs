/*
 * Shows one save slot in either a filled or an empty state. The three-argument Refresh shows the
 * name, play time and level through localized format strings, along with the rename and delete
 * controls. The parameterless Refresh hides all of those and shows only the empty marker.
 */
using Utils;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SaveDataButton : MonoBehaviour
{
    public TextMeshProUGUI saveDataName;
    public TextMeshProUGUI playTime;
    public TextMeshProUGUI totalLV;

    public GameObject rename;
    public GameObject del;
    public GameObject empty;

    public void Refresh(string dataName, string time, int lv)
    {
        saveDataName.gameObject.SetActive(true);
        playTime.gameObject.SetActive(true);
        totalLV.gameObject.SetActive(true);

        rename.SetActive(true);
        del.SetActive(true);

        saveDataName.text = dataName;
        // The play time arrives already formatted as a string and fills the {0} slot of the
        // localized template.
        playTime.text = string.Format(LeanLocalization.GetTranslationText("SaveDataPanel/PlayTime"), time);
        totalLV.text = string.Format(LeanLocalization.GetTranslationText("SaveDataPanel/LV"), lv.ToString());
        empty.SetActive(false);
    }

    public void Refresh()
    {
        saveDataName.gameObject.SetActive(false);
        playTime.gameObject.SetActive(false);
        totalLV.gameObject.SetActive(false);

        rename.SetActive(false);
        del.SetActive(false);

        empty.SetActive(true);
    }
}
