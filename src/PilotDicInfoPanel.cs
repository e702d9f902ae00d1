/*
 * Builds the pilot dictionary screen: a row of ship buttons, one per saved ship whose database
 * entry exists and is marked InGame, drives a pilot showcase and a talent showcase.
 * RefreshSelectButton fills the row and adds paging when ships outnumber one page. Each button is
 * given OnSelect, which marks the group member and refreshes both showcases with that ship ID.
 * Show rebuilds the row and preselects, while Hide and the close button tear it down.
 */
using System.Collections.Generic;

public class PilotDicInfoPanel : BasePanel
{
	public PilotShowCasePanel pilotShowCasePanel;

	public TalentShowCasePanel talentShowCasePanel;

	public ButtonSelectGroupPage selectGroup;

	public List<ShipSelectButton> buttons;

	private void RefreshSelectButton()
	{
		foreach (ShipSelectButton button in buttons)
		{
			button.gameObject.SetActive(value: false);
		}
		List<SaveDataShip> list = new List<SaveDataShip>();
		foreach (SaveDataShip saveDataShip in Singleton<SaveManager>.Instance().saveDataPack.GetCurrentData().saveDataShips)
		{
			Tool.Database.DataShip dataByID = Tool.Database.DataShipManager.Instance().GetDataByID(saveDataShip.shipID);
			if (dataByID != null && dataByID.InGame)
			{
				list.Add(saveDataShip);
			}
		}
		// At most one page of buttons is created; CreateResourcesByLowUse draws from the buttons
		// pool, and its callback fills each button with the ship's save and database entries.
		for (int j = 0; j < Define.shipSelectPageLimit && j < list.Count; j++)
		{
			Utils.UtilsClass.CreateResourcesByLowUse<ShipSelectButton>(buttons, selectGroup.transform, FilePath.shipSelectButton, delegate(ShipSelectButton button)
			{
				button.Refresh(list[j], Tool.Database.DataShipManager.Instance().GetDataByID(list[j].shipID), OnSelect, ShowDir.down);
			});
		}
		// Moves the arrow icons to the two ends of the group's child order before Init.
		selectGroup.leftIcon.transform.SetAsFirstSibling();
		selectGroup.rightIcon.transform.SetAsLastSibling();
		selectGroup.Init();
		if (list.Count > Define.shipSelectPageLimit)
		{
			selectGroup.leftPage.transform.SetAsFirstSibling();
			selectGroup.rightPage.transform.SetAsLastSibling();
			selectGroup.InitPage(list.Count, delegate
			{
				int currentFirstIndex = selectGroup.GetCurrentFirstIndex();
				// Refills the visible page from the group's first index; e.g. with a limit of 5, 7
				// ships and first index 5, members 0 and 1 show ships 5 and 6 and members 2 to 4
				// are hidden.
				for (int k = currentFirstIndex; k < currentFirstIndex + Define.shipSelectPageLimit; k++)
				{
					int num = k - currentFirstIndex;
					if (k >= list.Count)
					{
						selectGroup.buttonSelectGroupMembers[num].gameObject.SetActive(value: false);
					}
					else if (k < list.Count)
					{
						selectGroup.buttonSelectGroupMembers[num].GetComponent<ShipSelectButton>().Refresh(list[k], Tool.Database.DataShipManager.Instance().GetDataByID(list[k].shipID), OnSelect, ShowDir.down);
					}
				}
			});
		}
	}

	private void OnSelect(int index, int shipID, bool force = false)
	{
		selectGroup.SetSelected(index);
		pilotShowCasePanel.Refresh(shipID);
		talentShowCasePanel.Refresh(shipID);
	}

	private void OnSelect(ButtonSelectGroupMember groupMember, int shipID, bool force = false)
	{
		selectGroup.SetSelected(groupMember);
		pilotShowCasePanel.Refresh(shipID);
		talentShowCasePanel.Refresh(shipID);
	}

	public override void Show()
	{
		base.Show();
		RefreshSelectButton();
		// Preselects button 0 and fills both showcases for ship ID 7.
		OnSelect(0, 7);
		Singleton<UIManager>.Instance().HidePanelsImmediately(this, FilePath.dicBasePanel);
	}

	public override void Hide()
	{
		base.Hide();
		pilotShowCasePanel.shipID = -1;
		talentShowCasePanel.shipID = -1;
	}

	protected override void OnClick(string btnName)
	{
		if (btnName == "CloseButton")
		{
			Singleton<UIManager>.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, delegate(LoadPanel loadPanel)
			{
				Hide();
				loadPanel.Init(delegate
				{
					Singleton<UIManager>.Instance().ShowAllPanel(this);
				}, 0.2f, 0.1f, 0.2f, 0f);
			}, false);
		}
	}
}
