/*
 * Lays out the player's treasures as a grid of TreasureCell objects and keeps it in step with
 * treasure events. Cells are pooled: a refresh rebinds existing cells to treasures by index, hides
 * surplus cells and creates new ones only when there are more treasures than cells. The column
 * count comes from the canvas width minus the talentResultContent width. When the list would fill
 * three or more rows, the grid shrinks in 0.1 steps, which allows more columns. Grid sizing waits
 * for the end of the frame before reading widths and forcing a layout rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TreasurePanel : BasePanel
{
	private List<ItemTreasure> treasures = new List<ItemTreasure>();

	private List<TreasureCell> treasureCells = new List<TreasureCell>();

	public RectTransform talentResultContent;

	private GridLayoutGroup gridLayoutGroup;

	private RectTransform rect;

	/// <summary>
	/// Uniform scale applied to the grid; SetScaleRate lowers it and ResetScalerRate sets it back
	/// to 1.
	/// </summary>
	private float scaleRate = 1f;

	/// <summary>
	/// Panel height at scale 1; the RectTransform height is set to initHeight / scaleRate so the
	/// scaled grid keeps this on-screen height, for example 61 / 0.9 ≈ 67.8.
	/// </summary>
	public float initHeight = 61f;

	/// <summary>
	/// Destroys cells from an earlier Init at once, so they are gone before the rebuild. It then
	/// creates cells for the current treasures and schedules the grid sizing.
	/// </summary>
	public void Init()
	{
		foreach (TreasureCell treasureCell in treasureCells)
		{
			UnityEngine.Object.DestroyImmediate(treasureCell.gameObject);
		}
		treasureCells.Clear();
		gridLayoutGroup = GetComponent<GridLayoutGroup>();
		rect = GetComponent<RectTransform>();
		treasures = Singleton<ItemManager>.Instance().treasures;
		RefreshInventory();
		InitResetGrid();
	}

	private void ResetScalerRate()
	{
		scaleRate = 1f;
		RefreshGridLayoutGroupConstraintCount();
		gridLayoutGroup.transform.localScale = new Vector3(scaleRate, scaleRate, 1f);
		rect.sizeDelta = new Vector2(rect.sizeDelta.x, initHeight / scaleRate);
	}

	private void InitResetGrid()
	{
		// Runs on MonoManager, not on this panel, so the coroutine can outlive the panel;
		// RefreshGrid therefore checks that the panel still exists.
		Singleton<MonoManager>.Instance().StartCoroutine(RefreshGrid());
	}

	private IEnumerator RefreshGrid()
	{
		yield return StaticTool.waitForEndOfFrame;
		if (this != null)
		{
			ResetScalerRate();
			SetScaleRate();
			SetGridCount();
		}
	}

	public void SetGridCount()
	{
		if (base.gameObject.activeInHierarchy)
		{
			// StartCoroutine cannot start on an inactive object, so an inactive panel skips the
			// rebuild.
			StartCoroutine(RefreshGridCount());
		}
	}

	private IEnumerator RefreshGridCount()
	{
		yield return StaticTool.waitForEndOfFrame;
		if (gridLayoutGroup == null)
		{
			gridLayoutGroup = GetComponent<GridLayoutGroup>();
		}
		RefreshGridLayoutGroupConstraintCount();
		LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
		LayoutRebuilder.ForceRebuildLayoutImmediate(talentResultContent);
	}

	private void RefreshGridLayoutGroupConstraintCount()
	{
		// Columns = (canvas width - 119 - talentResultContent width) / (80 * scaleRate),
		// truncated. For example, a canvas of 1920 and content of 400 give 1401 / 80 = 17 columns
		// at scale 1, and 1401 / 72 = 19 at scale 0.9.
		int num = (int)((Singleton<UIManager>.Instance().canvas.rect.width - 119f - talentResultContent.rect.width) / (80f * scaleRate));
		if (gridLayoutGroup.constraintCount != num)
		{
			gridLayoutGroup.constraintCount = num;
		}
	}

	public void RefreshOnBanner()
	{
		treasures = Singleton<ItemManager>.Instance().treasures;
		RefreshInventory(null);
	}

	/// <summary>
	/// Rebuilds the cells when a treasure is added, removed or refreshed and when a battle clears;
	/// recomputes scale and columns when the resolution changes. OnDestroy removes the same
	/// listeners.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, RefreshInventory);
		Singleton<EventCenter>.Instance().AddEventListener(EventName.removeTreasure, RefreshInventory);
		Singleton<EventCenter>.Instance().AddEventListener(EventName.refreshTreasure, RefreshInventory);
		Singleton<EventCenter>.Instance().AddEventListener(EventName.battleClear, RefreshInventory);
		Singleton<EventCenter>.Instance().AddEventListener(EventName.changedResolution, Change);
	}

	private void OnDestroy()
	{
		Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, RefreshInventory);
		Singleton<EventCenter>.Instance().RemoveEventListener(EventName.removeTreasure, RefreshInventory);
		Singleton<EventCenter>.Instance().RemoveEventListener(EventName.refreshTreasure, RefreshInventory);
		Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleClear, RefreshInventory);
		Singleton<EventCenter>.Instance().RemoveEventListener(EventName.changedResolution, Change);
	}

	/// <summary>
	/// Starts again from scale 1 so a wider screen can grow the grid back, then shrinks as needed.
	/// </summary>
	private void Change()
	{
		ResetScalerRate();
		SetScaleRate();
		SetGridCount();
	}

	private void RefreshInventory()
	{
		RefreshInventory(null);
	}

	private void RefreshInventory(ItemTreasure itemTreasure)
	{
		// Both branches rebind the cells that have a matching treasure and hide the rest; the else
		// branch then creates a cell for each treasure beyond the pool. For example, with 5 cells
		// and 7 treasures, cells 0–4 are refreshed and two new cells are added for treasures 5 and
		// 6.
		if (treasureCells.Count >= treasures.Count)
		{
			for (int i = 0; i < treasureCells.Count; i++)
			{
				if (i < treasures.Count)
				{
					treasureCells[i].gameObject.SetActive(value: true);
					treasureCells[i].Refresh(treasures[i]);
					treasureCells[i].FirstSetPos();
				}
				else
				{
					treasureCells[i].gameObject.SetActive(value: false);
				}
			}
		}
		else
		{
			for (int j = 0; j < treasureCells.Count; j++)
			{
				if (j < treasures.Count)
				{
					treasureCells[j].gameObject.SetActive(value: true);
					treasureCells[j].Refresh(treasures[j]);
					treasureCells[j].FirstSetPos();
				}
				else
				{
					treasureCells[j].gameObject.SetActive(value: false);
				}
			}
			for (int k = treasureCells.Count; k < treasures.Count; k++)
			{
				// New cells are parented without keeping their world position, so the grid lays
				// them out. Their scale is reset to one before Init binds the treasure.
				TreasureCell treasureCell = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.treasureCell).AddComponent<TreasureCell>();
				treasureCell.transform.SetParent(base.transform, worldPositionStays: false);
				treasureCell.transform.localScale = Vector3.one;
				treasureCell.Init(treasures[k]);
				treasureCells.Add(treasureCell);
				treasureCells[k].FirstSetPos();
			}
		}
		// Only a shrink changes cell size, so the column count and layout rebuild run only then.
		if (SetScaleRate())
		{
			SetGridCount();
		}
	}

	/// <summary>
	/// Integer division gives full rows, for example 51 treasures in 17 columns is 3. At 3 or more
	/// rows, scale drops by 0.1, columns are recomputed and the check recurses. It stops once rows
	/// fall below 3 or scale reaches about 0.5. For example, 51 treasures at 0.9 get 19 columns,
	/// and 51 / 19 = 2, so it stops. Returns true if any shrink happened; each level applies the
	/// final scale and height.
	/// </summary>
	private bool SetScaleRate()
	{
		bool result = false;
		if (gridLayoutGroup == null)
		{
			gridLayoutGroup = GetComponent<GridLayoutGroup>();
		}
		if (treasures.Count / gridLayoutGroup.constraintCount >= 3 && scaleRate > 0.51f)
		{
			scaleRate -= 0.1f;
			RefreshGridLayoutGroupConstraintCount();
			SetScaleRate();
			result = true;
			gridLayoutGroup.transform.localScale = new Vector3(scaleRate, scaleRate, 1f);
			rect.sizeDelta = new Vector2(rect.sizeDelta.x, initHeight / scaleRate);
		}
		return result;
	}
}
