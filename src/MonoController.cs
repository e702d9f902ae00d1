using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The scene object MonoManager runs on: it forwards Update and LateUpdate to the listeners that
/// classes which are not MonoBehaviours register through MonoManager.
/// </summary>
public class MonoController : MonoBehaviour
{
    private event UnityAction updateEvent;
    private event UnityAction lateUpdateEvent;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        updateEvent?.Invoke();
    }

    private void LateUpdate()
    {
        lateUpdateEvent?.Invoke();
    }

    public void AddUpdateListener(UnityAction fun)
    {
        updateEvent += fun;
    }

    public void RemoveUpdateListener(UnityAction fun)
    {
        updateEvent -= fun;
    }

    public void AddLateUpdateListener(UnityAction fun)
    {
        lateUpdateEvent += fun;
    }

    public void RemoveLateUpdateListener(UnityAction fun)
    {
        lateUpdateEvent -= fun;
    }
}
