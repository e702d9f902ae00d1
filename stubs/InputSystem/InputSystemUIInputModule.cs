// Stand-in for the Unity Input System's UI input module (UnityEngine.InputSystem.UI): it enables the
// UI actions and sends the selected object a move for Navigate, a submit for Submit and a cancel for
// Cancel, as Unity's module does. Pointer events come from PointerSimulator.
using UnityEngine.EventSystems;

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : BaseInputModule
    {
        [SerializeField]
        private InputActionAsset m_ActionsAsset;

        private InputAction m_Navigate;
        private InputAction m_Submit;
        private InputAction m_Cancel;

        public InputActionAsset actionsAsset
        {
            get
            {
                if (m_ActionsAsset == null)
                {
                    m_ActionsAsset = InputActionAsset.standInDefault;
                }
                return m_ActionsAsset;
            }
            set
            {
                bool on = isActiveAndEnabled;
                if (on)
                {
                    Unhook();
                }
                m_ActionsAsset = value;
                if (on)
                {
                    Hook();
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Hook();
        }

        protected override void OnDisable()
        {
            Unhook();
            base.OnDisable();
        }

        private void Hook()
        {
            InputActionAsset asset = actionsAsset;
            InputActionMap ui = asset.FindActionMap("UI");
            if (ui != null)
            {
                ui.Enable();
            }
            // Unity's module takes its move, submit and cancel actions from InputActionReference
            // properties; this stub finds them in the asset by name.
            m_Navigate = asset.FindAction("UI/Navigate") ?? asset.FindAction("Navigate");
            m_Submit = asset.FindAction("UI/Submit") ?? asset.FindAction("Submit");
            m_Cancel = asset.FindAction("UI/Cancel") ?? asset.FindAction("Cancel");
            if (m_Navigate != null)
            {
                // Unity's module sends moves from its update loop and repeats them while the input
                // is held, after moveRepeatDelay and then every moveRepeatRate; this stub sends
                // one move each time Navigate performs.
                m_Navigate.performed += OnNavigate;
            }
            if (m_Submit != null)
            {
                m_Submit.performed += OnSubmit;
            }
            if (m_Cancel != null)
            {
                m_Cancel.performed += OnCancel;
            }
        }

        private void Unhook()
        {
            if (m_Navigate != null)
            {
                m_Navigate.performed -= OnNavigate;
            }
            if (m_Submit != null)
            {
                m_Submit.performed -= OnSubmit;
            }
            if (m_Cancel != null)
            {
                m_Cancel.performed -= OnCancel;
            }
            m_Navigate = m_Submit = m_Cancel = null;
        }

        private GameObject SelectedForNavigation()
        {
            // As in Unity, only the current EventSystem's module acts.
            EventSystem system = eventSystem;
            if (system == null || system != EventSystem.current || !system.sendNavigationEvents)
            {
                return null;
            }
            GameObject selected = system.currentSelectedGameObject;
            return selected != null && selected.activeInHierarchy ? selected : null;
        }

        private void OnNavigate(InputAction.CallbackContext context)
        {
            Vector2 v = context.ReadValue<Vector2>();
            MoveDirection dir = DetermineMoveDirection(v.x, v.y);
            if (dir == MoveDirection.None)
            {
                return;
            }
            GameObject selected = SelectedForNavigation();
            if (selected == null)
            {
                return;
            }
            AxisEventData data = new AxisEventData(eventSystem);
            data.moveVector = v;
            data.moveDir = dir;
            ExecuteEvents.Execute(selected, data, ExecuteEvents.moveHandler);
        }

        private void OnSubmit(InputAction.CallbackContext context)
        {
            GameObject selected = SelectedForNavigation();
            if (selected != null)
            {
                ExecuteEvents.Execute(selected, new BaseEventData(eventSystem), ExecuteEvents.submitHandler);
            }
        }

        private void OnCancel(InputAction.CallbackContext context)
        {
            GameObject selected = SelectedForNavigation();
            if (selected != null)
            {
                ExecuteEvents.Execute(selected, new BaseEventData(eventSystem), ExecuteEvents.cancelHandler);
            }
        }
    }
}
