using XLua;
using Xunit;

// Engine, Lua and singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestLua
{
    // The one LuaEnv, handed to CsMain as startGame would.
    public static LuaEnv Env()
    {
        LuaEnv env = LuaEnvSingleton.Instance;
        CsMain.GetInstance().luaEnv = env;
        return env;
    }
}
