// Stand-in only (not Unity API): the mouse of the UI, as Unity's input module drives the event system.
// Moving onto an object sends pointer-exit to what the pointer leaves and pointer-enter to the object
// and its parents; a press sends pointer-down up the hierarchy to the first handler (a Selectable
// selects itself), deselecting the old selection if the press lands elsewhere; a release sends
// pointer-up to the pressed object and a click if it lands on the same click handler; a move while
// pressed begins a drag on the first drag handler up the hierarchy, sends it drag events, and the
// release drops on the object under the pointer and ends the drag. Events reach only enabled
// components on active objects (ExecuteEvents). The mouse device follows: position and buttons change
// (so the UI actions Point and Click perform, and Mouse.current.leftButton.wasReleasedThisFrame holds
// in the frame of a release). Each call acts at once; HostInput spreads them over frames.
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.EventSystems
{
    public static class PointerSimulator
    {
        private static PointerEventData s_Data;
        private static EventSystem s_DataOwner;
        private static bool s_Hooked;

        /// <summary>The object the pointer is over (the last one moved onto), or null.</summary>
        public static GameObject hoveredObject
        {
            get { return s_Data != null ? s_Data.pointerEnter : null; }
        }

        private static PointerEventData Data
        {
            get
            {
                if (!s_Hooked)
                {
                    s_Hooked = true;
                    EngineLoop.Resetting += () =>
                    {
                        s_Data = null;
                        s_DataOwner = null;
                    };
                }
                EventSystem system = EventSystem.current;
                if (s_Data == null || s_DataOwner != system)
                {
                    s_Data = new PointerEventData(system);
                    s_DataOwner = system;
                }
                return s_Data;
            }
        }

        private static ButtonControl MouseButton(PointerEventData.InputButton button)
        {
            Mouse mouse = Mouse.current;
            switch (button)
            {
                case PointerEventData.InputButton.Right:
                    return mouse.rightButton;
                case PointerEventData.InputButton.Middle:
                    return mouse.middleButton;
                default:
                    return mouse.leftButton;
            }
        }

        /// <summary>
        /// Whether a pointer can reach the object: it is active and no CanvasGroup above it has
        /// blocksRaycasts off.
        /// </summary>
        public static bool IsReachable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            List<CanvasGroup> groups = new List<CanvasGroup>();
            Transform t = go.transform;
            while (t != null)
            {
                t.gameObject.GetComponents(groups);
                bool stop = false;
                foreach (CanvasGroup g in groups)
                {
                    if (g.enabled && !g.blocksRaycasts)
                    {
                        return false;
                    }
                    stop |= g.ignoreParentGroups;
                }
                if (stop)
                {
                    break;
                }
                t = t.parent;
            }
            return true;
        }

        /// <summary>
        /// The screen point of an object: its position on a screen-space-overlay canvas, else its
        /// position through the canvas camera or the main camera.
        /// </summary>
        public static Vector2 ScreenPointOf(GameObject go)
        {
            if (go == null)
            {
                return Vector2.zero;
            }
            Vector3 pos = go.transform.position;
            Canvas root = null;
            Transform t = go.transform;
            while (t != null)
            {
                Canvas[] canvases = t.GetComponents<Canvas>();
                if (canvases.Length > 0)
                {
                    root = canvases[0];
                }
                t = t.parent;
            }
            if (root != null && root.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                return new Vector2(pos.x, pos.y);
            }
            Camera cam = root != null && root.worldCamera != null ? root.worldCamera : Camera.main;
            if (cam != null)
            {
                Vector3 s = cam.WorldToScreenPoint(pos);
                return new Vector2(s.x, s.y);
            }
            return new Vector2(pos.x, pos.y);
        }

        /// <summary>Moves the pointer onto an object (null: off every object).</summary>
        public static void MoveTo(GameObject target)
        {
            PointerEventData data = Data;
            Vector2 old = data.position;
            Vector2 point = target != null ? ScreenPointOf(target) : old;
            data.delta = point - old;
            data.position = point;
            Mouse.current.MoveTo(point);
            HandlePointerExitAndEnter(data, target);
        }

        private static GameObject FindCommonRoot(GameObject g1, GameObject g2)
        {
            if (g1 == null || g2 == null)
            {
                return null;
            }
            Transform t1 = g1.transform;
            while (t1 != null)
            {
                Transform t2 = g2.transform;
                while (t2 != null)
                {
                    if (t1 == t2)
                    {
                        return t1.gameObject;
                    }
                    t2 = t2.parent;
                }
                t1 = t1.parent;
            }
            return null;
        }

        private static void HandlePointerExitAndEnter(PointerEventData data, GameObject newEnterTarget)
        {
            if (newEnterTarget == null || data.pointerEnter == null)
            {
                foreach (GameObject h in data.hovered.ToArray())
                {
                    ExecuteEvents.Execute(h, data, ExecuteEvents.pointerExitHandler);
                }
                data.hovered.Clear();
                if (newEnterTarget == null)
                {
                    data.pointerEnter = null;
                    return;
                }
            }
            if (data.pointerEnter == newEnterTarget)
            {
                return;
            }
            GameObject commonRoot = FindCommonRoot(data.pointerEnter, newEnterTarget);
            if (data.pointerEnter != null)
            {
                Transform t = data.pointerEnter.transform;
                while (t != null)
                {
                    if (commonRoot != null && commonRoot.transform == t)
                    {
                        break;
                    }
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                    data.hovered.Remove(t.gameObject);
                    t = t.parent;
                }
            }
            data.pointerEnter = newEnterTarget;
            Transform e = newEnterTarget.transform;
            while (e != null && e.gameObject != commonRoot)
            {
                ExecuteEvents.Execute(e.gameObject, data, ExecuteEvents.pointerEnterHandler);
                data.hovered.Add(e.gameObject);
                e = e.parent;
            }
        }

        /// <summary>Puts a mouse button down on an object (moving the pointer onto it first).</summary>
        public static void Press(GameObject target, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            PointerEventData data = Data;
            if (data.pointerEnter != target)
            {
                MoveTo(target);
            }
            Mouse.current.SetButton(MouseButton(button), true);
            EventSystem system = EventSystem.current;
            GameObject currentOverGo = target;

            data.button = button;
            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.useDragThreshold = true;
            data.pressPosition = data.position;

            // A press elsewhere than the selection deselects it (the pressed Selectable then selects itself).
            GameObject selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(currentOverGo);
            if (selectHandler != system.currentSelectedGameObject)
            {
                system.SetSelectedGameObject(null, data);
            }

            GameObject newPressed = ExecuteEvents.ExecuteHierarchy(currentOverGo, data, ExecuteEvents.pointerDownHandler);
            GameObject newClick = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
            if (newPressed == null)
            {
                newPressed = newClick;
            }
            float time = Time.unscaledTime;
            if (newPressed == data.lastPress && time - data.clickTime < 0.3f)
            {
                data.clickCount++;
            }
            else
            {
                data.clickCount = 1;
            }
            data.clickTime = time;
            data.pointerPress = newPressed;
            data.rawPointerPress = currentOverGo;
            data.pointerClick = newClick;
            data.lastPress = newPressed;

            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(currentOverGo);
            if (data.pointerDrag != null)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            }
        }

        /// <summary>
        /// Moves the pointer (pressed) onto an object: the first move past the press begins the drag
        /// of the drag handler found at the press; every move sends it a drag event.
        /// </summary>
        public static void DragTo(GameObject over)
        {
            PointerEventData data = Data;
            if (over != null && data.pointerEnter != over)
            {
                MoveTo(over);
            }
            else
            {
                // A small move on the same object, past the drag threshold.
                Vector2 nudge = new Vector2(EventSystem.current.pixelDragThreshold + 1f, 0f);
                data.delta = nudge;
                data.position += nudge;
                Mouse.current.MoveTo(data.position);
            }
            if (data.pointerDrag == null)
            {
                return;
            }
            if (!data.dragging)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (data.dragging)
            {
                // Once dragging, the press no longer makes a click.
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                    data.rawPointerPress = null;
                }
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            }
        }

        /// <summary>Lets the mouse button up where the pointer is: up, click or drop, end of drag.</summary>
        public static void Release(PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            PointerEventData data = Data;
            Mouse.current.SetButton(MouseButton(button), false);
            data.button = button;
            GameObject currentOverGo = data.pointerEnter;

            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject pointerClickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
            if (data.pointerClick != null && data.pointerClick == pointerClickHandler && data.eligibleForClick)
            {
                ExecuteEvents.Execute(data.pointerClick, data, ExecuteEvents.pointerClickHandler);
            }
            else if (data.pointerDrag != null && data.dragging && currentOverGo != null)
            {
                ExecuteEvents.ExecuteHierarchy(currentOverGo, data, ExecuteEvents.dropHandler);
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            data.pointerClick = null;
            if (data.pointerDrag != null && data.dragging)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            }
            data.dragging = false;
            data.pointerDrag = null;
        }

        /// <summary>Turns the mouse wheel over the object under the pointer (notches: + up, - down).</summary>
        public static void Scroll(float notches)
        {
            PointerEventData data = Data;
            Mouse.current.Scroll(notches);
            data.scrollDelta = new Vector2(0f, notches);
            if (data.pointerEnter != null)
            {
                ExecuteEvents.ExecuteHierarchy(data.pointerEnter, data, ExecuteEvents.scrollHandler);
            }
            data.scrollDelta = Vector2.zero;
        }
    }
}
