using TMPro;

/// <summary>
/// The game's dropdown: a TMP_Dropdown that UI code finds by this type. Options, value and
/// onValueChanged are the dropdown's own.
/// </summary>
public class DropDownTMPExtension : TMP_Dropdown
{
}
