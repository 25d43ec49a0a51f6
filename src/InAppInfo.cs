/*
 * One product of the shop's list in Resources "Data/InApp"; price is replaced by the store's
 * localized price once the store has answered, and coins holds digits.
 */
using System;

[Serializable]
public class InAppInfo
{
    public string productID;
    public string price;
    public string coins;
    public string priceInUSD;
    public string currencyCode;
}
