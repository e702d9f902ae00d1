// Stand-in for Unity UI's EventSystem (UnityEngine.EventSystems): tracks the selected object and
// sends select/deselect as Unity does. If the scene has none, EventSystem.current makes one on first
// use: a GameObject "EventSystem" with this component and an InputSystemUIInputModule, as a Unity
// scene with UI holds. The pointer (mouse) is driven by PointerSimulator; HostInput is the host's
// entry to both.
using System.Collections.Generic;
using UnityEngine.InputSystem.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        [SerializeField]
        private bool m_sendNavigationEvents = true;

        [SerializeField]
        private int m_DragThreshold = 10;

        private GameObject m_CurrentSelected;

        private bool m_SelectionGuard;

        private BaseEventData m_DummyData;

        // Made by EventSystem.current because the scene had none; it gives way to one the game makes.
        private bool m_MadeByStandIn;

        /// <summary>
        /// The enabled EventSystem. Stand-in: when none is enabled, one is made on first use (a scene
        /// with UI always holds one in Unity).
        /// </summary>
        public static EventSystem current
        {
            get
            {
                for (int i = m_EventSystems.Count - 1; i >= 0; i--)
                {
                    if (m_EventSystems[i] == null)
                    {
                        m_EventSystems.RemoveAt(i);
                    }
                }
                if (m_EventSystems.Count == 0)
                {
                    GameObject go = new GameObject("EventSystem");
                    go.SetActive(false);
                    EventSystem system = go.AddComponent<EventSystem>();
                    system.m_MadeByStandIn = true;
                    go.AddComponent<InputSystemUIInputModule>();
                    go.SetActive(true);
                }
                return m_EventSystems[0];
            }
            set
            {
                int index = m_EventSystems.IndexOf(value);
                if (index >= 0)
                {
                    m_EventSystems.RemoveAt(index);
                    m_EventSystems.Insert(0, value);
                }
            }
        }

        public bool sendNavigationEvents
        {
            get { return m_sendNavigationEvents; }
            set { m_sendNavigationEvents = value; }
        }

        public int pixelDragThreshold
        {
            get { return m_DragThreshold; }
            set { m_DragThreshold = value; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        /// <summary>True while SetSelectedGameObject is sending its deselect/select events.</summary>
        public bool alreadySelecting
        {
            get { return m_SelectionGuard; }
        }

        private BaseEventData baseEventDataCache
        {
            get
            {
                if (m_DummyData == null)
                {
                    m_DummyData = new BaseEventData(this);
                }
                return m_DummyData;
            }
        }

        /// <summary>
        /// Changes the selection: the old object gets OnDeselect, the new one OnSelect. Refused (with
        /// an error) while a selection change is already running.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected)
                {
                    return;
                }
                GameObject old = m_CurrentSelected;
                if (old != null)
                {
                    ExecuteEvents.Execute(old, pointer, ExecuteEvents.deselectHandler);
                }
                m_CurrentSelected = selected;
                if (selected != null)
                {
                    ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
                }
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, baseEventDataCache);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_MadeByStandIn)
            {
                if (!m_EventSystems.Contains(this))
                {
                    m_EventSystems.Add(this);
                }
                return;
            }
            // The game's own EventSystem replaces one made for want of it, taking its selection.
            foreach (EventSystem made in m_EventSystems.ToArray())
            {
                if (made != null && made.m_MadeByStandIn)
                {
                    if (m_CurrentSelected == null)
                    {
                        m_CurrentSelected = made.m_CurrentSelected;
                    }
                    m_EventSystems.Remove(made);
                    Destroy(made.gameObject);
                }
            }
            if (!m_EventSystems.Contains(this))
            {
                m_EventSystems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        public override string ToString()
        {
            return "<b>Selected:</b>" + m_CurrentSelected;
        }
    }
}
