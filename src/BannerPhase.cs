/*
 * Drives one enemy marker on a banner. Init picks the icon sprite and the tooltip text from the
 * enemy's type and sets a final flag from its ID. SetNormal, SetDefeated and SetBattle then
 * recolor the image and the dot, using the _final colors when that flag is set and the regular
 * colors otherwise. Only SetBattle shows the dot and runs the color yoyo; the other two hide the
 * dot and stop the yoyo.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerPhase : MonoBehaviour
{
    public Image image;
    public Color normalColor;
    public Color defeatedColor;
    public Color battleColor;
    public Color battleColorYoyo;
    public Color normalColor_final;
    public Color defeatedColor_final;
    public Color battleColor_final;
    public Color battleColorYoyo_final;
    /// <summary>
    /// Set by Init from the enemy ID and read by every Set method to choose the color set.
    /// </summary>
    public bool final;

    public ImageYoyo imageYoyo;
    public Image dot;

    public SelectableExtension selectableExtension;
    public Color dotColor;
    public Color dotColor_final;


    public void Init(Tool.Database.DataEnemyShip dataEnemy)
    {
        // ID 999 alone marks the final enemy, so Init must run before the Set methods for the
        // final colors to apply.
        if (dataEnemy.ID == 999)
        {
            final = true;
        }
        else
        {
            final = false;
        }

        // A type outside the three cases leaves danger null and the sprite unchanged. When final
        // is set, the final key replaces whichever danger key was picked.
        string danger = null;
        switch ((EnemyType)dataEnemy.EnemyType)
        {
            case EnemyType.Nomal:
                danger = "WantedPanel/Danger/Low";
                image.sprite =
                    Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "enemy_minion");
                break;
            case EnemyType.Elite:
                danger = "WantedPanel/Danger/Mid";
                image.sprite =
                    Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "enemy_elite");
                break;
            case EnemyType.Boss:
                danger = "WantedPanel/Danger/High";
                image.sprite =
                    Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.iconCommon + "enemy_boss");
                break;
        }

        if (final)
        {
            danger = "WantedPanel/Danger/Final";
        }

        // The tooltip text is three translated lines: danger level, enemy name and pilot name.
        selectableExtension.SetDes(
            Lean.Localization.LeanLocalization.GetTranslationText(danger) + "\n" +
            Lean.Localization.LeanLocalization.GetTranslationText(dataEnemy.Name) + "\n" +
            Lean.Localization.LeanLocalization.GetTranslationText(dataEnemy.PilotName), true);
    }

    public void SetNormal()
    {
        dot.gameObject.SetActive(false);
        imageYoyo.enabled = false;
        if (final)
        {
            image.color = normalColor_final;
            dot.color = dotColor_final;
        }
        else
        {
            image.color = normalColor;
            dot.color = dotColor;
        }
    }

    public void SetDefeated()
    {
        dot.gameObject.SetActive(false);
        imageYoyo.enabled = false;
        if (final)
        {
            image.color = defeatedColor_final;
            dot.color = dotColor_final;
        }
        else
        {
            image.color = defeatedColor;
            dot.color = dotColor;
        }
    }

    public void SetBattle()
    {
        dot.gameObject.SetActive(true);
        if (final)
        {
            image.color = battleColor_final;
            imageYoyo.startColor = battleColor_final;
            imageYoyo.endColor = battleColorYoyo_final;
            dot.color = dotColor_final;
        }
        else
        {
            image.color = battleColor;
            imageYoyo.startColor = battleColor;
            imageYoyo.endColor = battleColorYoyo;
            dot.color = dotColor;
        }

        // Turning the component off and then on makes Unity run its OnDisable and OnEnable again,
        // even when it was already enabled, so its enable handling reruns with the colors just
        // assigned.
        imageYoyo.enabled = false;
        imageYoyo.enabled = true;
        Singleton<UIManager>.Instance().ImageEffect(image);
    }
}
