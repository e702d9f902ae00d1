using UnityEngine.UI;

/// <summary>
/// The game's slider: a Slider that plays clickSound (a path under FilePath.sound) each time its
/// value changes with notification, by pointer, gamepad or code. Code that sets the value from
/// data clears clickSound around the change; SetValueWithoutNotify is silent.
/// </summary>
public class SliderExtension : Slider
{
    public string clickSound;

    protected override void Set(float input, bool sendCallback)
    {
        float before = m_Value;
        base.Set(input, sendCallback);
        if (sendCallback && m_Value != before && !string.IsNullOrEmpty(clickSound))
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + clickSound);
        }
    }
}
