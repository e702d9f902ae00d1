/*
 * Fills a wanted-poster card. Init shows either the given enemy's pilot, ship and icon, or "???"
 * placeholders when no enemy is given. Enemy ID 999 gets purple text and finalSprite; every other
 * case restores the colours and background captured in Awake, so Awake has to run before Init. The
 * check mark is hidden on each Init, and StartAni shows it only if that Init was called with ani
 * true.
 */
using Lean.Localization;
using Mods;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class ProcessOverEenemyWanted : MonoBehaviour
{
    public GameObject wanted_check;
    public TextMeshProUGUI wanted_pilot;
    public TextMeshProUGUI wanted_ship;
    public TextMeshProUGUI wanted_imageText;
    public TextMeshProUGUI wanted_title;
    public Image wanted_image_Icon;
    public Image background;

    public Sprite finalSprite;

    /// <summary>
    /// Set by Init and read by StartAni.
    /// </summary>
    private bool wanted_Ani;

    private VertexGradient _vertexGradient;
    private Color _top;
    private Color _shipColor;
    private Sprite _background;
    
    private void Awake()
    {
        // Scene defaults, restored by Init so a card reused after the purple ID-999 styling
        // returns to normal.
        _vertexGradient = wanted_title.colorGradient;
        _top = wanted_pilot.color;
        _shipColor = wanted_ship.color;
        _background = background.sprite;
    }

    public void Init(bool ani, DataEnemyShip dataEnemy = null)
    {
        wanted_Ani = ani;
        wanted_check.SetActive(false);
        if (dataEnemy != null)
        {
            wanted_pilot.text = LeanLocalization.GetTranslationText(dataEnemy.PilotName);
            wanted_ship.text = LeanLocalization.GetTranslationText(dataEnemy.Name);
            wanted_imageText.gameObject.SetActive(false);

            // Icon lookup falls back in order: "<Image>_icon" under the wanted sprite folder, then
            // Image with every "." replaced by "_icon." (so "a.png" becomes "a_icon.png"), then
            // Image itself. If all three return null, the icon is disabled.
            wanted_image_Icon.sprite = ModUtils.LoadSprite(dataEnemy.modID, dataEnemy.Image + "_icon", FilePath.spriteWanted);
            if (wanted_image_Icon.sprite == null)
            {
                wanted_image_Icon.sprite = ModUtils.LoadSprite(dataEnemy.modID, dataEnemy.Image.Replace(".", "_icon."));
            }
            if (wanted_image_Icon.sprite == null)
            {
                wanted_image_Icon.sprite = ModUtils.LoadSprite(dataEnemy.modID, dataEnemy.Image);
            }
            if (wanted_image_Icon.sprite == null)
            {
                wanted_image_Icon.enabled = false;
            }
            else
            {
                wanted_image_Icon.enabled = true;
            }

            if (dataEnemy.ID == 999)//最终海盗事件修改颜色
            {
                var purple = Utils.UtilsClass.GetColor255(234f, 204f, 255f);
                var deepPurple = Utils.UtilsClass.GetColor255(213, 153, 255);
                // The purple colour is used for the top two vertices of the title gradient and the
                // deep purple for the bottom two.
                wanted_title.colorGradient = new VertexGradient(purple, purple, deepPurple, deepPurple);
                wanted_pilot.color = purple;
                wanted_ship.color = purple;
                background.sprite = finalSprite;
            }
            else
            {
                wanted_title.colorGradient = _vertexGradient;
                wanted_pilot.color = _top;
                wanted_ship.color = _shipColor;
                background.sprite = _background;
            }
        }
        else
        {
            // No enemy: default styling, "???" names, the image text shown and no icon.
            wanted_title.colorGradient = _vertexGradient;
            wanted_pilot.color = _top;
            wanted_ship.color = _shipColor;
            background.sprite = _background;
            wanted_pilot.text = "???";
            wanted_ship.text = "???";
            wanted_imageText.gameObject.SetActive(true);
            wanted_image_Icon.enabled = false;
        }
    }

    public void StartAni()
    {
        if (wanted_Ani)
        {
            wanted_check.SetActive(true);
        }
    }
}
