/*
 * Drives the purchase, web notice, social share and analytics, Game Center and ping wrappers from
 * C# and from a Lua environment obtained through TestLua.Env. Every test calls Host.Reset first
 * and then advances frames, because these wrappers answer through deferred callbacks, frame-timed
 * delays or messages sent to their objects. The tests check that each request gets exactly one
 * answer in the expected form, and that requests made while an earlier one is still pending are
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using XLua;
using Xunit;
using static TestLua;

public class ServiceTests
{
    [Fact]
    public void Purchases_InitOnceThenOneUnpaidOrApprovedPurchaseAtATime()
    {
        Host.Reset();
        Env();
        List<string> inits = new List<string>(), buys = new List<string>(), lateBuys = new List<string>();
        LuaTable products = null;
        // A failed or repeated init passes nil, so products keeps the table from the successful
        // init.
        Action<int, LuaTable> init = (code, t) => { inits.Add(code + (t == null ? " nil" : " table")); products = t ?? products; };
        Action<int, LuaTable> buy = (code, t) => buys.Add(code + " " + t.Get<string>("transactionID") + " " + t.Get<string>("receipt"));
        string[] ids = { "gem_60", "vip_dingyue_30" };

        // Before init a purchase is only logged; a store with nothing to sell fails to initialize.
        PurchaseWaper.purchaseProduct("gem_60");
        // With no product ids the store cannot initialize, and the init callback gets -1 and nil.
        PurchaseWaper.initPurchase(new string[0], init, buy);
        PurchaseWaper.purchaseProduct("gem_60");
        Host.Frames(2);
        Assert.Equal(new[] { "-1 nil" }, inits);
        Assert.Empty(buys);

        PurchaseWaper.initPurchase(ids, init, buy);
        Assert.Equal(new[] { "-1 nil", "0 table" }, inits);
        // Each product is a table keyed by its id, with its ProductType read back as a long.
        LuaTable gem = products.Get<LuaTable>("gem_60"), vip = products.Get<LuaTable>("vip_dingyue_30");
        Assert.Equal("gem_60", gem.Get<string>("id"));
        Assert.Equal((long)ProductType.Consumable, gem.Get<long>("type"));
        Assert.Equal((long)ProductType.Subscription, vip.Get<long>("type"));
        Assert.True(vip.Get<bool>("availableToPurchase"));
        Assert.Equal("", vip.Get<string>("localizedPriceString"));

        // A second init answers (0, nil) and keeps the first purchase callback.
        PurchaseWaper.initPurchase(ids, init, (code, t) => lateBuys.Add("late"));
        Assert.Equal("0 nil", inits[2]);

        // One purchase at a time; the stand-in answers unpaid.
        PurchaseWaper.purchaseProduct("gem_60");
        // This second request is made while the first is pending and is dropped, so only one
        // result, transaction T1 with an empty receipt, reaches the callback.
        PurchaseWaper.purchaseProduct("vip_dingyue_30");
        Host.Frame();
        Assert.Equal(new[] { "-1 T1 " }, buys);

        // Paid only through the test's own call.
        PurchaseWaper.purchaseProduct("vip_dingyue_30");
        // Approve completes the pending purchase with the given transaction id and receipt, and
        // the original callback receives code 0.
        Assert.True(StandardPurchasingModule.Instance().Approve("GPA.42", "receipt-42"));
        Host.Frames(2);
        Assert.Equal(new[] { "-1 T1 ", "0 GPA.42 receipt-42" }, buys);
        Assert.Empty(lateBuys);
    }

    [Fact]
    public void WebNotice_PageMessageReachesLuaAsPathAndTable_CloseDestroysView()
    {
        Host.Reset();
        LuaEnv env = Env();
        env.DoString("notices = {} function onNotice(path, args) notices[#notices + 1] = path .. ' ' .. args.id .. ' ' .. args.name end");
        // Closing when no notice is open must not throw.
        WebNotice.Instance.closeNotice();

        WebNotice.Instance.openNotice(10, 20, 300, 400, "http://127.0.0.1/notice.html", env.Global.Get<Action<string, LuaTable>>("onNotice"));
        UniWebView view = UnityEngine.Object.FindObjectOfType<UniWebView>();
        Assert.Equal(new[] { 10f, 20f, 300f, 400f }, new[] { view.Frame.x, view.Frame.y, view.Frame.width, view.Frame.height });
        Assert.Equal("http://127.0.0.1/notice.html", view.Url);
        Assert.True(view.Shown);

        // The message path becomes the first argument, and the query becomes a table with
        // URL-decoded values, so gold%20box arrives as "gold box".
        view.ReceivePageMessage("uniwebview://reward?id=7&name=gold%20box");
        Assert.Equal("reward 7 gold box", env.DoString("return table.concat(notices, '|')")[0]);

        WebNotice.Instance.closeNotice();
        Assert.False(view.Shown);
        // The view is hidden at once and destroyed on the next frame. The closeNotice call after
        // that finds nothing to close.
        Host.Frame();
        Assert.True(view == null);
        WebNotice.Instance.closeNotice();
    }

    [Fact]
    public void Social_ShareWaitsForScreenshotDropsSecond_AuthorizeAndAnalyticsReachUmeng()
    {
        Host.Reset();
        LuaEnv env = Env();
        Umeng.Analytics.Asked.Clear();
        string shot = Application.persistentDataPath + "/shot.png";
        Umeng.JSONObject attrs = new Umeng.JSONObject();
        attrs.Add("item", "gem");
        env.Global.Set("attrs", attrs);
        env.DoString(@"shares, auths = {}, {}
            local S = CS.XSocialWaper
            S.directShare(2, 'http://t', 'title', 'content', 'shot.png', function(code, msg) shares[#shares + 1] = code .. ' ' .. msg end)
            S.directShare(3, 'http://t2', 't2', 'c2', 'second.png', function() shares[#shares + 1] = 'second' end)
            S.openShareShare('t3', 'c3', 'third.png', 'http://app')
            for _, p in ipairs({2, 7, 5}) do S.authorize(p, function(t) auths[#auths + 1] = p .. ' ' .. t.stCode .. ' ' .. t.message end) end
            S.umUserLevel(12) S.umStartDuplicate('d1') S.umEndDuplicate('d1') S.umEvent('ev') S.umEventJson('buy', attrs)");
        Func<string> shares = () => (string)env.DoString("return table.concat(shares, '|')")[0];

        // Only the first share takes its screenshot at once; the second directShare and the
        // openShareShare both arrive while it is pending and are dropped.
        Assert.Equal(new[] { "shot.png" }, Host.Screenshots);
        // Platforms 2 and 7 each answer -1 at once and log one Authorize entry; platform 5 yields
        // neither a callback nor an entry.
        Assert.Equal("2 -1 no social service here|7 -1 no social service here", env.DoString("return table.concat(auths, '|')")[0]);
        Assert.Equal(new[] { "UMSocial.Authorize WEIXIN", "UMSocial.Authorize FACEBOOK", "SetUserLevel 12", "StartLevel d1",
            "FinishLevel d1", "Event ev", "Event buy {\"item\":\"gem\"}" }, Umeng.Analytics.Asked);
        Umeng.Analytics.Asked.Clear();

        // The share goes out only after more than 0.5 s of frames.
        Host.FrameTime = 0.2f;
        try
        {
            Host.Frames(2);
            Assert.Equal("", shares());
            Host.Frame();
            Assert.Equal("-1 no social service here", shares());
            Assert.Equal(new[] { "UMSocial.DirectShare WEIXIN content " + shot + " title http://t" }, Umeng.Analytics.Asked);

            env.DoString("CS.XSocialWaper.openShareShare('t3', 'c3', 'third.png', 'http://app')");
            Host.Frames(3);
        }
        finally { Host.FrameTime = 1f / 30f; }
        Assert.Equal(new[] { "shot.png", "third.png" }, Host.Screenshots);
        // Asked[0] is the earlier DirectShare entry. The image path is logged in full under
        // persistentDataPath.
        Assert.Equal("UMSocial.OpenShareWithImagePath WEIXIN,WEIXIN_CIRCLE c3 " + Application.persistentDataPath + "/third.png t3 http://app",
            Umeng.Analytics.Asked[1]);
    }

    [Fact]
    public void GameCenter_VerifyMessageOrRefusalCompletesThePendingLoginOnce()
    {
        Host.Reset();
        List<string> got = new List<string>();
        GameCenterManager gc = GameCenterManager.Instance;
        // The callback is held until a verify message arrives.
        gc.authenticateAndVerify((ok, msg) => got.Add(ok + " " + msg));
        Assert.Empty(got);
        Host.Send(gc.gameObject, "IOSGameGameCenterVerifyInfo", "info");
        Host.Frame();
        // The login is already complete, so this success message is ignored and got keeps one
        // entry.
        Host.Send(gc.gameObject, "IOSGameGameCenterVerifySuccess", "late");
        Assert.Equal(new[] { "True info" }, got);

        got.Clear();
        gc.authenticateAndVerify((ok, msg) => got.Add(ok + " " + msg));
        Host.Frame();
        Host.Send(gc.gameObject, "IOSGameGameCenterVerifyFail", "late");
        // The second login also completes once, with false and the wrapper's fixed text instead of
        // the "late" payload.
        Assert.Equal(new[] { "False 授权失败" }, got);
    }

    [Fact]
    public void Ping_SeveralPingsOn127_EachCallbackOnceFromCsMainFrames()
    {
        Host.Reset();
        LuaEnv env = Env();
        // Marks that module as loaded, so require returns without loading it, and leaves the
        // update_lua and lateupdate_lua globals nil.
        env.DoString("package.loaded['brarevel.e'] = true update_lua, lateupdate_lua = nil, nil");
        Umeng.Analytics.Asked.Clear();
        CsMain.GetInstance().enterGame();
        Assert.Equal(new[] { "track start_lu" }, Umeng.Analytics.Asked);

        List<string> got = new List<string>();
        foreach (string name in new[] { "a", "b", "c" })
            PingServerManager.Instance.pingServer("127.0.0.1", (ip, ms) => got.Add(name + " " + ip + " " + (ms >= 0)));
        Stopwatch sw = Stopwatch.StartNew();
        // Replies come back at their own pace, so frames run until all three callbacks arrive or
        // 10 s of wall time pass.
        while (got.Count < 3 && sw.ElapsedMilliseconds < 10000)
        {
            Host.Frame();
            Thread.Sleep((int)(Host.FrameTime * 1000) + 1);            // frames no faster than real time, so the 3 s timeout is real
        }
        // Extra frames would expose a callback that fired twice. Sorting removes the dependence on
        // reply order.
        Host.Frames(3);
        got.Sort();
        Assert.Equal(new[] { "a 127.0.0.1 True", "b 127.0.0.1 True", "c 127.0.0.1 True" }, got);

        PingServerManager.Instance.pingServer("unanswered.invalid", (ip, ms) => got.Add(ip + " " + ms));
        Host.Frames(100);                                              // over 3 s with no answer
        // At the default 1/30 s per frame, 100 frames are about 3.33 s. The failed ping reports -1
        // and is the fourth entry, which also shows that no earlier callback ran again.
        Assert.Equal("unanswered.invalid -1", got[3]);
    }
}
