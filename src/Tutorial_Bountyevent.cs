/*
 * Overlay that waits for vacations to end and, in wanted big phase 0 small phase 1... no: only
 * when wanted big phase is 0 and small phase is 2, frames the inventory's bounty event panel,
 * marks the tutorial over and reveals its content. The endVacation listener is added in Show and
 * removed in Hide, so it reacts only while the panel is shown. A click closes the overlay and, if
 * the current pilot is a PM_10000, tells that pilot the bounty tutorial is over.
 */
using UnityEngine;

public class Tutorial_Bountyevent : TutorialBasePanel
{
    public GameObject content;

    public GameObject frame;

    private RectTransform rect;

    private Vector2 initSize;

    protected override void Awake()
    {
        base.Awake();
        // The highlight that gets resized is the frame's first child; its designed size is stored
        // once here so later resizes always start from the original size, not an already scaled
        // one.
        rect = frame.transform.GetChild(0).GetComponent<RectTransform>();
        initSize = rect.sizeDelta;
    }

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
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
        // Any other phase pair returns early, so the overlay keeps waiting for a later
        // endVacation.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase != 0 || Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase != 2)
        {
            return;
        }
        InventoryPanel panel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        SetScreenObjectTargetPos(panel.bountyEventPanel.content.transform.position, frame);
        // When the canvas scaler fully matches height (1), only the width is divided by
        // Define.SizeScale(); e.g. an initial 400 by 100 with a scale of 2 becomes 200 by 100.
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
        panel.bountyEventPanel.Show();
        ReselectCurrentActive();
    }

    protected override void OnClick(string btnName)
    {
        Close();
        if (Singleton<ShipDatasManager>.Instance().currentPilotData.pilotMono is PM_10000)
        {
            (Singleton<ShipDatasManager>.Instance().currentPilotData.pilotMono as PM_10000).BountyTutorialOver();
        }
    }
}
