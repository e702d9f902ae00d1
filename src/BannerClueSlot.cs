using UnityEngine;

/// <summary>One of the clue marks on the banner: lit once that clue is found.</summary>
public class BannerClueSlot : MonoBehaviour
{
    public void Refresh(bool found)
    {
        transform.Find("Found").gameObject.SetActive(found);
    }
}
