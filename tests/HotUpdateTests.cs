/*
 * Runs the hot update end to end. UpdateUI on an activated object starts the update, which talks
 * HTTP to a listener that this class answers on a free loopback port from the served dictionary.
 * Each test lays out read-only and writable directories under a temporary root and fills served
 * with version files and downloads. It then steps frames with RunUntil until the game is entered
 * or a tip appears. The serving thread records every requested path in asked, which proves whether
 * a file was downloaded. Dispose closes the listener, which ends that thread, and deletes the
 * root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Core.Resource;
using HotUpdate;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// UpdateUI.Start -> UpdateMgr.startUpdate against an HTTP server of the test's own on 127.0.0.1.
public class HotUpdateTests : IDisposable
{
    /// <summary>
    /// Maps a request path, without its leading slash, to the body sent back; the server thread
    /// reads it under lock(served).
    /// </summary>
    readonly Dictionary<string, string> served = new Dictionary<string, string>();
    /// <summary>
    /// Every path the server was asked for, in arrival order, appended under the same lock as the
    /// lookup.
    /// </summary>
    readonly List<string> asked = new List<string>();
    readonly HttpListener server = new HttpListener();
    /// <summary>
    /// A fresh root per instance; xUnit makes one instance per test, so tests never see each
    /// other's files.
    /// </summary>
    readonly string root = Path.Combine(Path.GetTempPath(), "hotupdate-" + Guid.NewGuid().ToString("N"));
    readonly string url;
    UpdateUI ui;

    public HotUpdateTests()
    {
        // FreePort returns a port that was free a moment ago, and the listener binds it right
        // away.
        url = "http://127.0.0.1:" + FreePort() + "/";
        server.Prefixes.Add(url);
        server.Start();
        // A background thread, so a GetContext still blocking doesn't keep the test process alive.
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        // Closing the listener makes the blocked GetContext throw, and Serve returns.
        server.Close();
        Directory.Delete(root, true);
    }

    static int FreePort()
    {
        // Port 0 lets the operating system pick an unused port, read back before the socket is
        // released.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext c;
            // GetContext throws once the listener is stopped or closed, and that is the only way
            // the loop ends.
            try { c = server.GetContext(); } catch (Exception) { return; }
            // A request for /v/version.txt is looked up as "v/version.txt", the form the tests use
            // as keys.
            string path = c.Request.Url.AbsolutePath.TrimStart('/');
            string body;
            lock (served) { asked.Add(path); served.TryGetValue(path, out body); }
            // Unknown paths get 404 with an empty body, and known ones get 200 with their UTF-8
            // text.
            c.Response.StatusCode = body == null ? 404 : 200;
            byte[] b = Encoding.UTF8.GetBytes(body ?? "");
            c.Response.OutputStream.Write(b, 0, b.Length);
            c.Response.Close();
        }
    }

    /// <summary>
    /// Lowercase hex MD5 of the UTF-8 text, the form used both in version lists and in download
    /// paths.
    /// </summary>
    static string Md5(string s) { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant(); }

    /// <summary>
    /// Takes flat triples of name, hash and size, and builds
    /// {"version_list":[{"n":..,"m":..,"s":..},..]}; s is written unquoted, so it must be numeric
    /// text.
    /// </summary>
    static string List(params string[] nameMd5Size)
    {
        List<string> items = new List<string>();
        for (int i = 0; i < nameMd5Size.Length; i += 3)
            items.Add("{\"n\":\"" + nameMd5Size[i] + "\",\"m\":\"" + nameMd5Size[i + 1] + "\",\"s\":" + nameMd5Size[i + 2] + "}");
        return "{\"version_list\":[" + string.Join(",", items) + "]}";
    }

    /// <summary>
    /// ro plays the read-only streaming assets and rw the writable persistent data, as StartUpdate
    /// assigns them.
    /// </summary>
    string ReadOnly(string path) { return Path.Combine(root, "ro", path); }
    string Write(string path) { return Path.Combine(root, "rw", path); }

    static void Put(string path, string text)
    {
        // Parent directories are created first, since version files sit under v/.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    // The update scene as CsMain.startGame leaves it: directories set, hotUpdateGO activated.
    void StartUpdate(string resUrl)
    {
        // Both directories live under the test's root, and FileUtil gets each with a trailing
        // slash.
        Application.persistentDataPath = Path.Combine(root, "rw");
        Application.streamingAssetsPath = Path.Combine(root, "ro");
        Application.version = "1.0.0";
        Directory.CreateDirectory(Application.persistentDataPath);
        FileUtil.SetReadOnlyDirectory(Application.streamingAssetsPath + "/");
        FileUtil.SetWriteDirectory(Application.persistentDataPath + "/");
        // Every download is requested as this base URL followed by its path.
        AppConst.UpdateResUrl = resUrl;
        AppConst.redirectUrl = "http://127.0.0.1/newest";
        CsMain.GetInstance().luaEnv = LuaEnvSingleton.Instance;
        // Marking brarevel.e as loaded lets require succeed without a file; update_lua sets
        // entered, so entering the game becomes visible as a Lua global.
        LuaEnvSingleton.Instance.DoString("package.loaded['brarevel.e'] = true entered = false function update_lua() entered = true end");
        GameObject go = new GameObject("hotUpdate");
        // The object stays inactive until every UI field is set, because activation is what starts
        // the update.
        go.SetActive(false);
        ui = go.AddComponent<UpdateUI>();
        ui.bar = new GameObject("bar").AddComponent<Image>();
        ui.loadingInfo = new GameObject("loadingInfo").AddComponent<Text>();
        ui.versionText = new GameObject("versionText").AddComponent<Text>();
        ui.tipsGO = new GameObject("tips");
        // Tips start hidden; a visible tipsGO is how the tests see that the update stopped with a
        // message.
        ui.tipsGO.SetActive(false);
        ui.tips_content = new GameObject("tips_content").AddComponent<Text>();
        ui.detail = new GameObject("detail").AddComponent<Text>();
        go.SetActive(true);
    }

    static bool Entered() { return LuaEnvSingleton.Instance.Global.Get<bool>("entered"); }

    /// <summary>
    /// Steps up to 500 frames with 10 ms pauses between them, at least five seconds, so the HTTP
    /// replies can arrive; returns false if done never holds.
    /// </summary>
    static bool RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 500; i++)
        {
            Host.Frame();
            if (done()) return true;
            Thread.Sleep(10);
        }
        return false;
    }

    [Fact]
    public void FullUpdateSavesChangedFilesAndEntersGame()
    {
        Host.Reset();
        string e = "print('e')", a = "asset bytes", same = "unchanged";
        // The installed copy is version 3, with e.lu under an old hash and same.txt already
        // current.
        Put(ReadOnly("v/version.txt"), "3");
        Put(ReadOnly("v/version_file_list.json"), List("brarevel/e.lu", Md5("old"), "3", "same.txt", Md5(same), "9"));
        // mini.txt equals the app's 1.0.0, so neither the maintenance tip nor the reinstall tip is
        // raised.
        served["v/mini.txt"] = "1.0.0";
        served["v/version.txt"] = "4";
        // The server lists e.lu with a new hash, a new android/a.ab, and same.txt with its old
        // hash and size.
        served["v/version_file_list.json"] = List("brarevel/e.lu", Md5(e), e.Length.ToString(), "android/a.ab", Md5(a), a.Length.ToString(), "same.txt", Md5(same), "9");
        // Each download is served at its name followed by its MD5.
        served["brarevel/e.lu" + Md5(e)] = e;
        served["android/a.ab" + Md5(a)] = a;
        StartUpdate(url);

        Assert.True(RunUntil(() => Entered()));
        Assert.Equal(e, File.ReadAllText(Write("brarevel/e.lu")));
        Assert.Equal(a, File.ReadAllText(Write("android/a.ab")));
        // same.txt's hash matches the local list, so it is never requested.
        Assert.DoesNotContain(asked, p => p.StartsWith("same.txt"));
        // The new version number and the server's full list are saved to the writable directory.
        Assert.Equal("4", File.ReadAllText(Write("v/version.txt")));
        VersionList saved = JsonUtility.FromJson<VersionList>(File.ReadAllText(Write("v/version_file_list.json")));
        string[] names = Array.ConvertAll(saved.version_list, i => i.n);
        // The saved order isn't checked, so the names are sorted before comparing.
        Array.Sort(names, StringComparer.Ordinal);
        Assert.Equal(new[] { "android/a.ab", "brarevel/e.lu", "same.txt" }, names);
        // Once the game is entered the bar is full, the completion message shows and the update
        // object is hidden.
        Assert.Equal(1f, ui.bar.fillAmount);
        Assert.Equal("更新完成，开始进入游戏！", ui.loadingInfo.text);
        Assert.Equal("V 1.0.0", ui.versionText.text);
        Assert.False(ui.gameObject.activeSelf);
    }

    [Fact]
    public void InstallChangeClearsWriteDirectoryAndSameVersionEntersWithoutDownload()
    {
        Host.Reset();
        // The package is at version 5, while _inst records 4, the version the writable files were
        // made for.
        Put(ReadOnly("v/version.txt"), "5");
        Put(Write("_inst"), "4");
        Put(Write("brarevel/old.lu"), "x");
        Put(Write("android/old.ab"), "x");
        Put(Write("v/version.txt"), "4");
        served["v/mini.txt"] = "1.0.0";
        served["v/version.txt"] = "5";
        served["v/version_file_list.json"] = List("brarevel/e.lu", Md5("new"), "3");
        StartUpdate(url);

        Assert.True(RunUntil(() => Entered()));
        Assert.Equal("5", File.ReadAllText(Write("_inst")));
        // The mismatch wipes brarevel, android and v from the writable directory and stores 5 in
        // _inst.
        Assert.False(Directory.Exists(Write("brarevel")) || Directory.Exists(Write("android")) || Directory.Exists(Write("v")));
        // Server and package both report 5, so the listed e.lu is never downloaded.
        Assert.DoesNotContain(asked, p => p.StartsWith("brarevel/"));
        Assert.False(ui.gameObject.activeSelf);
    }

    [Fact]
    public void BadMd5OutsidePathFailedSaveAndMissingListStopWithATip()
    {
        Host.Reset();
        string good = "good", evil = "evil";
        Put(ReadOnly("v/version.txt"), "1");
        served["v/mini.txt"] = "1.0.0";
        served["v/version.txt"] = "2";
        // One listed file will be served with content that doesn't match its hash, and the other
        // has a name that climbs out of the writable directory.
        served["v/version_file_list.json"] = List("brarevel/e.lu", Md5(good), "4", "../../evil.txt", Md5(evil), "4");
        served["brarevel/e.lu" + Md5(good)] = "tampered";
        // Uri resolution drops the ../ segments, so that request arrives as evil.txt followed by
        // its hash.
        served["evil.txt" + Md5(evil)] = evil;
        StartUpdate(url);

        // Waits until both files were requested, so the checks below concern what happened after
        // the downloads.
        Assert.True(RunUntil(() => asked.Contains("evil.txt" + Md5(evil)) && asked.Contains("brarevel/e.lu" + Md5(good))));
        // Extra frames give the failed results time to be handled before the asserts.
        Host.Frames(20);
        Assert.True(RunUntil(() => ui.tipsGO.activeSelf));
        Assert.Equal("请检查网络", ui.loadingInfo.text);
        // The tampered file isn't saved, nothing is written outside the root, and version.txt
        // isn't written.
        Assert.False(File.Exists(Write("brarevel/e.lu")));
        Assert.False(File.Exists(Path.GetFullPath(Write("../../evil.txt"))));
        Assert.False(File.Exists(Write("v/version.txt")));
        Assert.False(Entered());

        Host.Reset();
        // _inst 1 matches the read-only version 1 left from the first run, so the writable
        // directory isn't wiped and the blocking directory stays.
        Put(Write("_inst"), "1");
        Directory.CreateDirectory(Write("brarevel/e.lu"));              // the downloaded file can't be saved
        served["v/version_file_list.json"] = List("brarevel/e.lu", Md5(good), "4");
        served["brarevel/e.lu" + Md5(good)] = good;
        StartUpdate(url);
        // A save that fails stops the update with the same network tip as a failed download.
        Assert.True(RunUntil(() => ui.tipsGO.activeSelf));
        Assert.Equal("请检查网络", ui.loadingInfo.text);
        Assert.False(File.Exists(Write("v/version.txt")));
        Assert.False(Entered());

        Host.Reset();
        // Without the file list the server answers 404, and that also ends in the network tip.
        served.Remove("v/version_file_list.json");
        StartUpdate(url);
        Assert.True(RunUntil(() => ui.tipsGO.activeSelf));
        Assert.Equal("请检查网络", ui.loadingInfo.text);
    }

    [Fact]
    public void MaintenanceReInstallAndNoServerStopWithATip()
    {
        Host.Reset();
        Put(ReadOnly("v/version.txt"), "1");
        // A mini version of "100" leads to the maintenance tip in tips_content instead of a
        // download.
        served["v/mini.txt"] = "100";
        StartUpdate(url);
        Assert.True(RunUntil(() => ui.tipsGO.activeSelf));
        Assert.Equal("维护中，请稍等", ui.tips_content.text);

        Host.Reset();
        // 2.0.0 is above the app's 1.0.0, so the player is told to install the newest version.
        served["v/mini.txt"] = "2.0.0";
        StartUpdate(url);
        Assert.True(RunUntil(() => ui.tipsGO.activeSelf));
        Assert.Equal("请安装最新版本", ui.loadingInfo.text);
        // Clicking the tip text opens redirectUrl, which Host.OpenedUrls records.
        ui.tips_content.GetComponent<EventTriggerListener>().OnPointerClick(new PointerEventData(null));
        Assert.Equal(new[] { "http://127.0.0.1/newest" }, Host.OpenedUrls);

        Host.Reset();
        // With the listener stopped every request fails, so the update stops before it ever asks
        // for version.txt.
        server.Stop();
        StartUpdate(url);
        Assert.True(RunUntil(() => ui.tipsGO.activeSelf));
        Assert.Equal("请检查网络", ui.loadingInfo.text);
        Assert.DoesNotContain(asked, p => p == "v/version.txt");
        Assert.False(Entered());
    }
}
