/*
 * On each enable, fills the TextMeshPro label with the Lean Localization text for lean, with args
 * substituted as {0}, {1} and so on.
 */
using Lean.Localization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class LeanArgReplace : MonoBehaviour
{
    public string lean;
    TextMeshProUGUI text;
    public List<string> args = new List<string>();
    void Awake() {
        text = GetComponent<TextMeshProUGUI>();
    }

    void OnEnable()
    {
        text.text = string.Format(LeanLocalization.GetTranslationText(lean), args.ToArray());
    }
}
