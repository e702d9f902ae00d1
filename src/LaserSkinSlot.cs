/*
 * One entry in the laser skin list: it shows the localized skin name, a selection marker and, when
 * locked, the required level, and passes its skin to the panel's callback when tapped. Refresh
 * must run before Click, since it supplies both the skin and the callback.
 */
using System;
using DG.Tweening;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LaserSkinSlot : MonoBehaviour
{
    public TextMeshProUGUI skinName;
    public GameObject selected;
    public ButtonExtension buttonExtension;
    public GameObject unlockObj;
    public TextMeshProUGUI unlockText;

    private Vector3 initPos;
    private System.Action<Tool.Database.DataLaserSkin> action;
    public Tool.Database.DataLaserSkin dataLaserSkin;

    void Awake()
    {
        buttonExtension.AddOnClick(Click);
        // The starting label position is stored so locked slots can return the name to it after
        // unlocked ones centre it.
        initPos = skinName.transform.localPosition;
    }

    public void Click()
    {
        action.Invoke(dataLaserSkin);
    }

    public void Refresh(Tool.Database.DataLaserSkin dataLaserSkin, System.Action<Tool.Database.DataLaserSkin> action, bool unlock)
    {
        this.dataLaserSkin = dataLaserSkin;
        this.action = action;

        // A null skin hides the slot, though the callback is still stored.
        if (dataLaserSkin == null)
        {
            gameObject.SetActive(false);
            return;
        }
        skinName.text = LeanLocalization.GetTranslationText(dataLaserSkin.Name);
        if (unlock)
        {
            // Unlocked skins centre the name and hide the lock overlay; locked ones restore the
            // stored position and show the required level.
            skinName.transform.localPosition = Vector3.zero;
            unlockObj.SetActive(false);
        }
        else
        {
            skinName.transform.localPosition = initPos;
            unlockObj.SetActive(true);
            unlockText.text = "LV:" + dataLaserSkin.UnlockLv;
        }
    }
}
