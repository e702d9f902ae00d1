using TMPro;
using UnityEngine;

/// <summary>The countdown of a timed test run from the launcher, in minutes and seconds of real time.</summary>
public class TestTimerPanel : BasePanel
{
    private TextMeshProUGUI timeText;
    private float timeLeft;

    protected override void Awake()
    {
        base.Awake();
        timeText = GetController<TextMeshProUGUI>("Time");
    }

    /// <summary>timeLimit is in seconds.</summary>
    public void Init(int timeLimit)
    {
        timeLeft = timeLimit;
        RefreshText();
    }

    private void Update()
    {
        if (timeLeft > 0)
        {
            timeLeft = Mathf.Max(0, timeLeft - Time.unscaledDeltaTime);
            RefreshText();
        }
    }

    private void RefreshText()
    {
        int seconds = Mathf.CeilToInt(timeLeft);
        timeText.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
