/*
 * Wraps Unity IAP for Lua callers. init registers products and starts the store, purchase starts
 * one transaction at a time, and the store listener methods report back through the two Lua
 * callbacks stored by init. Results use 0 for success and -1 for failure, with data in a Lua
 * table. purchase does nothing until OnInitialized has set the controller.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Core;
using UnityEngine.UI;
using XLua;

public class  PurchaseManager : PersistentSingleton<PurchaseManager>,IStoreListener
{
    private IStoreController controller;
    private Action<int,LuaTable> initOnCallback;
    private Action<int,LuaTable> purchaseOnCallback;
    private bool isInitOk;
    private bool isPurchaseing;

    public void init(string[] productIDArray,Action<int,LuaTable> initCallback,Action<int,LuaTable> purchaseCallback)
    {
        //初始化过 则直接回收
        if (isInitOk)
        {
            // A repeat call after success reports 0 with no table and keeps the callbacks from the
            // first call.
            initCallback(0,null);
            return;
        }

        initOnCallback=initCallback;
        purchaseOnCallback = purchaseCallback;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < productIDArray.Length; i++)
        {
            // IDs containing _dingyue_ become subscriptions and every other ID a consumable, so a
            // non-consumable product cannot be declared here.
            if(productIDArray[i].Contains("_dingyue_")){
                builder.AddProduct(productIDArray[i], ProductType.Subscription);
            }else
            {
                  builder.AddProduct(productIDArray[i], ProductType.Consumable);
            }
        }
        UnityPurchasing.Initialize(this, builder);
    }
    /// <summary>
    /// 开始购买
    /// </summary>
    public void purchase(string productID)
    {
        if (controller != null)
        {
            // isPurchaseing blocks a second purchase until ProcessPurchase or OnPurchaseFailed
            // clears it.
            if(isPurchaseing){
                XDebug.Log("正在购买中。。。。。。。。。。。"+productID);
            }else{
                isPurchaseing=true;
                controller.InitiatePurchase(productID);
            }
            XDebug.Log("购买。。。。。。。。。。。"+productID);
        }
        else
        {
            XDebug.Log("购买  没有初始化。。。。。。。。。。。"+productID);
        }
    }

    #region IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {

        isInitOk=true;
        this.controller = controller;
        XDebug.Log("商品  初始化 成功。。。。。。。。。。。");
        var products = controller.products.all;
        // The table is keyed by product ID, each entry holding availability, type and store
        // metadata.
        var lt = CsMain.GetInstance().luaEnv.NewTable();
        foreach (Product product in products)
        {
            var lt1 = CsMain.GetInstance().luaEnv.NewTable();
            lt1.Set("id",product.definition.id);
            lt1.Set("availableToPurchase",product.availableToPurchase);
            lt1.Set("type",product.definition.type);
            lt1.Set("isoCurrencyCode",product.metadata.isoCurrencyCode);
            lt1.Set("localizedPrice",product.metadata.localizedPrice);
            lt1.Set("localizedPriceString",product.metadata.localizedPriceString);
            lt1.Set("localizedTitle",product.metadata.localizedTitle);
            lt1.Set("localizedDescription",product.metadata.localizedDescription);
            
            lt.Set(product.definition.id,lt1);
        }
        initOnCallback(0,lt);
    }


    /// <summary>
    /// 初始化失败回调
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        XDebug.Log("商品 初始化   失败。。。。。。。。。。。"+error);
        isInitOk=false;
        // The init callback gets -1 with no table, and a later init call runs again because
        // isInitOk stays false.
        initOnCallback(-1,null);
    }


    /// <summary>
    /// 购买失败回调
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        XDebug.Log("购买 失败。。。。。。。。。。。");
        LuaTable lt=CsMain.GetInstance().luaEnv.NewTable();
        lt.Set("transactionID",item.transactionID);
        // The table carries only the transaction ID, and the failure reason r is not passed to
        // Lua.
        purchaseOnCallback(-1,lt);
        isPurchaseing=false;
    }



    /// <summary>
    /// 每次购买结束后都会调用
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        LuaTable lt=CsMain.GetInstance().luaEnv.NewTable();
        lt.Set("transactionID",e.purchasedProduct.transactionID);
        lt.Set("receipt",e.purchasedProduct.receipt);
        
        purchaseOnCallback(0,lt);
        isPurchaseing=false;
    	// Returning Complete tells Unity IAP the transaction is finished, so it is not redelivered
    	// on a later start; the receipt goes to Lua in the table above.
    	return PurchaseProcessingResult.Complete;
    }
    #endregion
}
