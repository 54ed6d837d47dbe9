using System.Collections.Generic;
using EB.Sparx;
using UnityEngine;

/// <summary>
/// A buy button showing a pricing's price (its sale price while on sale, else its buy price): what
/// the first line costs and how much. A touch hands the pricing and a quantity of one to the
/// caller's OnClick; the button buys nothing itself.
/// </summary>
public class PricingButton : BasicInputHandler
{
    public class Config
    {
        public EB.Action<GameStorePricing, int> OnClick;
        public GameStorePricing Pricing;
    }

    [SerializeField] private RedeemerDisplay _price;

    public void Configure(Config config)
    {
        List<RedeemerItem> price = !FuseUtil.IsNullOrEmpty(config.Pricing.Sale) ? config.Pricing.Sale : config.Pricing.Buy;
        _price.SetRedeemerItem(price[0], price[0].Quantity);
        SetOnClickEvent(() =>
        {
            if (config.OnClick != null)
            {
                config.OnClick(config.Pricing, 1);
            }
        });
    }
}
