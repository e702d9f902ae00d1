// Stand-in for Unity UI's Selectable (UnityEngine.UI): the base of the controls a person can point
// at, press and select. It keeps the states Unity keeps (pointer inside, pointer down, selected,
// interactable), answers IsInteractable with the CanvasGroups above it, selects itself on pointer
// down, and moves the selection on a move event by its Navigation. Colour and sprite transitions are
// not drawn: DoStateTransition is called as in Unity and does nothing more.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation,
        }

        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled,
        }

        private static readonly List<Selectable> s_Selectables = new List<Selectable>();

        [SerializeField]
        private Navigation m_Navigation = Navigation.defaultNavigation;

        [SerializeField]
        private Transition m_Transition = Transition.ColorTint;

        [SerializeField]
        private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

        [SerializeField]
        private SpriteState m_SpriteState;

        [SerializeField]
        private bool m_Interactable = true;

        [SerializeField]
        private Graphic m_TargetGraphic;

        /// <summary>Every enabled Selectable (a copy).</summary>
        public static Selectable[] allSelectablesArray
        {
            get { return s_Selectables.ToArray(); }
        }

        /// <summary>
        /// In Unity this setter, like those of transition, colors, spriteState and targetGraphic,
        /// calls OnSetProperty when the value changes, so the shown state is refreshed; here these
        /// setters only store the value, and no DoStateTransition follows.
        /// </summary>
        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public Transition transition
        {
            get { return m_Transition; }
            set { m_Transition = value; }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }

        public SpriteState spriteState
        {
            get { return m_SpriteState; }
            set { m_SpriteState = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        /// <summary>Unity's shortcut for targetGraphic as an Image.</summary>
        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        /// <summary>
        /// Whether the control itself takes input. Turning it off while it is selected clears the
        /// selection, as in Unity.
        /// </summary>
        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value)
                {
                    return;
                }
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                }
                OnSetProperty();
            }
        }

        protected bool isPointerInside { get; set; }

        protected bool isPointerDown { get; set; }

        protected bool hasSelection { get; set; }

        /// <summary>The control's interactable flag and every CanvasGroup above it allowing interaction.</summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable && GroupsAllowInteraction();
        }

        /// <summary>
        /// The parent walk runs on every call. Unity instead caches the result, updates it when a
        /// CanvasGroup above changes, and then refreshes the shown state. Here a group change is
        /// seen at once, but it triggers no DoStateTransition.
        /// </summary>
        private bool GroupsAllowInteraction()
        {
            Transform t = transform;
            List<CanvasGroup> groups = new List<CanvasGroup>();
            while (t != null)
            {
                t.gameObject.GetComponents(groups);
                bool stop = false;
                foreach (CanvasGroup g in groups)
                {
                    if (g.enabled && !g.interactable)
                    {
                        return false;
                    }
                    if (g.ignoreParentGroups)
                    {
                        stop = true;
                    }
                }
                if (stop)
                {
                    break;
                }
                t = t.parent;
            }
            return true;
        }

        protected override void Awake()
        {
            if (m_TargetGraphic == null)
            {
                // GetComponents, not GetComponent: a missing prefab's placeholder gets no made-up Graphic.
                Graphic[] graphics = GetComponents<Graphic>();
                if (graphics.Length > 0)
                {
                    m_TargetGraphic = graphics[0];
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Selectables.Contains(this))
            {
                s_Selectables.Add(this);
            }
            // A clone starts with the state of its original copied: begin from rest.
            isPointerInside = false;
            isPointerDown = false;
            hasSelection = EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            s_Selectables.Remove(this);
            InstantClearState();
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            s_Selectables.Remove(this);
            base.OnDestroy();
        }

        private void OnSetProperty()
        {
            DoStateTransition(currentSelectionState, false);
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable())
                {
                    return SelectionState.Disabled;
                }
                if (isPointerDown)
                {
                    return SelectionState.Pressed;
                }
                if (hasSelection)
                {
                    return SelectionState.Selected;
                }
                if (isPointerInside)
                {
                    return SelectionState.Highlighted;
                }
                return SelectionState.Normal;
            }
        }

        protected virtual void InstantClearState()
        {
            isPointerInside = false;
            isPointerDown = false;
            hasSelection = false;
            DoStateTransition(SelectionState.Normal, true);
        }

        /// <summary>Shows a state (tint, sprite or animation in Unity; nothing is drawn here).</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }

        private void EvaluateAndTransitionToSelectionState()
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            DoStateTransition(currentSelectionState, false);
        }

        // ---- Navigation --------------------------------------------------------------------------

        /// <summary>The interactable, navigable Selectable nearest in a world direction (by position).</summary>
        public Selectable FindSelectable(Vector3 dir)
        {
            // Unity measures from the point on this control's rect edge that faces the direction
            // to the centre of each candidate's rect. This stub uses both transforms' positions
            // (their pivots) instead, so controls whose pivots are off-centre can be picked
            // differently.
            dir = dir.normalized;
            Vector3 pos = transform.position;
            float maxScore = float.NegativeInfinity;
            Selectable bestPick = null;
            foreach (Selectable sel in s_Selectables)
            {
                if (sel == this || sel == null)
                {
                    continue;
                }
                if (!sel.IsInteractable() || sel.navigation.mode == Navigation.Mode.None)
                {
                    continue;
                }
                Vector3 myVector = sel.transform.position - pos;
                float dot = Vector3.Dot(dir, myVector);
                if (dot <= 0f)
                {
                    continue;
                }
                float score = dot / myVector.sqrMagnitude;
                if (score > maxScore)
                {
                    maxScore = score;
                    bestPick = sel;
                }
            }
            return bestPick;
        }

        public virtual Selectable FindSelectableOnLeft()
        {
            if (m_Navigation.mode == Navigation.Mode.Explicit)
            {
                return m_Navigation.selectOnLeft;
            }
            if ((m_Navigation.mode & Navigation.Mode.Horizontal) != 0)
            {
                // Unity passes transform.rotation * Vector3.left, so on a rotated control it
                // searches along the control's own left; this stub searches along world left, as
                // it does for the other three directions.
                return FindSelectable(Vector3.left);
            }
            return null;
        }

        public virtual Selectable FindSelectableOnRight()
        {
            if (m_Navigation.mode == Navigation.Mode.Explicit)
            {
                return m_Navigation.selectOnRight;
            }
            if ((m_Navigation.mode & Navigation.Mode.Horizontal) != 0)
            {
                return FindSelectable(Vector3.right);
            }
            return null;
        }

        public virtual Selectable FindSelectableOnUp()
        {
            if (m_Navigation.mode == Navigation.Mode.Explicit)
            {
                return m_Navigation.selectOnUp;
            }
            if ((m_Navigation.mode & Navigation.Mode.Vertical) != 0)
            {
                return FindSelectable(Vector3.up);
            }
            return null;
        }

        public virtual Selectable FindSelectableOnDown()
        {
            if (m_Navigation.mode == Navigation.Mode.Explicit)
            {
                return m_Navigation.selectOnDown;
            }
            if ((m_Navigation.mode & Navigation.Mode.Vertical) != 0)
            {
                return FindSelectable(Vector3.down);
            }
            return null;
        }

        private void Navigate(AxisEventData eventData, Selectable sel)
        {
            if (sel != null && sel.IsActive())
            {
                eventData.selectedObject = sel.gameObject;
            }
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            switch (eventData.moveDir)
            {
                case MoveDirection.Right:
                    Navigate(eventData, FindSelectableOnRight());
                    break;
                case MoveDirection.Up:
                    Navigate(eventData, FindSelectableOnUp());
                    break;
                case MoveDirection.Left:
                    Navigate(eventData, FindSelectableOnLeft());
                    break;
                case MoveDirection.Down:
                    Navigate(eventData, FindSelectableOnDown());
                    break;
            }
        }

        // ---- Pointer and selection events --------------------------------------------------------

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            // Pressing a control selects it (unless it takes no part in navigation).
            if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            }
            isPointerDown = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            isPointerDown = false;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            isPointerInside = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            isPointerInside = false;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            hasSelection = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            hasSelection = false;
            EvaluateAndTransitionToSelectionState();
        }

        /// <summary>Makes this the EventSystem's selected object (ignored while a selection change runs).</summary>
        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting)
            {
                return;
            }
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
