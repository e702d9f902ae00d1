/*
 * Marks the tutorial over and shows its content each time a treasure is added while the panel is
 * shown; the treasure argument is not read. A click closes it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_Treasure : TutorialBasePanel
{
    public GameObject content;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        content.gameObject.SetActive(false);
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, SetActive);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, SetActive);
    }

    private void SetActive(ItemTreasure itemTreasure)
    {
        // There is no visibility guard, so each added treasure repeats these steps.
        tutorial.SetOver();
        content.gameObject.SetActive(true);
        ReselectCurrentActive();
    }
}
