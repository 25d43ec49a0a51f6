/*
 * The shop's product list as stored in Resources "Data/InApp": the last product is the
 * non-consumable one.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class InAppPurchaseInfo
{
    public List<InAppInfo> InAppInfo;
}
