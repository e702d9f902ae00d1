/*
 * A slider row for an int or float setting. The matching Init overload sets the range, the step
 * mode and the shown number and wires gamepad left and right to step the value; OnSliderChanged
 * then sends each change to whichever callback Init stored and updates the number text.
 */
using System;
using TMPro;

public class ModSettingSlider : BasePanel
{
    public TextMeshProUGUI nameText;
    public SliderExtension sliderExtension;
    TextMeshProUGUI num;

    private Action<int> actionInt;
    private Action<float> actionFloat;

    protected override void Awake()
    {
        base.Awake();
        sliderExtension = GetController<SliderExtension>("Slider");
        nameText = GetController<TextMeshProUGUI>("Title");
        num = GetController<TextMeshProUGUI>("Num");
    }

    public void Init(string text, string tooltips, int initValueInt, int min, int max, Action<int> actionInt)
    {
        nameText.text = text;
        sliderExtension.wholeNumbers = true;
        sliderExtension.minValue = min;
        sliderExtension.maxValue = max;
        sliderExtension.SetValueWithoutNotify(initValueInt);
        num.text = initValueInt.ToString();
        var gamepadController = GetComponentInChildren<SliderGamepadController>();
        if (gamepadController != null)
        {
            // Ranges under ten set pressPerTime: min 0 and max 5 give total 5 and true, while 0 to
            // 100 gives false.
            var total = max - min;
            if (total < 10)
            {
                gamepadController.pressPerTime = true;
            }
            else
            {
                gamepadController.pressPerTime = false;
            }
            gamepadController.leftAction.AddListener(DownNumInt);
            gamepadController.rightAction.AddListener(UpNumInt);
        }

        this.actionInt = actionInt;

        if (!string.IsNullOrEmpty(tooltips))
        {
            nameText.GetComponent<HoverTipsProperty>().SetDes(tooltips, true);
        }
    }

    public void Init(string text, string tooltips, float initValueFloat, float min, float max, Action<float> actionFloat)
    {
        nameText.text = text;
        sliderExtension.wholeNumbers = false;
        sliderExtension.minValue = min;
        sliderExtension.maxValue = max;
        sliderExtension.SetValueWithoutNotify(initValueFloat);
        // Float values are shown with two decimals, so 0.5 reads as 0.50.
        num.text = initValueFloat.ToString("F2");
        var gamepadController = GetComponentInChildren<SliderGamepadController>();
        if (gamepadController != null)
        {
            gamepadController.leftAction.AddListener(DownNumFloat);
            gamepadController.rightAction.AddListener(UpNumFloat);
        }

        this.actionFloat = actionFloat;

        if (!string.IsNullOrEmpty(tooltips))
        {
            nameText.GetComponent<HoverTipsProperty>().SetDes(tooltips, true);
        }
    }

    private void UpNumInt()
    {
        // With whole numbers on, each gamepad press moves the value by exactly one.
        sliderExtension.value++;
    }

    private void DownNumInt()
    {
        sliderExtension.value--;
    }

    private void UpNumFloat()
    {
        // A float step is one percent of the range, so a 0 to 2 slider moves by 0.02 per press.
        sliderExtension.value += (sliderExtension.maxValue - sliderExtension.minValue) / 100;
    }

    private void DownNumFloat()
    {
        sliderExtension.value -= (sliderExtension.maxValue - sliderExtension.minValue) / 100;
    }

    protected override void OnSliderChanged(string sliderName, float value)
    {
        if (actionInt != null)
        {
            // The int callback gets the truncated value; the slider already snaps to whole numbers
            // in this mode.
            actionInt((int)value);
            num.text = value.ToString();
        }
        if (actionFloat != null)
        {
            actionFloat(value);
            num.text = value.ToString("F2");
        }
    }
}
