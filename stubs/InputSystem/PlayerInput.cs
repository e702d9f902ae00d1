// Stand-in for the Unity Input System's PlayerInput component (UnityEngine.InputSystem): holds the
// actions asset and enables it while the component is enabled. With no asset set (the game's
// .inputactions file is missing art), it uses InputActionAsset.standInDefault.
namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        [SerializeField]
        private InputActionAsset m_Actions;

        [SerializeField]
        private string m_DefaultActionMap;

        private InputActionMap m_CurrentActionMap;

        public InputActionAsset actions
        {
            get
            {
                if (m_Actions == null)
                {
                    m_Actions = InputActionAsset.standInDefault;
                }
                return m_Actions;
            }
            set
            {
                if (m_Actions == value)
                {
                    return;
                }
                bool wasActive = inputIsActive;
                if (wasActive)
                {
                    DeactivateInput();
                }
                m_Actions = value;
                m_CurrentActionMap = null;
                if (wasActive || isActiveAndEnabled)
                {
                    ActivateInput();
                }
            }
        }

        public bool inputIsActive
        {
            get { return m_Actions != null && m_Actions.enabled; }
        }

        /// <summary>Enables the actions: every map (stand-in: the asset's split into maps is a guess).</summary>
        public void ActivateInput()
        {
            actions.Enable();
            if (m_CurrentActionMap == null && !string.IsNullOrEmpty(m_DefaultActionMap))
            {
                m_CurrentActionMap = actions.FindActionMap(m_DefaultActionMap);
            }
        }

        public void DeactivateInput()
        {
            actions.Disable();
        }

        private void OnEnable()
        {
            ActivateInput();
        }

        private void OnDisable()
        {
            DeactivateInput();
        }
    }
}
