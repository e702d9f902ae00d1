/*
 * Keeps its content and frame over an effect switch passed in through Set. Each frame it moves the
 * frame while both the banner panel and that switch are active, and hides the content otherwise.
 * Init shows the content, caches the banner panel and moves selection into the content 0.4 seconds
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_SwitchEffect : TutorialBasePanel
{
    public GameObject content;

    public GameObject frame;

    private BannerPanel bannerPanel;

    private EffectSwitch effectSwitch;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        ShowContent();
    }

    public void Set(EffectSwitch effectSwitch)
    {
        this.effectSwitch = effectSwitch;
    }

    private void Update()
    {
        // All four conditions must hold; before Set is called the switch is null and the else
        // branch runs.
        if (bannerPanel != null && bannerPanel.gameObject.activeSelf && effectSwitch != null && effectSwitch.gameObject.activeInHierarchy)
        {
            if (!content.activeSelf)
            {
                content.SetActive(true);
            }
            // Repositioning every frame keeps the frame on the switch's first child even if it
            // moves.
            SetScreenObjectTargetPos(effectSwitch.transform.GetChild(0).position, frame);
        }
        else
        {
            // The content is hidden only while the panel's show flag is set and the content is
            // still visible.
            if (show && content.activeSelf)
            {
                content.SetActive(false);
            }
        }
    }

    public void ShowContent()
    {
        content.SetActive(true);
        bannerPanel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        // Invoke works by name, so DelaySelect must keep this name.
        Invoke("DelaySelect", 0.4f);
    }

    private void DelaySelect()
    {
        ReselectCurrentActive(content);
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }
}
