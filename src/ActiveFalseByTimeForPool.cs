/*
 * Counts time while the object is active and, at _time, returns it to PoolManager under the path
 * given by Init; if Init was never called, it only deactivates the object.
 */
using UnityEngine;

public class ActiveFalseByTimeForPool : MonoBehaviour
{
    public float _time;
    private float time;
    private string path;

    private void OnEnable()
    {
        time = 0;
    }

    /// <summary>
    /// OnEnable does not clear the path, so it stays set when the object is reused.
    /// </summary>
    public void Init(string path)
    {
        this.path = path;
    }
    // Update is called once per frame
    private void Update()
    {
        if (gameObject.activeSelf)
        {
            time += Time.deltaTime;
            if (time >= _time)
            {
                if (path != null)
                {
                    Singleton<PoolManager>.Instance().SaveGameObject(path, gameObject);
                }
                else
                {
                    gameObject.SetActive(false);
                }
                time = 0;
            }
        }
    }
}
