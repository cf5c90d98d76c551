// The start: plays Unity's part for the boot scene and no more. It makes the scene's objects,
// sets the paths and version a player's settings give, and runs frames through the engine
// stand-in's host entry; everything else is the project's own code, from CsStart.Start on.
using System;
using System.IO;
using Core.Resource;
using HotUpdate;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 30;
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
        Directory.CreateDirectory(Application.persistentDataPath);
        Application.version = "1.0.0";

        // The boot scene: the start canvas, the inactive hot-update UI, and CsStart.
        GameObject startCanvas = new GameObject("StartCanvas");
        GameObject hotUpdateGO = new GameObject("HotUpdate");
        hotUpdateGO.SetActive(false);
        hotUpdateGO.transform.parent = startCanvas.transform;
        UpdateUI updateUI = hotUpdateGO.AddComponent<UpdateUI>();
        updateUI.bar = Child<Image>(hotUpdateGO, "Bar");
        updateUI.loadingInfo = Child<Text>(hotUpdateGO, "LoadingInfo");
        updateUI.versionText = Child<Text>(hotUpdateGO, "Version");
        updateUI.detail = Child<Text>(hotUpdateGO, "Detail");
        updateUI.tipsGO = new GameObject("Tips");
        updateUI.tipsGO.transform.parent = hotUpdateGO.transform;
        updateUI.tips_content = Child<Text>(updateUI.tipsGO, "TipsContent");
        CsStart csStart = new GameObject("CsStart").AddComponent<CsStart>();
        csStart.startCanvas = startCanvas;
        csStart.hotUpdateGO = hotUpdateGO;

        Host.Frames(frames);

        CsMain main = CsMain.GetInstance();
        Console.WriteLine("frames run:        " + frames);
        Console.WriteLine("CsMain:            " + main.name);
        Console.WriteLine("read-only dir:     " + FileUtil.GetReadOnlyPath(""));
        Console.WriteLine("write dir:         " + FileUtil.GetWritePath(""));
        Console.WriteLine("target frame rate: " + Application.targetFrameRate);
        Console.WriteLine("Lua environment:   " + (main.luaEnv != null ? "made, with its loaders" : "none"));
        Console.WriteLine("hot update UI:     " + (hotUpdateGO.activeSelf ? "shown" : "not shown"));
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }
}
