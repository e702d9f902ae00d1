/*
 * Each frame copies the followed camera's orthographic size onto this camera, writing only when
 * the two differ.
 */
using System.Security.Cryptography;
using UnityEngine;

public class CameraSizeFollower : MonoBehaviour
{
    public Camera follow;

    Camera self;

    private void Awake()
    {
        self = GetComponent<Camera>();
    }

    private void Update()
    {
        if(self.orthographicSize != follow.orthographicSize)
        {
            self.orthographicSize = follow.orthographicSize;
        }
    }

}
