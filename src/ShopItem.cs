/*
 * Holds one shop entry's product key, price and quantity, set by ShopController.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public string ProductKey
    {
        get;
        set;
    }           
    public int Price
    {
        get;
        set;
    }           
    public int Quantity
    {
        get;
        set;
    }
}
