/*
 * A heading row in the mod settings list that shows a title and, when one is given, a hover
 * tooltip on it.
 */
using TMPro;

public class ModSettingTitle : BasePanel
{
    public TextMeshProUGUI nameText;

    protected override void Awake()
    {
        base.Awake();
        nameText = GetController<TextMeshProUGUI>("Title");
    }

    public void Init(string text, string tooltips)
    {
        nameText.text = text;

        if (!string.IsNullOrEmpty(tooltips))
        {
            nameText.GetComponent<HoverTipsProperty>().SetDes(tooltips, true);
        }
    }
}
