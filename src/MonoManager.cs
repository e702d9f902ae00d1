using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Gives classes that are not MonoBehaviours (the Singleton managers, skills, data) frame updates,
/// coroutines and Destroy, through one MonoController object created on first use.
/// </summary>
public class MonoManager : Singleton<MonoManager>
{
    private MonoController controller;

    public MonoManager()
    {
        GameObject obj = new GameObject("MonoController");
        controller = obj.AddComponent<MonoController>();
    }

    public void AddUpdateListener(UnityAction fun)
    {
        controller.AddUpdateListener(fun);
    }

    public void RemoveUpdateListener(UnityAction fun)
    {
        controller.RemoveUpdateListener(fun);
    }

    public void AddLateUpdateListener(UnityAction fun)
    {
        controller.AddLateUpdateListener(fun);
    }

    public void RemoveLateUpdateListener(UnityAction fun)
    {
        controller.RemoveLateUpdateListener(fun);
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        return controller.StartCoroutine(routine);
    }

    public void StopCoroutine(IEnumerator routine)
    {
        controller.StopCoroutine(routine);
    }

    public void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }
}
