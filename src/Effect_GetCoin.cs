/*
 * Plays a coin-gain visual effect aimed at the banner's coin button. Init moves the first child to
 * that button's position at z 0, then passes the button's normal color and count to the effect as
 * Color and SpawnCount and enables it. Without the panel or its coin image, nothing is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.VFX;
/// <summary>
/// 获取星币，未来需要默认扩展金币
/// </summary>
public class Effect_GetCoin : MonoBehaviour
{	    

    VisualEffect visualEffect;
    Transform target;
	
    public void Init(int count)
    {
        visualEffect = GetComponent<VisualEffect>();
        BannerPanel bannerPanel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        if (bannerPanel == null || bannerPanel.coinImage == null)
        {
            return;
        }
        Selectable selectable = bannerPanel.coinImage.GetComponentInParent<Selectable>();
        Vector3 pos = selectable.transform.position;
        target = transform.GetChild(0);
        target.position = new Vector3(pos.x, pos.y, 0);
        visualEffect.SetVector4("Color", selectable.colors.normalColor);
        visualEffect.SetInt("SpawnCount", count);
        visualEffect.enabled = true;
    }
}
