using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base of every screen UIManager opens. Awake hooks the panel's buttons, toggles, sliders and
/// dropdowns to OnClick/OnValueChanged/OnSliderChanged/OnDropDownChanged with the control's object
/// name, and GetController finds a control among the children by that name.
/// </summary>
public class BasePanel : MonoBehaviour
{
    /// <summary>The controls already hooked, so one found again is not hooked twice.</summary>
    private HashSet<Component> hooked = new HashSet<Component>();

    protected CanvasGroup canvasGroup;
    /// <summary>A tween the panel runs for itself; subclasses keep theirs here to kill it on Hide.</summary>
    protected Tween tween;
    private Tween showTween;

    /// <summary>True from Show to Hide.</summary>
    public bool show;
    /// <summary>Gamepad focus goes to this panel's first control when it opens.</summary>
    public bool autoSelect = true;

    protected virtual void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        foreach (Button button in GetComponentsInChildren<Button>(true))
        {
            Hook(button);
        }
        foreach (Toggle toggle in GetComponentsInChildren<Toggle>(true))
        {
            Hook(toggle);
        }
        foreach (Slider slider in GetComponentsInChildren<Slider>(true))
        {
            Hook(slider);
        }
        foreach (TMP_Dropdown dropdown in GetComponentsInChildren<TMP_Dropdown>(true))
        {
            Hook(dropdown);
        }
    }

    /// <summary>
    /// The T on the child (or this object) named controllerName. On a child that has none, or
    /// with no child of that name, what the object makes of the ask (a prefab placeholder adds
    /// them); a control made this way is hooked like the ones Awake found.
    /// </summary>
    public T GetController<T>(string controllerName) where T : Component
    {
        Transform named = null;
        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            if (child.name != controllerName)
            {
                continue;
            }
            foreach (Component component in child.GetComponents<Component>())
            {
                if (component is T found)
                {
                    return found;
                }
            }
            if (named == null)
            {
                named = child;
            }
        }
        if (named == null)
        {
            named = transform.Find(controllerName);
        }
        if (named == null)
        {
            return null;
        }
        T control = named.GetComponent<T>();
        if (control != null)
        {
            Hook(control);
        }
        return control;
    }

    private void Hook(Component control)
    {
        if (!hooked.Add(control))
        {
            return;
        }
        string controlName = control.gameObject.name;
        if (control is Button button)
        {
            button.onClick.AddListener(() =>
            {
                OnClick(controlName);
            });
        }
        else if (control is Toggle toggle)
        {
            toggle.onValueChanged.AddListener((value) =>
            {
                OnValueChanged(controlName, value);
            });
        }
        else if (control is Slider slider)
        {
            slider.onValueChanged.AddListener((value) =>
            {
                OnSliderChanged(controlName, value);
            });
        }
        else if (control is TMP_Dropdown dropdown)
        {
            dropdown.onValueChanged.AddListener((value) =>
            {
                OnDropDownChanged(controlName, value);
            });
        }
    }

    /// <summary>Opens the panel: activates it, fades it in and offers it gamepad focus.</summary>
    public virtual void Show()
    {
        gameObject.SetActive(true);
        show = true;
        ShowAnim();
        Singleton<UIControllerManager>.Instance().CheckAutoSelectable(this);
        Singleton<UIControllerManager>.Instance().SignInSelectableBasePanel(this);
    }

    /// <summary>Fades the panel in from transparent.</summary>
    public virtual void ShowAnim()
    {
        showTween?.Kill();
        canvasGroup.alpha = 0;
        showTween = DOTween.To(() => canvasGroup.alpha, (value) => canvasGroup.alpha = value, 1f, 0.2f);
    }

    /// <summary>Closes the panel at once; it stays loaded for the next Show.</summary>
    public virtual void Hide()
    {
        show = false;
        showTween?.Kill();
        canvasGroup.alpha = 1;
        gameObject.SetActive(false);
        Singleton<UIControllerManager>.Instance().SignOutSelectableBasePanel(this);
    }

    /// <summary>Closes the panel now, with what a subclass's Hide adds; Hide here has no closing animation to skip.</summary>
    public void HideImmediately()
    {
        Hide();
    }

    /// <summary>Forgets what the panel holds from a run; UIManager.ClearAllPanel calls it.</summary>
    public virtual void ClearData()
    {
    }

    protected virtual void OnClick(string btnName)
    {
    }

    protected virtual void OnValueChanged(string toggleName, bool value)
    {
    }

    protected virtual void OnSliderChanged(string sliderName, float value)
    {
    }

    protected virtual void OnDropDownChanged(string dropDownName, int value)
    {
    }
}
