/*
 * Loads one of three themed sets of power sprites into static fields, then applies them to UI
 * images according to a power's color combination. SetVisual is the entry point: on first use it
 * calls LoadSprite, which picks the theme from the system value flags and also sets the material
 * name prefix in path. Each call then maps the combination flag to an effect sprite, a frame
 * sprite, an optional light color and a material chosen by appending a random number to path.
 * Every caller shares these static fields, so the theme picked by the first load stays in place
 * until LoadSprite is called again.
 */
using UnityEngine.UI;
using UnityEngine.Rendering.Universal;
using Utils;

public class PowerVisual 
{
    /// <summary>
    /// Cached sprites that are shared by all callers. Each single color and each mixed combination
    /// has an effect sprite for the image and a frame sprite. emptyPower is used for both image and
    /// frame when no color applies. The fields for combinations that include purple are loaded from
    /// assets whose names say orange.
    /// </summary>
    public static UnityEngine.Sprite emptyPower, whiteEffectPower, blueEffectPower, purpleEffectPower, whitePowerFrame, bluePowerFrame, purplePowerFrame,
        blueWhiteEffectPower, purpleWhiteEffectPower, purpleBlueEffectPower, purpleBlueWhiteEffectPower, blueWhitePowerFrame, purpleWhitePowerFrame,
        purpleBluePowerFrame, purpleBlueWhitePowerFrame;
    /// <summary>
    /// Prefix of the material name for the theme that was loaded last. SetVisual appends a random
    /// number to it for every colored case.
    /// </summary>
    public static string path;
    /// <summary>
    /// Sets all fifteen sprite fields and path from a single theme, so the cached sprites and the
    /// material prefix always belong to the same theme. Calling it again after the system value
    /// flags change swaps the theme for every later SetVisual call.
    /// </summary>
    public static void LoadSprite()
    {
        // The flags are checked in order, so useCatPower wins when both it and useCatPawPower are
        // true.
        if (Define.systemValue.useCatPower)
        {
            emptyPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_point_frame");
            whiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_grey");
            blueEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_blue");
            purpleEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_purple");
            whitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_grey_light");
            bluePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_blue_light");
            purplePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_purple_light");
            blueWhiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_blue_white");
            purpleWhiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_orange_white");
            purpleBlueEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_orange_blue");
            purpleBlueWhiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_all");
            blueWhitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_blue_white_light");
            purpleWhitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_orange_white_light");
            purpleBluePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_orange_blue_light");
            purpleBlueWhitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_cat_all_light");
            // The theme's material prefix is set together with its sprites, which keeps the
            // material chosen in SetVisual matched to the sprite set.
            path = FilePath.powerCat;
        }
        else if (Define.systemValue.useCatPawPower)
        {
            // Same layout as the cat branch, with claw asset names and the cat paw material
            // prefix.
            emptyPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_point_frame");
            whiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_grey");
            blueEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_blue");
            purpleEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_purple");
            whitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_grey_light");
            bluePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_blue_light");
            purplePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_purple_light");
            blueWhiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_blue_white");
            purpleWhiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_orange_white");
            purpleBlueEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_orange_blue");
            purpleBlueWhiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_all");
            blueWhitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_blue_white_light");
            purpleWhitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_orange_white_light");
            purpleBluePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_orange_blue_light");
            purpleBlueWhitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_claw_all_light");
            path = FilePath.powerCatPaw;
        }
        else
        {
            // Fallback theme when neither flag is set. Its asset names carry no theme word.
            emptyPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_point_frame");
            whiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_grey");
            blueEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_blue");
            purpleEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_purple");
            whitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_grey_light");
            bluePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_blue_light");
            purplePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_purple_light");
            blueWhiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_blue_white");
            purpleWhiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_orange_white");
            purpleBlueEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_orange_blue");
            purpleBlueWhiteEffectPower = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_all");
            blueWhitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_blue_white_light");
            purpleWhitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_orange_white_light");
            purpleBluePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_orange_blue_light");
            purpleBlueWhitePowerFrame = Singleton<ResourcesManager>.Instance().Load<UnityEngine.Sprite>(FilePath.spriteCommon + "power_all_light");
            // Plain power material prefix for the fallback theme.
            path = FilePath.power;
        }
    }

    /// <summary>
    /// Applies the visuals for powerColors to the given image and frame. lightPower is optional;
    /// when it is null, only the image and frame are changed.
    /// </summary>
    public static void SetVisual(UnityEngine.UI.Image image, UnityEngine.UI.Image frame, PowerColors powerColors, Light2D lightPower = null)
    {
        // Lazy loading. whiteEffectPower serves as the marker that a load has run, because
        // LoadSprite assigns all the fields together in each branch.
        if (whiteEffectPower == null)
            LoadSprite();


        // The flag that GetPowerColorsFlag returns for the combination selects the case. Any flag
        // without its own case falls through to default.
        switch (powerColors.GetPowerColorsFlag())
        {
            case PowerColorsFlag.White:
                {
                    // The image gets the effect sprite and the frame gets the matching light
                    // sprite.
                    image.sprite = whiteEffectPower;
                    frame.sprite = whitePowerFrame;
                    if (lightPower != null)
                        lightPower.color = RareColor.loadWhite;
                    // Each call picks a random material variant. For example, if SystemRandom(0,
                    // 6) returns 3, the material name is path followed by "3". This means repeated
                    // calls on the same image can give different materials.
                    image.material = Materials.GetMaterial(path + Utils.UtilsClass.SystemRandom(0, 6).ToString());
                    break;
                }
            case PowerColorsFlag.Blue:
                {
                    image.sprite = blueEffectPower;
                    frame.sprite = bluePowerFrame;
                    if (lightPower != null)
                        lightPower.color = RareColor.loadBlue;
                    image.material = Materials.GetMaterial(path + Utils.UtilsClass.SystemRandom(0, 6).ToString());
                    break;
                }
            case PowerColorsFlag.Purple:
                {
                    image.sprite = purpleEffectPower;
                    frame.sprite = purplePowerFrame;
                    if (lightPower != null)
                        lightPower.color = RareColor.loadPurple;
                    image.material = Materials.GetMaterial(path + Utils.UtilsClass.SystemRandom(0, 6).ToString());
                    break;
                }
            // For mixed combinations, the light follows the color that ranks highest here.
            // BlueWhite gets blue, and every combination that includes purple gets purple.
            case PowerColorsFlag.BlueWhite:
                {
                    image.sprite = blueWhiteEffectPower;
                    frame.sprite = blueWhitePowerFrame;
                    if (lightPower != null)
                        lightPower.color = RareColor.loadBlue;
                    image.material = Materials.GetMaterial(path + Utils.UtilsClass.SystemRandom(0, 6).ToString());
                    break;
                }
            case PowerColorsFlag.PurpleWhite:
                {
                    image.sprite = purpleWhiteEffectPower;
                    frame.sprite = purpleWhitePowerFrame;
                    // PurpleWhite uses the purple light, not a blend of the two colors.
                    if (lightPower != null)
                        lightPower.color = RareColor.loadPurple;
                    image.material = Materials.GetMaterial(path + Utils.UtilsClass.SystemRandom(0, 6).ToString());
                    break;
                }
            case PowerColorsFlag.PurpleBlue:
                {
                    image.sprite = purpleBlueEffectPower;
                    frame.sprite = purpleBluePowerFrame;
                    // PurpleBlue also uses the purple light, matching the other combinations that
                    // include purple.
                    if (lightPower != null)
                        lightPower.color = RareColor.loadPurple;
                    image.material = Materials.GetMaterial(path + Utils.UtilsClass.SystemRandom(0, 6).ToString());
                    break;
                }
            case PowerColorsFlag.PurpleBlueWhite:
                {
                    // The three-color sprites are the only ones loaded from the "all" assets.
                    image.sprite = purpleBlueWhiteEffectPower;
                    frame.sprite = purpleBlueWhitePowerFrame;
                    // Even with all three colors present, the light stays purple.
                    if (lightPower != null)
                        lightPower.color = RareColor.loadPurple;
                    image.material = Materials.GetMaterial(path + Utils.UtilsClass.SystemRandom(0, 6).ToString());
                    break;
                }
            // Reached when the flag matches none of the colored cases. The power is then drawn as
            // empty.
            default:
                {
                    image.sprite = emptyPower;
                    // The frame gets the same empty sprite as the image, so no colored frame is
                    // shown.
                    frame.sprite = emptyPower;
                    if (lightPower != null)
                        lightPower.color = RareColor.loadWhite;
                    // Uses the unlit material by its fixed name, with no random suffix, so empty
                    // powers all look the same whatever theme is loaded.
                    image.material = Materials.GetMaterial(FilePath.unlit);
                    break;
                }
        }
    }
}
