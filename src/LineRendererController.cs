/*
 * Draws a line through this object's children in child order, in edit mode as well. Children are
 * collected once in Awake. Each Update copies their local positions into the LineRenderer, so
 * moving a child reshapes the line but children added later are not drawn.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using UnityEngine;

[ExecuteInEditMode]
public class LineRendererController : MonoBehaviour
{
    List<Transform> dots = new List<Transform>();
    Vector3[] pos;
    LineRenderer lineRenderer;

    private void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();

        for (int i = 0; i < transform.childCount; i++)
        {
            dots.Add(transform.GetChild(i));
        }
        pos = new Vector3[dots.Count];
        for (int i = 0; i < dots.Count; i++)
        {
            pos[i] = dots[i].localPosition;
        }
    }

    private void Update()
    {
        for (int i = 0; i < dots.Count; i++)
        {
            pos[i] = dots[i].localPosition;
        }

        lineRenderer.positionCount = pos.Length;
        lineRenderer.SetPositions(pos);
    }
}
