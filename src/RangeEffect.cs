/*
 * Keeps an effect object at its target's position every LateUpdate. It deactivates itself and logs
 * an error when given no target, and turns itself back on while a target exists.
 */
using UnityEngine;

public class RangeEffect : MonoBehaviour
{
    GameObject target;
    public void Init(GameObject target)
    {
        this.target = target;
        if (target == null)
        {
            gameObject.SetActive(false);
            Debug.LogError("Target is null");
            return;
        }
        transform.position = target.transform.position;
    }
    private void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.transform.position;
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
    }
}
