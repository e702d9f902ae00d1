using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// On a touch screen a tap only selects a clickable unit; this panel, set over the unit, shows the
/// unit's click ability (its icon and keyword) and runs it on Confirm. Cancel just closes.
/// </summary>
public class TouchIClickPanel : BasePanel
{
    private Image icon;
    private TextMeshProUGUI nameText;
    private UnityAction handle;

    protected override void Awake()
    {
        base.Awake();
        icon = GetController<Image>("Icon");
        nameText = GetController<TextMeshProUGUI>("Name");
    }

    /// <summary>target: the unit tapped; keyWordKey: the phrase naming its ability; handle: the click.</summary>
    public void Refresh(Transform target, Sprite sprite, string keyWordKey, UnityAction handle)
    {
        this.handle = handle;
        icon.sprite = sprite;
        nameText.text = LeanLocalization.GetTranslationText(keyWordKey);
        transform.position = target.position;
        Singleton<UIManager>.Instance().UIAreaLimit(this);
    }

    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            case "Confirm":
                Hide();
                handle?.Invoke();
                break;
            case "Cancel":
                Hide();
                break;
        }
    }
}
