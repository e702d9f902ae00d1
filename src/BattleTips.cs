/*
 * Shows a short battle tip: Refresh with text activates it, sets the text, caches child components
 * on first use, then fades it out after the given seconds during battle or hides it immediately
 * outside battle.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleTips : BasePanel,IHideIgnore
{
    public TextMeshProUGUI desText;

    Image background;

    UIAAHideController hideController;

    public void Refresh(string tipDes,float time = 2)
    {
        gameObject.SetActive(true);
        if (desText == null)
        {
            desText = GetComponentInChildren<TextMeshProUGUI>();
        }
        desText.text = tipDes;
        if (background == null)
        {
            background = GetComponentInChildren<Image>();
        }
        if (hideController == null)
        {
            hideController = GetComponent<UIAAHideController>();
        }

        if (Singleton<BattleManager>.Instance().inBattle)
        {
            Invoke("Fade", time);
        }
        else
        { 
            Hide();
        }
    }

    /// <summary>
    /// Reschedules the fade for the current text; without an earlier Refresh(string),
    /// hideController is unset and Fade falls back to Hide.
    /// </summary>
    public void Refresh(float time = 2f)
    {

        if (Singleton<BattleManager>.Instance().inBattle)
        {
            Invoke("Fade", time);
        }
        else
        { 
            Hide(); 
        }
    }

    private void Fade()
    {
        if(hideController != null)
        {
            hideController.Hide();
        }
        else
        {
            Hide();
        }
    }
}
