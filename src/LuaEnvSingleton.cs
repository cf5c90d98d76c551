using XLua;

/// <summary>
/// The one Lua environment of the game, made on first use and kept for the whole run.
/// </summary>
public class LuaEnvSingleton
{
    static LuaEnv instance = null;

    public static LuaEnv Instance
    {
        get
        {
            if (instance == null)
                instance = new LuaEnv();
            return instance;
        }
    }
}
