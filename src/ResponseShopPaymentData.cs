/*
 * Data shape for a shop payment result: a status string and a product ID.
 */
using System;

[Serializable]
public class ResponseShopPaymentData
{
    public string status;
    public string product_id;
}
