// Stands in for xLua's LuaEnv: one Lua 5.4 state (KeraLua) with the CS table of types (registered
// wraps, or found by name and reached by reflection), builtin modules, custom loaders that require
// asks before Lua's own searchers, and protected calls whose Lua errors reach the C# caller as
// LuaException.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using KeraLua;
using KLua = KeraLua.Lua;

namespace XLua
{
    /// <summary>
    /// Unlike xLua's LuaEnv, this stub has no Dispose, Tick or GC methods, so the Lua state it
    /// opens is never closed here. Within this class, registry references queued in releasedRefs
    /// are freed only when NewTable or DoString next runs.
    /// </summary>
    public class LuaEnv
    {
        public delegate byte[] CustomLoader(ref string filepath);

        internal readonly KLua state;
        internal readonly IntPtr L;
        internal readonly ObjectTranslator translator;
        public LuaTable Global;

        readonly List<CustomLoader> customLoaders = new List<CustomLoader>();
        internal readonly ConcurrentQueue<int> releasedRefs = new ConcurrentQueue<int>();

        // Lua side of the binding: every C# function is called through wrap, which raises the error
        // a C# function left (marker, message) once the C# function has returned.
        const string Runtime = @"
local rawequal, rawget, rawset, error, select, setmetatable, tostring = rawequal, rawget, rawset, error, select, setmetatable, tostring
local marker = setmetatable({}, {__name = 'xlua error'})
local H = {marker = marker}
local function check(...)
    if rawequal((...), marker) then error((select(2, ...)), 2) end
    return ...
end
function H.wrap(cf) return function(...) return check(cf(...)) end end
function H.traceback(e) return debug.traceback(tostring(e), 2) end
function H.get(t, k) return t[k] end
function H.set(t, k, v) t[k] = v end
function H.addsearcher(f) table.insert(package.searchers, 2, f) end
function H.addbuildin(name, f) package.preload[name] = f end
function H.objmeta(mt, methods, getters, setters, name, gc)
    mt.__name = name
    mt.__cs = true
    mt.__gc = gc
    mt.__index = function(o, k)
        local m = methods[k]
        if m ~= nil then return m end
        local g = getters[k]
        if g ~= nil then return g(o) end
        return nil
    end
    mt.__newindex = function(o, k, v)
        local s = setters[k]
        if s == nil then error('cannot set ' .. tostring(k) .. ' of ' .. name, 2) end
        s(o, v)
    end
end
-- A namespace table asks C# for the type of each name it lacks; a name that is not a type gives a
-- namespace table.
local nsmeta = {}
local function namespace(fqn) return setmetatable({['.fqn'] = fqn}, nsmeta) end
function nsmeta.__index(t, k)
    if type(k) ~= 'string' then return nil end
    local fqn = rawget(t, '.fqn')
    local name = fqn and (fqn .. '.' .. k) or k
    if H.findtype(name) then return rawget(t, k) end
    local n = namespace(name)
    rawset(t, k, n)
    return n
end
local CS = namespace(nil)
_G.CS = CS
function H.classmeta(cls, mt, getters, setters, name)
    mt.__index = function(t, k)
        local g = getters[k]
        if g ~= nil then return g() end
        return nil
    end
    mt.__newindex = function(t, k, v)
        local s = setters[k]
        if s == nil then error('cannot set ' .. tostring(k) .. ' of ' .. name, 2) end
        s(v)
    end
    setmetatable(cls, mt)
    local t, key, fqn = CS, nil, nil
    for part in string.gmatch(name, '[^%.]+') do
        if key ~= nil then
            fqn = fqn and (fqn .. '.' .. key) or key
            local n = rawget(t, key)
            if n == nil then n = namespace(fqn) rawset(t, key, n) end
            t = n
        end
        key = part
    end
    rawset(t, key, cls)
end
return H
";

        public LuaEnv()
        {
            state = new KLua(true);
            state.Encoding = Encoding.UTF8;
            L = state.Handle;
            translator = new ObjectTranslator(this);
            ObjectTranslatorPool.Instance.Add(L, translator);

            if (state.LoadString(Runtime, "xlua") != LuaStatus.OK || state.PCall(0, 1, 0) != LuaStatus.OK)
                throw new LuaException(state.ToString(-1, false));
            state.GetField(-1, "marker");
            state.SetField((int)LuaRegistry.Index, LuaDLL.Lua.ErrorMarkerKey);
            state.SetField((int)LuaRegistry.Index, "xlua_helper");

            state.PushGlobalTable();
            Global = new LuaTable(state.Ref(LuaRegistry.Index), this);

            PushHelper(L, "addsearcher");
            translator.PushCSFunction(L, LoadFromCustomLoaders);
            ProtectedCall(L, 1, 0);

            translator.Init(L);
        }

        public void AddLoader(CustomLoader loader)
        {
            customLoaders.Add(loader);
        }

        /// <summary>
        /// Makes a module that require gives by name (package.preload).
        /// </summary>
        public void AddBuildin(string name, LuaDLL.lua_CSFunction initer)
        {
            PushHelper(L, "addbuildin");
            LuaDLL.Lua.lua_pushstring(L, name);
            translator.PushCSFunction(L, initer);
            ProtectedCall(L, 2, 0);
        }

        public LuaTable NewTable()
        {
            ReleaseRefs();
            state.NewTable();
            return new LuaTable(state.Ref(LuaRegistry.Index), this);
        }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            ReleaseRefs();
            int oldTop = state.GetTop();
            PushHelper(L, "traceback");
            if (state.LoadBuffer(Encoding.UTF8.GetBytes(chunk), chunkName) != LuaStatus.OK)
            {
                string error = ErrorText(L, -1);
                state.SetTop(oldTop);
                throw new LuaException(error);
            }
            if (env != null)
            {
                env.Push(L);
                if (state.SetUpValue(-2, 1) == null)
                    state.Pop(1);
            }
            return PCallResults(oldTop, 0);
        }

        /// <summary>
        /// A searcher of package.searchers: asks each custom loader for the module's text.
        /// </summary>
        int LoadFromCustomLoaders(IntPtr L)
        {
            string name = LuaDLL.Lua.lua_tostring(L, 1);
            foreach (CustomLoader loader in customLoaders)
            {
                string path = name;
                byte[] bytes;
                try
                {
                    bytes = loader(ref path);
                }
                catch (Exception e)
                {
                    return LuaDLL.Lua.luaL_error(L, e.Message);
                }
                if (bytes == null)
                    continue;
                if (LuaDLL.Lua.S(L).LoadBuffer(bytes, "@" + path) != LuaStatus.OK)
                    return LuaDLL.Lua.luaL_error(L, "error loading module " + name + " from CustomLoader, " + ErrorText(L, -1));
                LuaDLL.Lua.lua_pushstring(L, path);
                return 2;
            }
            LuaDLL.Lua.lua_pushstring(L, "\n\tno such file '" + name + "' in CustomLoaders!");
            return 1;
        }

        internal void PushHelper(IntPtr L, string name)
        {
            KLua s = LuaDLL.Lua.S(L);
            s.CheckStack(8);
            s.GetField((int)LuaRegistry.Index, "xlua_helper");
            s.GetField(-1, name);
            s.Remove(-2);
        }

        internal static string ErrorText(IntPtr L, int index)
        {
            return LuaDLL.Lua.lua_tostring(L, index) ?? ("(error object is a " + LuaDLL.Lua.lua_type(L, index) + " value)");
        }

        /// <summary>
        /// Calls the function below the nargs arguments, protected; a Lua error becomes a LuaException.
        /// </summary>
        internal void ProtectedCall(IntPtr L, int nargs, int nresults)
        {
            KLua s = LuaDLL.Lua.S(L);
            if (s.PCall(nargs, nresults, 0) != LuaStatus.OK)
            {
                string error = ErrorText(L, -1);
                s.Pop(1);
                throw new LuaException(error);
            }
        }

        /// <summary>
        /// On the main state, with the traceback handler at oldTop + 1 and the function and its nargs
        /// arguments above it: calls it protected and returns its results as C# values.
        /// </summary>
        internal object[] PCallResults(int oldTop, int nargs)
        {
            if (state.PCall(nargs, -1, oldTop + 1) != LuaStatus.OK)
            {
                string error = ErrorText(L, -1);
                state.SetTop(oldTop);
                throw new LuaException(error);
            }
            object[] results = new object[state.GetTop() - oldTop - 1];
            for (int i = 0; i < results.Length; i++)
                results[i] = translator.ToObject(L, oldTop + 2 + i);
            state.SetTop(oldTop);
            return results;
        }

        /// <summary>
        /// Frees the registry references of tables and functions C# no longer holds.
        /// </summary>
        internal void ReleaseRefs()
        {
            int reference;
            while (releasedRefs.TryDequeue(out reference))
                state.Unref(LuaRegistry.Index, reference);
        }
    }
}
