/*
 * Places one pooled button over each target, either a ship unit or a ship cell, so the player can
 * pick one. Both Init overloads grow the button pool from template as needed. They show one button
 * per non-null entry at that entry's world x and y and rewire each one: a click ends any preview
 * and passes the target to action, hover starts a preview through PreviewManager, and leaving ends
 * it. Buttons are never destroyed; Hide only deactivates them for the next Init.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

public class ShipDirPanel : BasePanel
{
    public GameObject template;
    public List<ButtonExtension> buttons;

    /// <summary>
    /// These are the hover callbacks from the latest Init; PreviewStart reads them later, when the
    /// pointer enters a button.
    /// </summary>
    private UnityAction<ShipUnitController> preview;
    private UnityAction<ShipCell> previewCell;

    public void Init(List<ShipUnitController> shipUnitControllers, UnityAction<ShipUnitController> action = null, UnityAction<ShipUnitController> preview = null)
    {
        // The pool only grows. With 2 buttons and 4 targets, this creates buttons named "3" and
        // "4"; surplus buttons are kept and hidden below.
        for (int i = buttons.Count; i < shipUnitControllers.Count; i++)
        {
            GameObject newButton = Instantiate(template);
            newButton.transform.SetParent(this.transform, false);
            newButton.name = (i + 1).ToString();
            buttons.Add(newButton.GetComponent<ButtonExtension>());
        }

        for (int i = 0; i < buttons.Count; i++)
        {
            // An index past the end of the list, or a null entry, hides the button. For example, 3
            // buttons and 1 target leave buttons 2 and 3 inactive.
            if (i < shipUnitControllers.Count && shipUnitControllers[i] != null)
            {
                buttons[i].gameObject.SetActive(true);
            }
            else
            {
                buttons[i].gameObject.SetActive(false);
                continue;
            }

            // Each pass gets its own local, so every button's lambdas keep that button's target;
            // capturing i instead would give all of them its last value.
            var tempTarget = shipUnitControllers[i];
            UnityAction aaa = () =>
            {
                Singleton<PreviewManager>.Instance().EndPreview();
                // action defaults to null, so it is invoked only when one was given.
                action?.Invoke(tempTarget);
            };
            this.preview = preview;

            // Reused buttons still hold the listeners from the previous Init, so those are cleared
            // before new ones are added.
            buttons[i].ClearOnClick();
            buttons[i].ClearPointEnter();
            buttons[i].ClearPointExit();

            buttons[i].AddOnClick(aaa);
            buttons[i].AddPointEnter(() => { PreviewStart(tempTarget); });
            buttons[i].AddPointExit(PreviewEnd);


            if (shipUnitControllers[i] == null)
            {
		Debug.Log("Taget is Null!");
            }
            // Only x and y come from the target; z is forced to 0.
            buttons[i].transform.position = new Vector3(shipUnitControllers[i].transform.position.x, shipUnitControllers[i].transform.position.y, 0);
        }
    }

    public void Init(List<ShipCell> shipCells, UnityAction<ShipCell> action = null, UnityAction<ShipCell> previewCell = null)
    {
        for (int i = buttons.Count; i < shipCells.Count; i++)
        {
            GameObject newButton = Instantiate(template);
            newButton.transform.SetParent(this.transform, false);
            newButton.name = (i + 1).ToString();
            buttons.Add(newButton.GetComponent<ButtonExtension>());
        }


        for (int i = 0; i < buttons.Count; i++)
        {
            if (i < shipCells.Count && shipCells[i] != null)
            {
                buttons[i].gameObject.SetActive(true);
            }
            else
            {
                buttons[i].gameObject.SetActive(false);
                continue;
            }

            var tempTarget = shipCells[i];
            UnityAction aaa = () =>
            {
                Singleton<PreviewManager>.Instance().EndPreview();
                action?.Invoke(tempTarget);
            };
            this.previewCell = previewCell;

            buttons[i].ClearOnClick();
            buttons[i].ClearPointEnter();
            buttons[i].ClearPointExit();

            buttons[i].AddOnClick(aaa);
            buttons[i].AddPointEnter(() => { PreviewStart(tempTarget); });
            buttons[i].AddPointExit(PreviewEnd);
            if (shipCells[i] == null)
            {
                Debug.Log(111);
            }
            // A cell is placed by the transform of its obj rather than by the cell itself.
            buttons[i].transform.position = new Vector3(shipCells[i].obj.transform.position.x, shipCells[i].obj.transform.position.y, 0);

        }
    }

    private void PreviewStart(ShipUnitController tempTarget)
    {
        // If PreviewManager refuses a preview, hovering does nothing.
        if (!Singleton<PreviewManager>.Instance().CheckPreview())
        {
            return;
        }

        Singleton<PreviewManager>.Instance().StartPreview(() => { preview?.Invoke(tempTarget); }, tempTarget);
    }

    private void PreviewStart(ShipCell tempTarget)
    {
        if (!Singleton<PreviewManager>.Instance().CheckPreview())
        {
            return;
        }

        // PreviewManager receives the cell's shipUnitController together with a callback that
        // passes the cell itself to previewCell.
        Singleton<PreviewManager>.Instance().StartPreview(() => { previewCell?.Invoke(tempTarget); }, tempTarget.shipUnitController);
    }

    private void PreviewEnd()
    {
        Singleton<PreviewManager>.Instance().EndPreview();
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "CancelButton")
        {
            Hide();
        }
    }

    public override void Hide()
    {
        base.Hide();

        foreach (var button in buttons)
        {
            button.gameObject.SetActive(false);
        }
    }

}
