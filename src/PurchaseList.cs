/*
 * Serializable product row whose accessors read the Android product id, value and price fields.
 */
using UnityEngine;

[System.Serializable]
public class PurchaseList {
    public int id;
    public string purchaseKey;
    public string productIdForIOS;
    public string productIdForAndroid;
    public int valueForIOS;
    public int valueForAndroid;
    public int priceForIOS;
    public int priceForAndroid;

    public string productId {
        get{ return productIdForAndroid; }
    }

    public int value {
        get{ return valueForAndroid; }
    }

    public int price {
        get{ return priceForAndroid; }
    }

    public string priceString { 
        // N0 formats with group separators and no decimals in the current culture, so 1200 becomes
        // ￥1,200.
        get { return "￥" + price.ToString("N0"); }
    }

    public string SuccessMessage {
        get {
            string message = string.Empty;
            // Inserts value rather than price, so the message reports the amount bought.
            message = string.Format("ぱん玉{0}のご購入が完了しました。\nありがとうございます。", value);
            return message;
        }
    }
}
