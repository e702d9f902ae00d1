/*
 * Displays one treasure item as a UI cell with its icon, a rarity-colored background, a count
 * label and hover tooltips. The owning panel calls Init once to look up child controls by name and
 * hook selection events, then calls Refresh whenever the item data changes. Refresh also stores
 * this cell back on the item. Pointer enter and exit drive the tooltip and range effect for
 * non-touch input, while Select and Deselect do the same only when the last device was a
 * touchscreen, so each input kind uses one path. FirstSetPos plays a one-time fly-in of the
 * background, and Blink plays a pulse of the icon overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class TreasureCell : BasePanel
{
	public ItemTreasure item;

	private TextMeshProUGUI countTextMesh;

	private Image background;

	public Image itemImage;

	public Image blinkImage;

	protected Action callback;

	protected EventTrigger eventTrigger;

	public SelectableExtension selectableExtension;

	public Sprite normalBackgroundSprite;

	public Sprite hoverBackgroundSprite;

	private Tween blinkTween;

	private static Sprite withe;

	private static Sprite blue;

	private static Sprite orange;

	private static Sprite withe_hover;

	private static Sprite blue_hover;

	private static Sprite orange_hover;

	/// <summary>
	/// Fills the static background sprites, which all cells share; each one is loaded only while it
	/// is still null.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		if (withe == null)
		{
			withe = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_white");
		}
		if (withe_hover == null)
		{
			withe_hover = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_white_hover");
		}
		if (blue == null)
		{
			blue = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_blue");
		}
		if (blue_hover == null)
		{
			blue_hover = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_blue_hover");
		}
		if (orange == null)
		{
			orange = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_orange");
		}
		if (orange_hover == null)
		{
			orange_hover = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_orange_hover");
		}
	}

	/// <summary>
	/// Child controls must be found before Refresh, because Refresh writes to the icon, blink and
	/// background images. The selection events hang off the SelectableExtension on the "Image"
	/// child, so that component must exist there.
	/// </summary>
	public void Init(ItemTreasure item)
	{
		this.item = item;
		countTextMesh = GetController<TextMeshProUGUI>("CountText");
		itemImage = GetController<Image>("Image");
		blinkImage = GetController<Image>("Blink");
		background = GetController<Image>("LightBackground");
		Refresh(item);
		selectableExtension = itemImage.GetComponent<SelectableExtension>();
		selectableExtension.AddPointEnter(OnPointEnter);
		selectableExtension.AddPointExit(OnPointExit);
		selectableExtension.AddOnSelect(Select);
		selectableExtension.AddDeselect(Deselect);
		if (!item.activeStatus)
		{
			OnDisableTreasure(item);
		}
		RefreshCountText();
		TreasureSkill skill = item.skill;
	}

	/// <summary>
	/// Plays the fly-in only for an item added for the first time. The flag is cleared even when
	/// the cell is inactive, so a hidden cell skips the animation for good. StartCoroutine is
	/// guarded because it cannot start on an inactive object.
	/// </summary>
	public void FirstSetPos()
	{
		if (item.firstAdd)
		{
			item.firstAdd = false;
			if (base.gameObject.activeInHierarchy)
			{
				StartCoroutine(PosChange());
			}
		}
	}

	/// <summary>
	/// Hides the background until the end of the frame. It then moves it to world origin at double
	/// size and tweens scale to one and local position to zero over 0.5 seconds, so it flies into
	/// its slot while shrinking.
	/// </summary>
	private IEnumerator PosChange()
	{
		background.gameObject.SetActive(value: false);
		yield return StaticTool.waitForEndOfFrame;
		float time = 0.5f;
		background.transform.position = Vector3.zero;
		background.gameObject.SetActive(value: true);
		background.transform.localScale = Vector3.one * 2f;
		background.transform.DOScale(Vector3.one, time);
		DOTween.To(() => background.transform.localPosition, delegate(Vector3 end)
		{
			background.transform.localPosition = end;
		}, Vector3.zero, time);
	}

	public void Refresh(ItemTreasure item)
	{
		// With this systemValue option on, a treasure not marked as battle-related is hidden
		// during battle. The return comes before the item is stored, so the cell keeps its
		// previous item.
		if (Define.systemValue.notBattleRelateHide && Singleton<BattleManager>.Instance().inBattle && !item.dataTreasure.BattleRelate)
		{
			base.gameObject.SetActive(value: false);
			return;
		}
		this.item = item;
		// Each refresh points the item at this cell, so after the panel reuses a cell the link
		// follows the cell now showing it.
		item.treasureCell = this;
		// A skill-backed treasure takes its icon from the skill, and others load it from their
		// mod's sprite path. The blink overlay copies the icon so the pulse matches it.
		if (item.skill != null)
		{
			itemImage.sprite = item.skill.GetSprite();
			blinkImage.sprite = itemImage.sprite;
		}
		else
		{
			itemImage.sprite = Mods.ModUtils.LoadSprite(item.dataTreasure.modID, item.dataTreasure.SpritePath, "");
			blinkImage.sprite = itemImage.sprite;
		}
		// Rare 0, 1 and 2 pick white, blue and orange backgrounds; any other value leaves the
		// previous sprites in place.
		switch (item.dataTreasure.Rare)
		{
		case 0:
			normalBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_white");
			hoverBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_white_hover");
			break;
		case 1:
			normalBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_blue");
			hoverBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_blue_hover");
			break;
		case 2:
			normalBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_orange");
			hoverBackgroundSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_treasure_panel_orange_hover");
			break;
		}
		background.sprite = normalBackgroundSprite;
		// The icon tint follows activeStatus on every refresh: gray when inactive, white
		// otherwise.
		if (!item.activeStatus)
		{
			OnDisableTreasure(item);
		}
		else
		{
			OnEnableTreasure(item);
		}
		RefreshCountText();
	}

	/// <summary>
	/// A count of zero blanks the label. The pop-in text effect plays only when the shown text
	/// differs from the new count, for example going from "2" to "3", so repeated refreshes with
	/// the same count stay still. A missing item or label is logged and left alone.
	/// </summary>
	public void RefreshCountText()
	{
		if (item == null)
		{
			Debug.LogError("treasurecell item is null");
		}
		else if (countTextMesh == null)
		{
			Debug.LogError("treasurecell countTextMesh is null");
		}
		else if (item.count == 0)
		{
			countTextMesh.text = "";
		}
		else if (countTextMesh.text != item.count.ToString())
		{
			Singleton<UIManager>.Instance().TextEffectIn(countTextMesh.gameObject, 2f, 0.5f);
			countTextMesh.text = item.count.ToString();
		}
	}

	/// <summary>
	/// Ignored for touch input, where Select does the same work. Swaps to the hover background and
	/// shows the tooltip below this cell; for a skill treasure it also shows the skill's range
	/// effect.
	/// </summary>
	public virtual void OnPointEnter()
	{
		if (!(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen))
		{
			background.sprite = hoverBackgroundSprite;
			Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, delegate(ItemTipsPanel panel)
			{
				panel.CreateTip(item, ShowDir.down, base.transform);
				panel.SetPos(base.transform.position, GetComponent<RectTransform>(), 1.5f);
				if (item.skill != null)
				{
					Singleton<RangeEffectManager>.Instance().SetRangeEffect(item.skill);
				}
			}, false);
		}
	}

	/// <summary>
	/// Undoes OnPointEnter: it restores the normal background, hides the tooltip without destroying
	/// it and clears the range effect.
	/// </summary>
	public virtual void OnPointExit()
	{
		if (!(Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen))
		{
			background.sprite = normalBackgroundSprite;
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
			Singleton<RangeEffectManager>.Instance().ClearRangeEffect();
		}
	}

	/// <summary>
	/// Touch counterpart of OnPointEnter, driven by selection instead of hover.
	/// </summary>
	public virtual void Select()
	{
		if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
		{
			background.sprite = hoverBackgroundSprite;
			Singleton<UIManager>.Instance().ShowPanel<ItemTipsPanel>(FilePath.itemTipsPanel, UI_Layer.System, delegate(ItemTipsPanel panel)
			{
				panel.CreateTip(item, ShowDir.down, base.transform);
				panel.SetPos(base.transform.position, GetComponent<RectTransform>(), 1.5f);
				if (item.skill != null)
				{
					Singleton<RangeEffectManager>.Instance().SetRangeEffect(item.skill);
				}
			}, false);
		}
	}

	/// <summary>
	/// Touch counterpart of OnPointExit.
	/// </summary>
	public virtual void Deselect()
	{
		if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
		{
			background.sprite = normalBackgroundSprite;
			Singleton<UIManager>.Instance().HidePanelNoDestroy(FilePath.itemTipsPanel);
			Singleton<RangeEffectManager>.Instance().ClearRangeEffect();
		}
	}

	/// <summary>
	/// Both tint methods act only when passed this cell's own item; a call for another treasure
	/// does nothing.
	/// </summary>
	public void OnEnableTreasure(ItemTreasure itemTreasure)
	{
		if (itemTreasure == item)
		{
			itemImage.color = Color.white;
		}
	}

	public void OnDisableTreasure(ItemTreasure itemTreasure)
	{
		if (itemTreasure == item)
		{
			itemImage.color = Color.gray;
		}
	}

	/// <summary>
	/// Frame number of the last Blink, so several Blink calls within one frame start only one
	/// pulse.
	/// </summary>
	private int lastFrameExecuted = -1;

	public void Blink()
	{
		if (!(blinkImage == null) && lastFrameExecuted != Time.frameCount)
		{
			lastFrameExecuted = Time.frameCount;
			blinkImage.gameObject.SetActive(value: true);
			blinkImage.color = Color.white;
			blinkImage.transform.localScale = Vector3.one;
			// The overlay fades from opaque white to transparent over 1 second while growing to
			// double size over 0.5 seconds. The scale tween hides the overlay when it completes,
			// so the overlay disappears halfway through the fade. The completion checks that the
			// image still exists, because the cell may be destroyed first.
			blinkTween = DOTween.ToAlpha(() => blinkImage.color, delegate(Color x)
			{
				blinkImage.color = x;
			}, 0f, 1f);
			blinkImage.transform.DOScale(Vector3.one * 2f, 0.5f).OnComplete(delegate
			{
				if ((bool)blinkImage)
				{
					blinkImage.gameObject.SetActive(value: false);
				}
			});
		}
	}

	/// <summary>
	/// Kills tweens on the overlay and count label transforms, and the fade tween, so none keep
	/// running against destroyed objects.
	/// </summary>
	private void OnDestroy()
	{
		if (blinkImage != null)
		{
			blinkImage.transform.DOKill();
		}
		if (countTextMesh != null)
		{
			countTextMesh.transform.DOKill();
		}
		blinkTween?.Kill();
	}
}
