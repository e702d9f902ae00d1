/*
 * On wanted init at big phase 1, small phase 0, shows its content, calls CloseWithOutHide, opens
 * the inventory's upgrade view and sizes the frame's first child for the canvas match. After that,
 * Update keeps the frame on the inventory close button every frame while the content is active in
 * the hierarchy. The wantedInit listener exists only between Show and Hide.
 */
using UnityEngine;

public class Tutorial_UpgradePreview : TutorialBasePanel
{
    public GameObject content;

    public GameObject frame;

    private RectTransform rect;

    private Vector2 initSize;

    private InventoryPanel inventoryPanel;

    protected override void Awake()
    {
        base.Awake();
        // The frame's first child is resized, and its designed size is stored so every resize
        // starts from the original.
        rect = frame.transform.GetChild(0).GetComponent<RectTransform>();
        initSize = rect.sizeDelta;
    }

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        content.SetActive(false);
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedInit, ShowContent);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedInit, ShowContent);
    }

    private void ShowContent()
    {
        // Any other phase pair does nothing, and the panel keeps listening.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 1 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            content.SetActive(true);
            // The content is activated before CloseWithOutHide, so it remains visible while Update
            // tracks the close button.
            CloseWithOutHide();
            inventoryPanel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
            inventoryPanel.OpenUpgrade();
            // With a height match of 1 the width is divided by Define.SizeScale(); e.g. 500 wide
            // with scale 2.5 becomes 200.
            if (Singleton<UIManager>.Instance().canvaScaler.matchWidthOrHeight == 1f)
            {
                rect.sizeDelta = new Vector2(initSize.x / Define.SizeScale(), initSize.y);
            }
            else
            {
                rect.sizeDelta = initSize;
            }
        }
    }

    private void Update()
    {
        // inventoryPanel is set only in ShowContent, so Update does nothing until the matching
        // phase has been reached.
        if (inventoryPanel != null && content.gameObject.activeInHierarchy)
        {
            SetScreenObjectTargetPos(inventoryPanel.closeButton.transform.position, frame);
        }
    }
}
