/*
 * Shows one enemy phase as a clickable icon. Init picks the sprite and the localized hover tip
 * from the enemy type, and stores the index and callback. A click passes that index back through
 * the callback. The dot GameObject is shown by SetSelected and hidden by SetNormal.
 */
using System;
using UnityEngine;
using  UnityEngine.UI;

public class EnemyPhaseForCusMod : MonoBehaviour
{
    public Image image;
    public GameObject dot;
    public ButtonExtension buttonExtension;

    private Action<int> selectAction;
    public int index;
    
    private void Awake()
    {
        // The click handler is wired once in Awake. A click before Init does nothing, because
        // selectAction is still null.
        buttonExtension.AddOnClick(Click);
    }

    private void Click()
    {
        if (selectAction != null)
        {
            selectAction(index);
        }
    }

    public void Init(EnemyType enemyType,int index,Action<int> selectAction)
    {
        this.selectAction = selectAction;
        this.index = index;
        // If the enemy type matches none of the three cases, id stays null, the sprite is left as
        // it was, and null is passed to the translation lookup.
        string id = null;
        switch (enemyType)
        {
            case EnemyType.Nomal:
                id = $"WantedPanel/Danger/Low";
                image.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "enemy_minion");
                break;
            case EnemyType.Elite:
                id = $"WantedPanel/Danger/Mid";
                image.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "enemy_elite");
                break;
            case EnemyType.Boss:
                id = $"WantedPanel/Danger/High";
                image.sprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "enemy_boss");
                break;
        }
        // Passes the localized danger text to the HoverTipsProperty that must sit on this same
        // GameObject.
        GetComponent<HoverTipsProperty>().SetDes(Lean.Localization.LeanLocalization.GetTranslationText(id),true);
    }

    public void SetNormal()
    {
        dot.SetActive(false);
    }

    public void SetSelected()
    {
        dot.SetActive(true);
    }
}
