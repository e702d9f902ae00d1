/*
 * Tracks which of three power colors (White, Blue and Purple) have been loaded onto its unit,
 * shows the current combination as a sprite, and fires the skill's tri-color effect once all three
 * are set. It keeps two parallel state sets, a live one and a preview one, and each live method
 * has a mirror with a Preview suffix. When power is loaded onto this unit, OnPowerLoadedAfterOver
 * passes the power's colors to SetColorState. SetColorState marks each new color, calls
 * TriColorHandler after each one, and redraws the icon with RefreshImage. PreviewStart copies live
 * state into preview state, and PreviewEndOver redraws the icon from live state without animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Buff_TriColor : Buff, IPowerLoadedAfterOver
{
    /// <summary>
    /// There is one sprite for each combination of set colors except all three. When all three are
    /// set, RefreshImage leaves the current sprite as it is.
    /// </summary>
    private Sprite tri_null;
    private Sprite tri_white;
    private Sprite tri_blue;
    private Sprite tri_purple;
    private Sprite tri_white_blue;
    private Sprite tri_white_purple;
    private Sprite tri_blue_purple;

    /// <summary>
    /// Holds the sprite shown before the latest RefreshImage, so the tween plays only when the
    /// sprite actually changes.
    /// </summary>
    private Sprite old;

    /// <summary>
    /// All three colors must be keys before SetColorState or RefreshImage index into this
    /// dictionary, or the indexer throws KeyNotFoundException. InitData adds them.
    /// </summary>
    public Dictionary<PowerColor, bool> colorStates = new Dictionary<PowerColor, bool>();
    public Dictionary<PowerColor, bool> colorStatesPreview= new Dictionary<PowerColor, bool>();

    /// <summary>
    /// hasColor and trigger are scratch values that both batch SetColorState overloads reset at the
    /// start of each call. The live and preview paths share them.
    /// </summary>
    private bool hasColor;
    private bool trigger;
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        // InitSprite must run before CreateExhibitController, because that call passes tri_null as
        // the starting sprite.
        InitSprite();
        CreateExhibitController();
    }
    private void InitSprite()
    {
        keyWordString = "KeyWord/TriColor";

        tri_null = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_tricolor_0");
        tri_white =Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_tricolor_1");
        tri_blue = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_tricolor_2");
        tri_purple = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_tricolor_3");
        tri_white_blue = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_tricolor_12");
        tri_white_purple = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_tricolor_13");
        tri_blue_purple = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_tricolor_23");
    }
    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        InitSprite();
        CreateExhibitController();
    }
    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(tri_null);
    }
    protected override void PreviewStart()
    {
        base.PreviewStart();
        // Preview starts from the current live state. The indexer setter adds a key if it is
        // missing, so this works even on an empty preview dictionary.
        foreach(KeyValuePair<PowerColor,bool> k in colorStates)
        {
            colorStatesPreview[k.Key] = k.Value;
        }
    }
    protected override void InitData()
    {
        base.InitData();
        showNum = false;
        // The Clear is needed because Add throws on a key that already exists, for example when
        // InitData runs a second time.
        colorStates.Clear();
        colorStates.Add(PowerColor.White, false);
        colorStates.Add(PowerColor.Blue, false);
        colorStates.Add(PowerColor.Purple, false);
    }
    protected override void InitDataPreview()
    {
        base.InitDataPreview();
        showNum = false;
        colorStatesPreview.Clear();
        colorStatesPreview.Add(PowerColor.White, false);
        colorStatesPreview.Add(PowerColor.Blue, false);
        colorStatesPreview.Add(PowerColor.Purple, false);
    }
    /// <summary>
    /// Returns true only if the color was not yet set. A color that is already set changes nothing
    /// and skips the redraw.
    /// </summary>
    public bool SetColorState(PowerColor powerColor)
    {
        if (!colorStates[powerColor])
        {
            colorStates[powerColor] = true;
            // TriColorHandler may reset all three flags, so the redraw shows the state after any
            // trigger. Example: White and Blue are set and Purple arrives, so the handler fires,
            // clears everything, and tri_null is shown.
            TriColorHandler();
            RefreshImage(colorStates);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets every color in the list that is not set yet. Colors that are already set are deferred,
    /// and they are reapplied only if a trigger cleared the state during this call. Example: with
    /// White set, the batch [White, Blue, Purple] defers White, sets Blue, then sets Purple, which
    /// triggers and resets; White is then set again. The return value reflects only the first pass.
    /// A duplicate in the list is deferred the same way.
    /// </summary>
    public bool SetColorState(PowerColors powerColors)
    {
        hasColor = false;
        trigger = false;
        List<PowerColor> colors = new List<PowerColor>();
        foreach (PowerColor p in powerColors.colorList)
        {
            if (!colorStates[p])
            {
                colorStates[p] = true;
                if (TriColorHandler())
                {
                    trigger = true;
                }
                RefreshImage(colorStates);
                hasColor = true;
            }
            else
            {
                colors.Add(p);
            }
        }

        // The deferred colors use the single-color overload, which does not touch hasColor or
        // trigger.
        if(trigger && colors.Count>0)
        {
            foreach(PowerColor p in colors)
            {
                SetColorState(p);
            }
        }

        return hasColor;
    }

    public bool SetColorStatePreview(PowerColor powerColor)
    {
        if (!colorStatesPreview[powerColor])
        {
            colorStatesPreview[powerColor] = true;
            TriColorHandlerPreview();
            RefreshImage(colorStatesPreview);
            return true;
        }
        return false;
    }
    /// <summary>
    /// This is the preview mirror of the batch overload above, working on colorStatesPreview and
    /// TriColorHandlerPreview.
    /// </summary>
    public bool SetColorStatePreview(PowerColors powerColors)
    {
        hasColor = false;
        trigger = false;
        List<PowerColor> colors = new List<PowerColor>();
        foreach (PowerColor p in powerColors.colorList)
        {
            if (!colorStatesPreview[p])
            {
                colorStatesPreview[p] = true;
                if (TriColorHandlerPreview())
                {
                    trigger = true;
                }
                RefreshImage(colorStatesPreview);
                hasColor = true;
            }
            else
            {
                colors.Add(p);
            }
        }

        if (trigger && colors.Count > 0)
        {
            foreach (PowerColor p in colors)
            {
                SetColorStatePreview(p);
            }
        }

        return hasColor;
    }

    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        // Power loaded onto other units is ignored.
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // The triColor event is raised only when at least one color was newly set, not when every
        // color in the power was already present.
        if (SetColorState(powerData.GetFromPowerColors()))
        {
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, PowerData>(EventName.triColor, shipUnitController, powerData);
        }
    }

    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (SetColorStatePreview(powerData.GetFromPowerColors()))
        {
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, PowerData>(EventName.triColorPreview, shipUnitController, powerData);
        }
    }


    /// <summary>
    /// Returns false unless every entry in colorStates is true. The unit's skill must implement
    /// ITriColor; otherwise the as-cast yields null and the call throws.
    /// </summary>
    public bool TriColorHandler()
    {
        foreach (KeyValuePair<PowerColor,bool> k in colorStates)
        {
            if (!k.Value)
            {
                return false;
            }
        }
        (shipUnitController.skill as ITriColor).OnTriColor();
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.triColorTrigger, shipUnitController);
        // The reset happens after the event is raised, so listeners of triColorTrigger still see
        // all three flags as true.
        colorStates[PowerColor.White] = false;
        colorStates[PowerColor.Blue] = false;
        colorStates[PowerColor.Purple] = false;
        return true;
    }

    public bool TriColorHandlerPreview()
    {
        foreach (KeyValuePair<PowerColor, bool> k in colorStatesPreview)
        {
            if (!k.Value)
            {
                return false;
            }
        }
        (shipUnitController.skill as ITriColor).OnTriColorPreview();
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.triColorTriggerPreview, shipUnitController);
        colorStatesPreview[PowerColor.White] = false;
        colorStatesPreview[PowerColor.Blue] = false;
        colorStatesPreview[PowerColor.Purple] = false;
        return true;
    }

    /// <summary>
    /// Ending a preview redraws the icon from live state with ani set to false, so the icon snaps
    /// back without playing the tween.
    /// </summary>
    protected override void PreviewEndOver()
    {
        base.PreviewEndOver();
        RefreshImage(colorStates,false);
    }

    /// <summary>
    /// Picks the sprite that matches the exact combination of set flags. With all three true, no
    /// branch matches and the sprite is left unchanged. The tween plays only when ani is true and
    /// the sprite differs from the previous one.
    /// </summary>
    public void RefreshImage(Dictionary<PowerColor, bool> dic,bool ani=true)
    {
        old = exhibitController.image.sprite;
        if (!dic[PowerColor.White]&&!dic[PowerColor.Blue]&&!dic[PowerColor.Purple])
        {
            exhibitController.image.sprite = tri_null;
        }
        else if (dic[PowerColor.White] && !dic[PowerColor.Blue] && !dic[PowerColor.Purple])
        {
            exhibitController.image.sprite = tri_white;
        }
        else if (!dic[PowerColor.White] && dic[PowerColor.Blue] && !dic[PowerColor.Purple])
        {
            exhibitController.image.sprite = tri_blue;
        }
        else if (!dic[PowerColor.White] && !dic[PowerColor.Blue] && dic[PowerColor.Purple])
        {
            exhibitController.image.sprite = tri_purple;
        }
        else if (dic[PowerColor.White] && dic[PowerColor.Blue] && !dic[PowerColor.Purple])
        {
            exhibitController.image.sprite = tri_white_blue;
        }
        else if (dic[PowerColor.White] && !dic[PowerColor.Blue] && dic[PowerColor.Purple])
        {
            exhibitController.image.sprite = tri_white_purple;
        }
        else if (!dic[PowerColor.White] && dic[PowerColor.Blue] && dic[PowerColor.Purple])
        {
            exhibitController.image.sprite = tri_blue_purple;
        }
        if (old != exhibitController.image.sprite && ani)
        {
            exhibitController.AniTween();
        }
    }
    /// <summary>
    /// src must be a Buff_TriColor. Each key from src is added or overwritten here, and keys found
    /// only in this instance keep their values.
    /// </summary>
    public override void CopyValue(Buff src)
    {
        base.CopyValue(src);
        foreach (KeyValuePair<PowerColor,bool > k in (src as Buff_TriColor).colorStates)
        {
            if (!colorStates.ContainsKey(k.Key))
            {
                colorStates.Add(k.Key, k.Value);
            }
            else
            {
                colorStates[k.Key] = k.Value;
            }
        }

        foreach (KeyValuePair<PowerColor, bool> k in (src as Buff_TriColor).colorStatesPreview)
        {
            if (!colorStatesPreview.ContainsKey(k.Key))
            {
                colorStatesPreview.Add(k.Key, k.Value);
            }
            else
            {
                colorStatesPreview[k.Key] = k.Value;
            }
        }
    }

    /// <summary>
    /// showNum is false for this buff, so refreshing the number instead redraws the color icon from
    /// live state.
    /// </summary>
    public override void RefreshNum()
    {
        RefreshImage(colorStates);
    }
    
}
