/*
 * Forwarders, callable from Lua, to the PurchaseManager singleton: one passes product IDs and two
 * callbacks to its init, the other asks it to buy one product by ID.
 */
using System;
using Core;
using XLua;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class PurchaseWaper
{
    public static void initPurchase(string[] productIDArray, Action<int, LuaTable> initCallback, Action<int, LuaTable> purchaseCallback)
    {
        PurchaseManager.Instance.init(productIDArray, initCallback, purchaseCallback);
    }

    public static void purchaseProduct(string productID)
    {
        PurchaseManager.Instance.purchase(productID);
    }
}
