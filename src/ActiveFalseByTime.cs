/*
 * Counts time while the object is active and deactivates it once the count reaches _time; the
 * count starts again from zero on every enable.
 */
using UnityEngine;

public class ActiveFalseByTime : MonoBehaviour
{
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
                gameObject.SetActive(false);
                time = 0;
            }
        }
    }
}
