using UnityEngine;

/// <summary>
/// One button of a ButtonSelectGroup. Its selected object (a highlight frame) is shown while the
/// group has this member selected.
/// </summary>
public class ButtonSelectGroupMember : MonoBehaviour
{
    public GameObject selected;

    /// <summary>
    /// Shows or hides the selected mark; the group calls it.
    /// </summary>
    public void SetSelected(bool value)
    {
        if (selected != null)
        {
            selected.SetActive(value);
        }
    }
}
