using TMPro;
using UnityEngine.Events;

/// <summary>
/// Enters the seed of a new run: the field starts with the current seed, Confirm hands the text
/// to the ship select panel (which cleans it; an empty one clears the seed), Cancel keeps it.
/// </summary>
public class SetSeedPanel : BasePanel
{
    private TMP_InputField input;
    private UnityAction<string> callback;

    protected override void Awake()
    {
        base.Awake();
        input = GetController<TMP_InputField>("Input");
    }

    public void Init(string seed, UnityAction<string> callback)
    {
        this.callback = callback;
        input.text = seed == null ? "" : seed;
    }

    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            case "Confirm":
                Hide();
                callback?.Invoke(input.text);
                break;
            case "Cancel":
                Hide();
                break;
        }
    }
}
