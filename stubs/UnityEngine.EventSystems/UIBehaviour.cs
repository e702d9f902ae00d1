// Stand-in for Unity UI's UIBehaviour (UnityEngine.EventSystems): the base of the UI components, with
// the MonoBehaviour messages as protected virtual methods that subclasses override.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>Enabled and on an active object.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        /// <summary>Whether the component has been destroyed.</summary>
        public bool IsDestroyed()
        {
            return this == null;
        }
    }
}
