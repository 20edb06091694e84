// Stands in for the app store's billing service that IAPManager buys through. It answers unpaid:
// every purchase fails as cancelled, unless a test sets Pays (nothing in the game does). Prices are
// the store's price list, empty unless a test fills it. Answers arrive on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Store
{
    public class Product
    {
        public string id;
        public decimal price;
        public string currencyCode;
        public string priceText;
    }

    public static class Billing
    {
        public static bool Pays;
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();
        public const string Cancelled = "cancelled";

        public static void Connect(string[] ids, Action<List<Product>> onConnected)
        {
            Host.Later(() =>
            {
                List<Product> products = new List<Product>();
                foreach (string id in ids)
                {
                    if (Prices.TryGetValue(id, out decimal price))
                        products.Add(new Product { id = id, price = price, currencyCode = "USD", priceText = "$" + price.ToString("F2", CultureInfo.InvariantCulture) });
                }
                onConnected(products);
            });
        }

        // onPaid gets the order's receipt, onFailed the reason.
        public static void Buy(string id, Action<string> onPaid, Action<string> onFailed)
        {
            Host.Later(() =>
            {
                if (Pays)
                    onPaid(Guid.NewGuid().ToString("N"));
                else
                    onFailed(Cancelled);
            });
        }
    }
}
