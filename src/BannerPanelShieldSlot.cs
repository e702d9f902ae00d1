/*
 * Mirrors the exchange slot for the ship's maximum shield: Init stores the ShipData and shows its
 * value, then Update compares each frame and refreshes on change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BannerPanelShieldSlot : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI shieldText;
    private int shield;
    public Image shieldImage;
    private ShipData shipData;
    private RectTransform rect;
    void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    public void Init(ShipData shipData)
    {
        this.shipData = shipData;
        this.shield = shipData.maxShield;
        shieldText.text = shield.ToString();
    }

    void Update()
    {
        // Update does nothing until Init has supplied shipData.
        if (this.shipData == null)
        {
            return;
        }
        if (shield != this.shipData.maxShield)
        {
            // Only an increase flashes the shield image through UIManager.
            if (shield < this.shipData.maxShield)
            {
                UIManager.Instance().ImageEffect(shieldImage, 2f, 0.5f);
            }
            shield = this.shipData.maxShield;
            shieldText.text = shield.ToString();
            // Rebuilds this slot's layout immediately so the resized text fits.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);

        }
    }
}
