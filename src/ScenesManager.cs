using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class ScenesManager:Singleton<ScenesManager>
{
    /// <summary>
    /// 直接加载场景
    /// </summary>
    /// <param name="path"></param>
    /// <param name="func"></param>
    public void LoadScene(string path,UnityEngine.Events.UnityAction func =null)
    {
        // SceneManager.LoadScene finishes the switch on the next frame, so the callback waits
        // for sceneLoaded, when the new scene's objects exist.
        if (func != null)
        {
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = null;
            onLoaded = (scene, mode) => { SceneManager.sceneLoaded -= onLoaded; func(); };
            SceneManager.sceneLoaded += onLoaded;
        }
        SceneManager.LoadScene(path);
    }

    /// <summary>
    /// 异步加载场景
    /// </summary>
    /// <param name="path"></param>
    /// <param name="func"></param>
    public void LoadSceneAsyn(string path,UnityEngine.Events.UnityAction func =null)
    {
        // The coroutine is run on MonoManager because this singleton is not a MonoBehaviour and
        // cannot start coroutines itself.
        MonoManager.Instance().StartCoroutine(ReallyLoadSceneAsyn(path,func));
    }

    private IEnumerator ReallyLoadSceneAsyn(string path, UnityEngine.Events.UnityAction func = null)
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync(path);
        while(!ao.isDone)
        {
            //通过事件中心 向外分发进度情况
            EventCenter.Instance().EventTrigger("进度条更新",ao.progress);
            // Progress passed out here stays below 1; the final value at completion is never sent
            // because the loop exits first.
            yield return ao.progress;
        }

        func?.Invoke();
    }
}
