/*
 * Counts time while the object is active and, once it reaches _time, hands the object to
 * PoolManager.SaveGameObject under the key path rather than only deactivating it.
 */
using UnityEngine;

public class ActiveFalseByTimeAndSaveToPool : MonoBehaviour
{
    public string path;
    public float _time;
    private float time;

    private void OnEnable()
    {
        time = 0;
    }

    // Update is called once per frame
    private void Update()
    {
        if (gameObject.activeSelf)
        {
            time += Time.deltaTime;
            if (time >= _time)
            {
                Singleton<PoolManager>.Instance().SaveGameObject(path, gameObject);
                time = 0;
            }
        }
    }
}
