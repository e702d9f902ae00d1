/*
 * Counts time only while the BasePanel on the same object reports show, and calls Hide on it once
 * the count reaches _time; each enable resets the count and fetches the panel again.
 */
using UnityEngine;

public class ActiveFalseByTimeForPanel : MonoBehaviour
{
    public float _time;
    private float time;
    private BasePanel panel;

    private void OnEnable()
    {
        time = 0;
        panel = GetComponent<BasePanel>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (panel.show)
        {
            time += Time.deltaTime;
            if (time >= _time)
            {
                panel.Hide();
            }
        }
    }
}
