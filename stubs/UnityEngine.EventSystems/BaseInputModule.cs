// Stand-in for Unity UI's BaseInputModule (UnityEngine.EventSystems): the base of the component that
// turns input into UI events, living beside the EventSystem.
namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
        public EventSystem eventSystem
        {
            get
            {
                EventSystem[] own = GetComponents<EventSystem>();
                return own.Length > 0 ? own[0] : EventSystem.current;
            }
        }

        protected static MoveDirection DetermineMoveDirection(float x, float y)
        {
            return DetermineMoveDirection(x, y, 0.6f);
        }

        protected static MoveDirection DetermineMoveDirection(float x, float y, float deadZone)
        {
            if (new Vector2(x, y).sqrMagnitude < deadZone * deadZone)
            {
                return MoveDirection.None;
            }
            if (Mathf.Abs(x) > Mathf.Abs(y))
            {
                return x > 0f ? MoveDirection.Right : MoveDirection.Left;
            }
            return y > 0f ? MoveDirection.Up : MoveDirection.Down;
        }
    }
}
