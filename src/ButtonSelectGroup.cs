using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of buttons of which one is marked selected (tabs, a ship choice). The members are the
/// ButtonSelectGroupMembers under the group, in hierarchy order. A member is selected by itself,
/// by its index or by its object's name; selecting one clears the others' marks.
/// </summary>
public class ButtonSelectGroup : MonoBehaviour
{
    public List<ButtonSelectGroupMember> buttonSelectGroupMembers = new List<ButtonSelectGroupMember>();

    protected ButtonSelectGroupMember current;

    protected virtual void Awake()
    {
        if (buttonSelectGroupMembers.Count == 0)
        {
            CollectMembers();
        }
    }

    /// <summary>
    /// The members under the group, inactive ones included.
    /// </summary>
    protected void CollectMembers()
    {
        buttonSelectGroupMembers.Clear();
        buttonSelectGroupMembers.AddRange(GetComponentsInChildren<ButtonSelectGroupMember>(true));
    }

    /// <summary>
    /// Selects the member; null clears the selection.
    /// </summary>
    public virtual void SetSelected(ButtonSelectGroupMember member)
    {
        current = member;
        foreach (ButtonSelectGroupMember item in buttonSelectGroupMembers)
        {
            if (item != null)
            {
                item.SetSelected(item == member);
            }
        }
    }

    public void SetSelected(int index)
    {
        SetSelected(buttonSelectGroupMembers[index]);
    }

    /// <summary>
    /// Selects the member whose object has this name (tabs named after their buttons).
    /// </summary>
    public void SetSelected(string memberName)
    {
        SetSelected(buttonSelectGroupMembers.Find(item => item != null && item.gameObject.name == memberName));
    }

    public ButtonSelectGroupMember GetCurrentSelect()
    {
        return current;
    }
}
