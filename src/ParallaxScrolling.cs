/*
 * Moves this object along x or y by speed each physics step and recycles its backgrounds: each
 * time the travelled distance passes another multiple of length, the front entry is moved to the
 * far side of the last one and rotated to the back of the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxScrolling : MonoBehaviour
{
    public List<GameObject> backgrounds;
    public float speed = 5f; // 视差滚动速度
    /// <summary>
    /// Captured in Awake; the controller changes speed and restores it from this value.
    /// </summary>
    public float initSpeed;
    int count = 1;
    public bool horizental = true;
    public Vector3 length;
    void Awake()
    {
        initSpeed = speed;
    }

    void FixedUpdate()
    {
        if (horizental)
        {
            // Time.deltaTime returns the fixed step inside FixedUpdate, so the object moves speed
            // units per second.
            transform.localPosition += new Vector3(speed * Time.deltaTime, 0, 0);
        }
        else
        {
            transform.localPosition += new Vector3(0, speed * Time.deltaTime, 0);
        }
        if (horizental)
        {
            // count is the number of swaps plus one; with length.x 20, for example, the first swap
            // fires past x = -20 and the next past -40. backgrounds must not be empty.
            if (transform.localPosition.x < -length.x * count)
            {
                count++;
                backgrounds[0].transform.localPosition = backgrounds[backgrounds.Count - 1].transform.localPosition + length;
                backgrounds.Add(backgrounds[0]);
                backgrounds.RemoveAt(0);
            }
            else if (transform.localPosition.x > length.x * count)
            {
                count++;
                backgrounds[0].transform.localPosition = backgrounds[backgrounds.Count - 1].transform.localPosition - length;
                backgrounds.Add(backgrounds[0]);
                backgrounds.RemoveAt(0);
            }
        }
        //竖直方向
        else if (!horizental)
        {

            if (transform.localPosition.y < -length.y * count)
            {
                count++;
                backgrounds[0].transform.localPosition = backgrounds[backgrounds.Count - 1].transform.localPosition + length;
                backgrounds.Add(backgrounds[0]);
                backgrounds.RemoveAt(0);
            }
            else if (transform.localPosition.y > length.y * count)
            {
                count++;
                backgrounds[0].transform.localPosition = backgrounds[backgrounds.Count - 1].transform.localPosition - length;
                backgrounds.Add(backgrounds[0]);
                backgrounds.RemoveAt(0);
            }
        }
    }
}
