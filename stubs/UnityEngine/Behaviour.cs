// Stand-in for the Unity engine (UnityEngine.Behaviour): a component that can be enabled and
// disabled; for scripts, toggling calls OnEnable/OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour mb && !m_Destroyed)
                {
                    EngineLoop.OnEnabledChanged(mb);
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy;
    }
}
