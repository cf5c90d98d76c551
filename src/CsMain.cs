/*
 * Boots the game through one persistent CsMain, which sets up the file directories, frame settings
 * and a shared Lua environment. It registers loader wrapped in a SignatureLoader, reads the
 * HotConfig Lua module into AppConst, then starts the analytics, attribution, sign-in and support
 * SDKs from those values. startGame either activates the hot update object, whose flow later calls
 * enterGame, or calls enterGame at once. enterGame runs the Lua entry module and caches its global
 * hooks, which Update, LateUpdate and the focus and pause callbacks then forward to.
 */
using UnityEngine;
using XLua;
using System.IO;
using System.Threading;

using Core;
using Core.Resource;
using Helpshift;
using com.adjust.sdk;

using System;
using HotUpdate;


public class CsMain : MonoBehaviour
{
    public LuaEnv luaEnv;
    /// <summary>
    /// Stays false until enterGame has run, so Update and LateUpdate do nothing before the Lua
    /// entry module is loaded.
    /// </summary>
    private bool isStart = false;
    /// <summary>
    /// Lua hooks cached by enterGame; each stays null if Lua does not define that global, and every
    /// caller checks for null.
    /// </summary>
    private LuaFunction updateCall = null;
	private LuaFunction lateUpdateCall = null;
	private LuaFunction appFocusCall = null;
    private LuaFunction appPauseCall = null;
    private TouchManager touchManager = new TouchManager();
    static CsMain instance = null;

    private static string go_name = "_leomain";

	private int GCFrame = 0;

	public static string PUBLIC_KEY = "BgIAAACkAABSU0ExAAQAAAEAAQAJumZwkMXeDSzTM5iXxBh/QutNL7yNSdLkddvtpJyLN1l9wNMr+CKTm9a2y58vrAeG8vH0LFVfFeAnymUOjCfWL8jyU27KbNBRCsHQu88iA2gnDQc5cqc7MUozTte5toiEm5tTsVH+Zi8c4HP40mAWiY9fn+LIVv9Ds85jkLMRzA==";

    /// <summary>
    /// Creates a GameObject named go_name on first call, keeps it across scene loads and attaches
    /// the one CsMain; later calls return the same component.
    /// </summary>
    public static CsMain  GetInstance()
    {
        if (instance == null)
        {
            GameObject go_tmp = new UnityEngine.GameObject(go_name);
            DontDestroyOnLoad(go_tmp);
            instance =  go_tmp.AddComponent<CsMain>();
        }
        return instance;
    }


    /// <summary>
    /// Turns a dotted module name into a path ("a.b" becomes "a/b.lu") and rewrites filepath so the
    /// caller sees where the bytes came from. A copy in the writable directory wins, except for
    /// names containing HotConfig, which are always read from streaming assets.
    /// </summary>
    public byte[] loader(ref string filepath)
    {   
        string moduleName = filepath;
        filepath = Application.persistentDataPath + "/" + (moduleName.Replace('.','/')) + ".lu";
        if (File.Exists(filepath) && moduleName.IndexOf("HotConfig") == -1)
        { 
           return File.ReadAllBytes(filepath);
        }
        else
        {
            filepath = Application.streamingAssetsPath + "/" + (moduleName.Replace('.','/')) + ".lu";

            // The loop blocks the calling thread in 1 ms sleeps until the request is done, so the
            // loader stays synchronous.
            using (WWW tmp_www =  new WWW(filepath))
            {
                while(!tmp_www.isDone)
                    Thread.Sleep(1);

                return tmp_www.bytes;
            }
        }
    }

   
    public void preProgressCfg()
    {
        luaEnv.DoString("require 'HotConfig'");
        LuaTable tmp_hcfg =  luaEnv.Global.Get<LuaTable>("_h_c_");
        LuaTable tmp_scfg =  luaEnv.Global.Get<LuaTable>("_t_s_");
        AppConst.gameID = luaEnv.Global.Get<string>("_GAME_ID");
        AppConst.UpdateResUrl = "http://" + tmp_hcfg.Get<string>("h") + "/" + tmp_hcfg.Get<string>("d") + "/" + AppConst.getSystemType() + "_res/";
        AppConst.redirectUrl = tmp_hcfg.Get<string>("u");

        AppConst.flyerID = tmp_scfg.Get<string>("f_id");
        AppConst.adToken = tmp_scfg.Get<string>("a_to");
        AppConst.helpID = tmp_scfg.Get<string>("h_id");
        AppConst.isDebug = tmp_scfg.Get<bool>("isDebug");
   }


    /// <summary>
    /// Relies on the AppConst values from preProgressCfg, so it must run after it. An ID or token
    /// equal to "--" skips that SDK, and isDebug sets the logging level for each.
    /// </summary>
    private void initInmobiAndUM()
    {
        bool isDebug = AppConst.isDebug;
        //UM
        Umeng.Analytics.Start();
        Umeng.Analytics.SetLogEnabled(isDebug);

        XSocialManager.Instance.init();
        if(AppConst.flyerID != "--")
        {
            AppsFlyer.setAppsFlyerKey("APPSFLYER_DEV_KEY");
            AppsFlyer.setIsDebug(isDebug);
            AppsFlyer.setAppID(AppConst.flyerID);
            AppsFlyer.init("APPSFLYER_DEV_KEY");
        }
        if(AppConst.adToken != "--")
        {
            AdjustEnvironment enumEnv = AdjustEnvironment.Sandbox;
            AdjustLogLevel enumLogLevel = AdjustLogLevel.Verbose;
            if(isDebug)
            {
                enumEnv = AdjustEnvironment.Sandbox;
                enumLogLevel = AdjustLogLevel.Verbose;
            }
            else
            {
                enumEnv = AdjustEnvironment.Production;
                enumLogLevel = AdjustLogLevel.Suppress;
            }
            // The third argument is true only in the non-debug branch, where Production is chosen
            // and logs are suppressed.
            AdjustConfig config = new AdjustConfig(AppConst.adToken, enumEnv, enumLogLevel == AdjustLogLevel.Suppress);
            config.setLogLevel(enumLogLevel);
            Adjust.start(config);

        }

        // Play Games is always configured and activated, and it requests an ID token on sign-in.
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config2 = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration
            .Builder()
                .RequestIdToken()
                .Build();

        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config2);
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = isDebug;
        GooglePlayGames.PlayGamesPlatform.Activate();

        // The support SDK is installed only for the two matched game IDs; any other ID leaves it
        // uninstalled.
        if(AppConst.helpID != "--")
        {
            if (AppConst.gameID == "game001")
            {
                HelpshiftSdk.getInstance().install("HELPSHIFT_API_KEY_GAME001", "sample-studio.helpshift.example", AppConst.helpID);
            }
            else if (AppConst.gameID == "game002")
            {
                HelpshiftSdk.getInstance().install("HELPSHIFT_API_KEY_GAME002", "sample-studio.helpshift.example", AppConst.helpID);
            }
        }
    }

    /// <summary>
    /// Order matters: directories and the Lua environment come first, then the builtins and the
    /// loader, then config, then the SDKs. A non-null hotUpdateGO is only activated, and its update
    /// flow calls enterGame when it is done.
    /// </summary>
    public void startGame(GameObject hotUpdateGO)
    {
        
        FileUtil.SetReadOnlyDirectory(Application.streamingAssetsPath + "/");
        FileUtil.SetWriteDirectory(Application.persistentDataPath + "/");

        Application.targetFrameRate = 30;
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        luaEnv = LuaEnvSingleton.Instance;
        // Native rapidjson and pb are registered as builtins so Lua can require them.
        luaEnv.AddBuildin ("rapidjson", XLua.LuaDLL.Lua.LoadRapidJson);
        luaEnv.AddBuildin ("pb", XLua.LuaDLL.Lua.LoadPB);
        luaEnv.AddLoader(new SignatureLoader(PUBLIC_KEY, new LuaEnv.CustomLoader(loader)));
        preProgressCfg();
        initInmobiAndUM();

       
        if(hotUpdateGO != null )
            hotUpdateGO.SetActive(true);
        else
        {
            enterGame();
        }

    }
    
    /// <summary>
    /// Runs the Lua entry module first, so the hooks it defines exist before isStart is set and
    /// they are cached.
    /// </summary>
    public void enterGame()
    {

        Umeng.DplusAgent.track("start_lu"); 

        luaEnv.DoString("require 'brarevel.e'");
        isStart = true;
        updateCall = luaEnv.Global.Get<LuaFunction>("update_lua");
     
        lateUpdateCall = luaEnv.Global.Get<LuaFunction>("lateupdate_lua");
		
        appFocusCall = luaEnv.Global.Get<LuaFunction>("onapplicationfocus_lua");
		
        appPauseCall = luaEnv.Global.Get<LuaFunction>("onapplicationpause_lua");
        touchManager.Init();
    }
	
	

    /// <summary>
    /// On each frame after start, pumps sockets, handles touches, passes the frame delta to Lua,
    /// and advances pinging while it is active.
    /// </summary>
    void Update()
    {
        if(isStart)
        {
            XSocketManager.Instance.updateProcess();
            touchManager.Update();
            if(updateCall != null)
                updateCall.Call(Time.deltaTime);
            if(PingServerManager.Instance.isPinging)
            {
                PingServerManager.Instance.progress();
            }
        }
    }

    void LateUpdate()
    {
        if(isStart && lateUpdateCall != null)
            lateUpdateCall.Call(Time.deltaTime);
		
    }
	
	/// <summary>
	/// Focus and pause are forwarded even before isStart is set, but only after enterGame has
	/// cached the hooks.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if(appFocusCall != null)
			appFocusCall.Call(focus);
	}
	
	void OnApplicationPause(bool pause)
	{
		if(appPauseCall != null)
			appPauseCall.Call(pause);
	}
}
