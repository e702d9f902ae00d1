/*
 * Same flow as the bounty event hint but for the inventory's core panel, triggered on endVacation
 * only at wanted big phase 0, small phase 1. It closes itself at Init when tutorial_Battle_03 is
 * already over. Here the frame itself is resized, not a child of it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_CorePanel : TutorialBasePanel
{
    public GameObject content;

    public GameObject frame;

    private RectTransform rect;

    private Vector2 initSize;

    protected override void Awake()
    {
        base.Awake();
        // The frame's own RectTransform is resized here, and its designed size is kept so each
        // resize starts from the original.
        rect = frame.GetComponent<RectTransform>();
        initSize = rect.sizeDelta;
    }

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        // After Close the method still goes on to hide the content.
        if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Battle_03))
        {
            Close();
        }
        content.gameObject.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.endVacation, SetActive);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.endVacation, SetActive);
    }

    private void SetActive()
    {
        // Any other phase pair leaves the hint waiting for the next endVacation.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase != 0 || Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase != 1)
        {
            return;
        }
        InventoryPanel panel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        SetScreenObjectTargetPos(panel.corePanel.transform.position, frame);
        // A height match of 1 divides only the width by Define.SizeScale(); e.g. 300 wide with
        // scale 1.5 becomes 200, height kept.
        if (Singleton<UIManager>.Instance().canvaScaler.matchWidthOrHeight == 1f)
        {
            rect.sizeDelta = new Vector2(initSize.x / Define.SizeScale(), initSize.y);
        }
        else
        {
            rect.sizeDelta = initSize;
        }
        tutorial.SetOver();
        content.gameObject.SetActive(true);
        // The core panel is shown after the tutorial is marked over and the highlight is placed.
        panel.corePanel.Show();
        ReselectCurrentActive();
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }
}
