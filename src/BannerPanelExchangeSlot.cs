/*
 * Shows a ship's maximum exchange value in a banner slot, polling the ShipData passed to Init
 * every frame. Any change rewrites the text and rebuilds the layout; only a rise plays the image
 * effect.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BannerPanelExchangeSlot : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI exchangeText;
    private int exchange;
    public Image exchangeImage;
    private ShipData shipData;
    private RectTransform rect;
    void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    public void Init(ShipData shipData)
    {
        this.shipData = shipData;
        this.exchange = shipData.maxExchange;
        exchangeText.text = this.exchange.ToString();
    }

    void Update()
    {
        if (this.shipData == null)
        {
            return;
        }
        if (!(exchange == this.shipData.maxExchange))
        {
            // A drop, such as 5 to 3, updates the text without the effect.
            if (exchange < this.shipData.maxExchange)
            {
                UIManager.Instance().ImageEffect(exchangeImage, 2f, 0.5f);
            }
            exchange = this.shipData.maxExchange;
            exchangeText.text = exchange.ToString();
            // A new digit count, such as 9 to 10, changes text width, so the layout is rebuilt at
            // once.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        }
    }
}
