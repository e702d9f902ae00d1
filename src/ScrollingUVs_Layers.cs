/*
 * Scrolls a texture on this renderer's shared material by adding uvAnimationRate times frame time
 * to an offset, and applies it only while the renderer is enabled.
 */
using UnityEngine;

public class ScrollingUVs_Layers : MonoBehaviour
{
    public Vector2 uvAnimationRate = new Vector2(1f, 0);
    public string textureName = "_MainTex";

    Vector2 uvOffset = Vector2.zero;

    void LateUpdate()
    {
        uvOffset += (uvAnimationRate * Time.deltaTime);
        if (GetComponent<Renderer>().enabled)
        {
            GetComponent<Renderer>().sharedMaterial.SetTextureOffset(textureName, uvOffset);
        }
    }
}
