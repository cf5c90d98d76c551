/*
 * Exercises the C# side that Lua calls and is called from. This covers the boot-time config check
 * in CsStart, the frame and touch hooks CsMain forwards after enterGame, behaviour-tree tasks,
 * language and trigger components, and the types reachable as CS.* from Lua. Env from TestLua
 * gives the shared Lua environment. Each test primes it with DoString to define the globals the C#
 * code looks up, then reads results back through Run or Global.Get. Startup and engine callbacks
 * happen only inside Host.Frame, so the objects are built first and a frame is stepped afterwards.
 */
using System;
using System.IO;
using AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using brarevel.ExComponent;
using Core.Resource;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Wraper;
using XLua;
using XMiniMap;
using Xunit;
using static TestLua;

public class LuaTests
{
    /// <summary>
    /// Returns the chunk's first result as text, or null when the chunk returns nothing; Lua
    /// numbers go through Convert.ToString.
    /// </summary>
    static string Run(LuaEnv env, string chunk)
    {
        object[] r = env.DoString(chunk);
        return r.Length > 0 ? Convert.ToString(r[0]) : null;
    }

    // Console output (Debug.Log and LogError) while a runs.
    static string Capture(System.Action a)
    {
        // Both streams go to one writer, so logs and errors land in one string in order; the
        // originals are restored even if a throws.
        TextWriter o = Console.Out, e = Console.Error;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        Console.SetError(w);
        try { a(); }
        finally { Console.SetOut(o); Console.SetError(e); }
        return w.ToString();
    }

    /// <summary>
    /// Lays out the start scene: CsStart with its canvas, and an inactive hotUpdateGO whose state
    /// shows whether boot went on.
    /// </summary>
    static GameObject BootScene()
    {
        GameObject hot = new GameObject("hotUpdateGO");
        hot.SetActive(false);
        CsStart start = new GameObject("CsStart").AddComponent<CsStart>();
        start.startCanvas = new GameObject("startCanvas");
        start.hotUpdateGO = hot;
        return hot;
    }

    [Fact]
    public void Boot_RefusesUnsignedHotConfig_AndBehindTheCheckFillsAppConst()
    {
        Host.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "lua-boot-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // A script shorter than the 128-byte signature named in the expected log.
        File.WriteAllText(Path.Combine(dir, "HotConfig.lu"), "_GAME_ID = 'unsigned'");
        string streaming = Application.streamingAssetsPath, persistent = Application.persistentDataPath;
        Application.streamingAssetsPath = dir;
        Application.persistentDataPath = dir;
        try
        {
            // Clears any HotConfig left from another test, so CsStart has to read and verify the
            // file.
            Env().DoString("package.loaded.HotConfig = nil _GAME_ID = nil");
            GameObject hot = BootScene();
            // CsStart's startup runs in this frame, and its log is captured for the refusal
            // message.
            string log = Capture(Host.Frame);

            Assert.Contains(Path.Combine(dir, "HotConfig.lu") + " is shorter than its 128-byte signature", log);
            // The refused script never runs, so _GAME_ID stays nil and hotUpdateGO stays inactive.
            Assert.Null(LuaEnvSingleton.Instance.Global.Get<string>("_GAME_ID"));
            Assert.False(hot.activeSelf);
            // Both FileUtil directories and the 30 fps target are set even though boot stopped at
            // the signature.
            Assert.Equal(dir + "/x", FileUtil.GetReadOnlyPath("x"));
            Assert.Equal(dir + "/x", FileUtil.GetWritePath("x"));
            Assert.Equal(30, Application.targetFrameRate);

            // A longer script with a wrong signature is refused too.
            File.WriteAllBytes(Path.Combine(dir, "HotConfig.lu"), new byte[200]);
            Host.Reset();
            BootScene();
            // 200 bytes are long enough, but they carry no valid signature.
            Assert.Contains("HotConfig.lu has an invalid signature", Capture(Host.Frame));

            // Behind the check: HotConfig already loaded.
            Host.Reset();
            // With package.loaded.HotConfig already true, the file isn't read, and the globals set
            // here are what CsStart reads.
            LuaEnvSingleton.Instance.DoString(@"package.loaded.HotConfig = true
                _h_c_ = {h = 'res.example.org', d = 'g2', u = 'http://redirect.example.org'}
                _t_s_ = {f_id = '--', a_to = 'adtok', h_id = 'help9', isDebug = true}
                _GAME_ID = 'game002'");
            hot = BootScene();
            log = Capture(Host.Frame);

            Assert.True(hot.activeSelf);
            Assert.Equal("http://res.example.org/g2/android_res/", AppConst.UpdateResUrl);
            Assert.Equal("http://redirect.example.org", AppConst.redirectUrl);
            Assert.Equal("game002", AppConst.gameID);
            Assert.True(AppConst.isDebug);
            // f_id is '--', so the app-ID line is skipped.
            Assert.DoesNotContain("[AppsFlyer]", log);
            // The a_to value is the token, started in sandbox, verbose mode while isDebug is true.
            Assert.Contains("[Adjust] start adtok Sandbox Verbose", log);
            // The h_id line names a key built from the upper-cased game ID, followed by h_id.
            Assert.Contains("[Helpshift] install HELPSHIFT_API_KEY_GAME002 sample-studio.helpshift.example help9", log);

            // Each '--' setting is skipped; Helpshift also needs a known game.
            Host.Reset();
            LuaEnvSingleton.Instance.DoString("_t_s_ = {f_id = 'fly1', a_to = '--', h_id = 'help9', isDebug = false} _GAME_ID = 'game003'");
            BootScene();
            log = Capture(Host.Frame);
            Assert.Contains("[AppsFlyer] setAppID fly1", log);
            // a_to is '--' this time, so the token line is gone.
            Assert.DoesNotContain("[Adjust]", log);
            Assert.DoesNotContain("[Helpshift]", log);
        }
        finally
        {
            Application.streamingAssetsPath = streaming;
            Application.persistentDataPath = persistent;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void EnterGame_FrameHooksAndFirstTouchReachLua()
    {
        Host.Reset();
        LuaEnv env = Env();
        // require of brarevel.e is satisfied up front; rec builds one logger per hook and turns
        // vector tables into "x,y,z" text.
        env.DoString(@"package.loaded['brarevel.e'] = true
            log = {}
            local function rec(name) return function(v)
                if type(v) == 'table' then v = v.x .. ',' .. v.y .. ',' .. v.z end
                log[#log + 1] = name .. ' ' .. tostring(v)
            end end
            update_lua = rec('update') lateupdate_lua = rec('late')
            onapplicationfocus_lua = rec('focus') onapplicationpause_lua = rec('pause')
            onTouchBegin_lua = rec('begin') onTouchMove_lua = rec('move') onTouchEnd_lua = rec('end')");
        // An EventSystem has to exist so the touch handling can ask whether a pointer is over UI.
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        // A fixed frame time of 0.25 makes the delta passed to update_lua and lateupdate_lua
        // exact; finally restores 1/30.
        Host.FrameTime = 0.25f;
        try
        {
            Host.Frame();
            // Before enterGame no hook runs, so the log stays empty.
            Assert.Equal("", Run(env, "return table.concat(log, '|')"));

            // enterGame switches on the per-frame calls, and each following frame logs update,
            // then late.
            CsMain.GetInstance().enterGame();
            Host.Frame();
            // Within a frame the touch callback runs before update_lua, so begin is logged ahead
            // of that frame's pair; the position arrives with z 0.
            Host.Touches.Add(new Touch { position = new Vector2(10, 20), phase = TouchPhase.Began });
            Host.Frame();
            Host.Touches[0] = new Touch { position = new Vector2(12, 26), phase = TouchPhase.Moved };
            Host.Frame();
            // A Stationary touch sends nothing.
            Host.Touches[0] = new Touch { position = new Vector2(12, 26), phase = TouchPhase.Stationary };
            Host.Frame();
            Host.Touches[0] = new Touch { position = new Vector2(13, 27), phase = TouchPhase.Ended };
            Host.Frame();
            // Finger 3 is over UI, so its Began isn't passed to Lua.
            Host.PointersOverUI.Add(3);
            Host.Touches[0] = new Touch { fingerId = 3, position = new Vector2(1, 1), phase = TouchPhase.Began };
            Host.Frame();
            // Focus and pause changes reach their hooks at once, outside any frame, with the new
            // state.
            Host.Focus(false);
            Host.Pause(true);
        }
        finally { Host.FrameTime = 1f / 30f; }

        // Six frames after enterGame give six update/late pairs; begin, move and end sit before
        // the pair of the frame that carried them.
        string u = "update 0.25|late 0.25|";
        Assert.Equal(u + "begin 10.0,20.0,0.0|" + u + "move 12.0,26.0,0.0|" + u + u + "end 13.0,27.0,0.0|" + u + u
            + "focus false|pause true", Run(env, "return table.concat(log, '|')"));
    }

    [Fact]
    public void AiTasks_MapLuaCodesToTaskStatus()
    {
        Host.Reset();
        LuaEnv env = Env();
        // Both CsharpCall globals record their arguments and return ai_code, so with ai_code nil
        // they return nothing.
        env.DoString(@"ai_code = nil
            function AI_CommonAction_CsharpCall(name, idx, target) ai_args = name .. ' ' .. idx .. ' ' .. target if ai_code then return ai_code end end
            AI_CommonCondition_CsharpCall = AI_CommonAction_CsharpCall");
        GameObject npc = new GameObject("npc");
        // idx and target_idx go to Lua after the action or condition name, giving "attack 4 9".
        AIInterface ai = npc.AddComponent<AIInterface>();
        ai.idx = 4;
        ai.target_idx = 9;
        npc.AddComponent<BehaviorTree>();
        GameObject bare = new GameObject("bare");

        Task[] tasks = { new CommonAction { ActionName = "attack" }, new CommonCondition { ConditionName = "near" } };
        foreach (Task task in tasks)
        {
            task.gameObject = npc;
            // OnAwake looks up the task object's AIInterface, so it runs again whenever gameObject
            // changes.
            task.OnAwake();
            // The counters are static and shared, so only their increase is checked.
            int before = CommonAction.CommonActionCount + CommonCondition.CommonConditionCount;
            // 0 maps to Inactive, 1 to Failure, 2 to Success and 3 to Running, while an unknown 7
            // or no value at all gives Failure.
            string[] codes = { "0", "1", "2", "3", "7", "nil" };
            TaskStatus[] expected = { TaskStatus.Inactive, TaskStatus.Failure, TaskStatus.Success, TaskStatus.Running, TaskStatus.Failure, TaskStatus.Failure };
            for (int i = 0; i < codes.Length; i++)
            {
                env.DoString("ai_code = " + codes[i]);
                Assert.Equal(expected[i], task.OnUpdate());
            }
            Assert.Equal((task is CommonAction ? "attack" : "near") + " 4 9", Run(env, "return ai_args"));
            // Every OnUpdate that reaches Lua adds one to its class's counter, six here.
            Assert.Equal(before + codes.Length, CommonAction.CommonActionCount + CommonCondition.CommonConditionCount);

            // Without an AIInterface the task fails and Lua is not asked.
            task.gameObject = bare;
            // After OnAwake on an object without an AIInterface, the task has no arguments to
            // pass.
            task.OnAwake();
            env.DoString("ai_code = 2 ai_args = nil");
            Assert.Equal(TaskStatus.Failure, task.OnUpdate());
            // ai_args stays nil and the counters don't move, so Lua was not called.
            Assert.Null(env.Global.Get<string>("ai_args"));
            Assert.Equal(before + codes.Length, CommonAction.CommonActionCount + CommonCondition.CommonConditionCount);
        }
    }

    [Fact]
    public void Language_TextAndSpriteFromLua()
    {
        Host.Reset();
        // The returned word carries the id, so the text shows which id was asked for.
        Env().DoString("function GetLanguage_CsharpCall(id) return 'word' .. id end");
        GameObject label = new GameObject("label");
        Text text = label.AddComponent<Text>();
        // lanID 12 yields word12.
        label.AddComponent<LanguageInterface>().lanID = 12;
        GameObject unset = new GameObject("unset");
        Text kept = unset.AddComponent<Text>();
        kept.text = "keep";
        // Left without a lanID, this LanguageInterface keeps the existing text.
        unset.AddComponent<LanguageInterface>();

        GameObject icon = new GameObject("icon");
        Image image = icon.AddComponent<Image>();
        SpriteMap map = icon.AddComponent<SpriteMap>();
        map.sprites = new Sprite[2];
        for (int i = 0; i < 2; i++)
        {
            map.sprites[i] = Sprite.Create(null, new Rect(0, 0, 4, 4), Vector2.zero);
            map.sprites[i].name = "word" + (i + 4);
        }
        // lanID 5 yields word5, the name of sprites[1], which becomes the Image's sprite.
        icon.AddComponent<LanguageSpriteMapInterface>().lanID = 5;

        // All three components act at startup in this frame.
        Host.Frame();
        Assert.Equal("word12", text.text);
        Assert.Equal("keep", kept.text);
        Assert.Same(map.sprites[1], image.sprite);
    }

    [Fact]
    public void FlyItem_HidesObjectsWhenLuaSaysSo()
    {
        Host.Reset();
        LuaEnv env = Env();
        // The Lua function gives the answer, and hide_fly switches it.
        env.DoString("hide_fly = false function HideFlyItemObjsByQuality_CsharpCall() return hide_fly end");
        FlyItemInterface fly = new GameObject("fly").AddComponent<FlyItemInterface>();
        GameObject a = new GameObject("a"), b = new GameObject("b");
        fly.hideObjs = new[] { a, b };
        Host.Frame();

        // A false answer leaves every object active.
        fly.HideFlyItemObjsByQuality();
        Assert.True(a.activeSelf && b.activeSelf);
        env.DoString("hide_fly = true");
        // A true answer deactivates every object in hideObjs.
        fly.HideFlyItemObjsByQuality();
        Assert.False(a.activeSelf || b.activeSelf);
    }

    [Fact]
    public void TriggerHandler_RelaysTaggedObjectsToLua()
    {
        Host.Reset();
        LuaEnv env = Env();
        env.DoString(@"hits = {}
            function onEnter(go) hits[#hits + 1] = 'enter ' .. tostring(go == player) end
            function onExit(go) hits[#hits + 1] = 'exit ' .. tostring(go == player) end");
        GameObject zone = new GameObject("zone");
        TriggerHandler handler = zone.AddComponent<TriggerHandler>();
        // The handler names the Lua globals to call on enter and exit, and only objects tagged
        // targetTag are relayed.
        handler.onTriggerEnter2D = "onEnter";
        handler.onTriggerExit2D = "onExit";
        handler.targetTag = "Player";
        GameObject player = new GameObject("player");
        player.tag = "Player";
        GameObject enemy = new GameObject("enemy");
        enemy.tag = "Enemy";
        // player is exposed to Lua so the callbacks can check identity with go == player.
        env.Global.Set("player", player);

        // The enemy's events are dropped by tag, and Stay has no name set, so only the player's
        // enter and exit reach Lua.
        foreach (GameObject other in new[] { enemy, player })
        {
            Collider2D col = other.AddComponent<Collider2D>();
            Host.Send(zone, "OnTriggerEnter2D", col);
            Host.Send(zone, "OnTriggerStay2D", col);
            Host.Send(zone, "OnTriggerExit2D", col);
        }
        Assert.Equal("enter true|exit true", Run(env, "return table.concat(hits, '|')"));
    }

    [Fact]
    public void Wraps_ReachedFromLua()
    {
        Host.Reset();
        LuaEnv env = Env();
        AudioSource music = new GameObject("music").AddComponent<AudioSource>();
        // 44100 samples at 44100 Hz is a one-second clip.
        music.clip = AudioClip.Create("theme", 44100, 1, 44100, false);
        AudioSource sfx = new GameObject("sfx").AddComponent<AudioSource>();
        // 4410 samples at 44100 Hz is a 0.1-second clip, shorter than the four frames stepped
        // later.
        sfx.clip = AudioClip.Create("hit", 4410, 1, 44100, false);
        GameObject marker = new GameObject("marker");
        env.Global.Set("music", music);
        env.Global.Set("sfx", sfx);
        env.Global.Set("marker", marker);
        // Both collections are static, so they are emptied before this test records into them.
        LocalNotification.ClearNotifications();
        Umeng.Analytics.Asked.Clear();

        // Tables with x, y and z are accepted wherever a Vector3 is expected.
        object[] r = env.DoString(@"
            local sm = CS.BJ.SoundManager()
            sm.MusicVolume = 0.5
            sm:PlayBackgroundMusic(music)
            local same = sm.backgroundMusic == music
            sm:OnMusic(false)
            sm.SfxVolume = 0.5
            local copy = sm:PlaySound(sfx, {x = 1, y = 2, z = 3}, 0.5)
            local kept = sm:PlaySoundNotDestory(sfx, {x = 0, y = 0, z = 0})
            local again = sm:PlaySound2(sfx, {x = 4, y = 5, z = 6})
            sm:OnSound(false)
            local none = sm:PlaySound(sfx, {x = 0, y = 0, z = 0})
            return CS.BitWaper.xor(12, 10), same, sm.MusicOn, sm.SfxOn, copy, kept, again, none");
        // xor(12, 10) is 1100 ^ 1010 = 0110 = 6, which comes back as a Lua integer and so as long.
        Assert.Equal(6L, r[0]);
        // backgroundMusic holds the source just played; OnMusic(false) and OnSound(false) switch
        // MusicOn and SfxOn off.
        Assert.Equal(new object[] { true, false, false }, new[] { r[1], r[2], r[3] });
        // Background music loops at MusicVolume 0.5 and stops when music is switched off.
        Assert.True(music.loop);
        Assert.False(music.isPlaying);
        Assert.Equal(0.5f, music.volume);
        // PlaySound plays a new copy at the given position, at SfxVolume times the argument: 0.5 *
        // 0.5 = 0.25.
        AudioSource copy = (AudioSource)r[4], kept = (AudioSource)r[5];
        Assert.True(copy.isPlaying && kept.isPlaying && sfx.isPlaying);
        Assert.Equal(new Vector3(1, 2, 3), copy.transform.position);
        Assert.Equal(0.25f, copy.volume, 4);
        // PlaySound2 plays the source itself, moves it to the position and returns it.
        Assert.Same(sfx, r[6]);
        Assert.Equal(new Vector3(4, 5, 6), sfx.transform.position);
        // With sound off, PlaySound returns nil.
        Assert.Null(r[7]);
        // Four frames of 1/30 s, about 0.13 s, outlast the 0.1-second clip; the PlaySound copy is
        // destroyed, while the PlaySoundNotDestory one stays.
        Host.Frames(4);
        Assert.True(copy.gameObject == null);
        Assert.False(kept.gameObject == null);

        // read is 3 + 90 + 0 = 93, and state 2 is FreshState.Remove.
        r = env.DoString(@"
            local d = CS.XMiniMap.MapMailData(marker, {x = 1, y = 2, z = 3}, {x = 0, y = 90, z = 0}, 0)
            local read = d.worldPos.z + d.worldEuler.y + d.state
            d.state = 2
            d.worldPos = {x = 7, y = 8, z = 9}
            return d, read, d.renderObj == marker");
        MapMailData data = (MapMailData)r[0];
        Assert.Equal(93.0, r[1]);
        Assert.Equal(true, r[2]);
        Assert.Equal(FreshState.Remove, data.state);
        Assert.Equal(new Vector3(7, 8, 9), data.worldPos);
        Assert.Same(marker, data.renderObj);

        env.DoString(@"
            CS.XPushWaper.SendNotification(60, 1, 'title', 'msg')
            CS.XPushWaper.SendNotificationWithIcon(30, 2, 't2', 'm2', 'icon')
            CS.XPushWaper.SendRepeatingNotification(10, 3, 3600, 't3', 'm3')
            CS.XPushWaper.cancelNotification(2)
            CS.XSocialWaper.umUserLevel(12)
            CS.XSocialWaper.umEvent('boss')
            CS.XSocialWaper.authorize(7, function(t) auth = t.stCode end)
            CS.XSocialWaper.authorize(5, function(t) auth5 = true end)
            ping = CS.UnityEngine.Ping('127.0.0.1')
            tree = CS.BehaviorDesigner.Runtime.BehaviorTree()");
        // IDs 1, 2 and 3 were scheduled and 2 was cancelled, leaving 1 and 3 in that order.
        Assert.Equal(new[] { 1, 3 }, new System.Collections.Generic.List<int>(LocalNotification.Pending.Keys).ToArray());
        LocalNotification.Scheduled n = LocalNotification.Pending[3];
        Assert.Equal("t3 m3 01:00:00", n.title + " " + n.message + " " + n.repeat);
        // Scheduled 60 s ahead; the lower bound of 55 leaves room for the time spent before the
        // check.
        Assert.InRange((LocalNotification.Pending[1].when - DateTime.Now).TotalSeconds, 55, 60);
        env.DoString("CS.XPushWaper.clearAllNotifications()");
        Assert.Empty(LocalNotification.Pending);
        // authorize(7) is recorded and calls back with stCode -1, while authorize(5) records
        // nothing and never calls back.
        Assert.Equal(new[] { "SetUserLevel 12", "Event boss", "UMSocial.Authorize FACEBOOK" }, Umeng.Analytics.Asked.ToArray());
        Assert.Equal(-1L, env.Global.Get<long>("auth"));
        Assert.Null(env.Global.Get<object>("auth5"));
        // The Ping wrap exposes ip and a boolean isDone, and DestroyPing is callable as a method.
        Assert.Equal("127.0.0.1 boolean", Run(env, "return ping.ip .. ' ' .. type(ping.isDone)"));
        env.DoString("ping:DestroyPing()");
        // A BehaviorTree built from Lua comes back as the C# component type.
        Assert.IsType<BehaviorTree>(env.Global.Get<object>("tree"));
    }

    [Fact]
    public void Wraps_WrongArgumentsGiveLuaErrors()
    {
        Host.Reset();
        LuaEnv env = Env();
        env.Global.Set("marker", new GameObject("marker"));
        // Each chunk gives a wrap a wrong type or count: a number for a string or table, an extra
        // constructor argument, a non-function callback, or a table for a string.
        string[] bad = {
            "CS.UnityEngine.Ping(5)",
            "CS.XMiniMap.MapMailData(marker, 5, {x = 0, y = 0, z = 0}, 0)",
            "CS.XMiniMap.MapMailData(marker, {x = 0, y = 0, z = 0}, {x = 0, y = 0, z = 0}, 0).worldPos = 5",
            "CS.BJ.SoundManager():PlaySound(nil)",
            "CS.BJ.SoundManager(1)",
            "CS.BJ.SoundManager().StopBackgroundMusic(CS.UnityEngine.Ping('127.0.0.1'))",
            "CS.BehaviorDesigner.Runtime.BehaviorTree(1)",
            "CS.XSocialWaper.authorize(2, 'not a function')",
            "CS.XSocialWaper.umEventJson('e', {})",
        };
        foreach (string chunk in bad)
        {
            // Each comes back as a LuaException, carrying either the wrap's invalid-arguments
            // message or a wrapped C# exception.
            LuaException e = Assert.Throws<LuaException>(() => env.DoString(chunk));
            Assert.True(e.Message.Contains("invalid arguments") || e.Message.Contains("c# exception"), e.Message);
        }
        // pcall shows the message names the Ping constructor, and xor(3, 5) = 011 ^ 101 = 6 still
        // runs afterwards in the same chunk.
        Assert.Equal("false invalid arguments to UnityEngine.Ping constructor! 6",
            Run(env, "local ok, e = pcall(CS.UnityEngine.Ping, {}) return tostring(ok) .. ' ' .. e .. ' ' .. CS.BitWaper.xor(3, 5)"));
        // A plain Lua error surfaces as LuaException too, and the environment keeps working after
        // it.
        Assert.Throws<LuaException>(() => env.DoString("error('plain')"));
        Assert.Equal("ok", Run(env, "return 'ok'"));
    }

    [Fact]
    public void TypesWithoutWrap_ReachedByReflection()
    {
        Host.Reset();
        LuaEnv env = Env();
        // Host.Axes sets what the Horizontal axis reads.
        Host.Axes["Horizontal"] = 0.25f;
        Material m = new GameObject("r").AddComponent<MeshRenderer>().material;
        env.Global.Set("mat", m);
        // InputWaper has no wrap, so the call is resolved by reflection, and 0.25 returns as a Lua
        // double.
        Assert.Equal(0.25, env.DoString("return CS.InputWaper.GetAxis('Horizontal')")[0]);
        env.DoString("CS.FadeWaper.Instance:FadeToFloat(mat, '_Alpha', 0.25, 2, 8)");
        // Ten frames later, _Alpha holds the last argument, 8.
        Host.Frames(10);
        Assert.Equal(8f, m.GetFloat("_Alpha"));

        // SetOnClickListener is the GameObject extension seen in the pointer tests, called from
        // Lua with a Lua function as the callback.
        env.DoString("clicks = 0 b = CS.UnityEngine.GameObject('b') b:SetOnClickListener(function(d) clicks = clicks + 1 end)");
        ExecuteEvents.Execute(env.Global.Get<GameObject>("b"), new PointerEventData(null), ExecuteEvents.pointerClickHandler);
        Assert.Equal(1L, env.Global.Get<long>("clicks"));

        // Reflection calls with wrong arguments give the same invalid-arguments error, and the
        // environment stays usable.
        LuaException e = Assert.Throws<LuaException>(() => env.DoString("CS.InputWaper.GetAxis(1, 2)"));
        Assert.Contains("invalid arguments to InputWaper.GetAxis", e.Message);
        Assert.Equal("ok", Run(env, "return 'ok'"));
    }
}
