/*
 * Gives Lua a no-argument constructor and eight static functions on XSocialWaper, covering
 * sharing, authorization and event reporting. Each wrapper reads positional arguments from slot 1
 * upward, calls the matching static method, and returns nothing to Lua. Results of directShare and
 * authorize can reach Lua only through Lua functions that are converted to C# delegates. Only the
 * wrappers that convert delegates or C# objects look up the ObjectTranslator; the others use the
 * raw Lua API directly. Any C# exception becomes a Lua error carrying the exception text.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class XSocialWaperWrap
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// All instance counts are zero, so an XSocialWaper object created from Lua exposes no
			// members.
			Utils.BeginObjectRegister(typeof(XSocialWaper), L, translator, 0, 0, 0, 0, -1);
			
			Utils.EndObjectRegister(typeof(XSocialWaper), L, translator, null, null,
			    null, null, null);

		    // The class field count of 9 covers the eight functions registered below plus
		    // UnderlyingSystemType.
		    Utils.BeginClassRegister(typeof(XSocialWaper), L, __CreateInstance, 9, 0, 0);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "directShare", _m_directShare_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "openShareShare", _m_openShareShare_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "authorize", _m_authorize_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "umUserLevel", _m_umUserLevel_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "umStartDuplicate", _m_umStartDuplicate_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "umEndDuplicate", _m_umEndDuplicate_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "umEvent", _m_umEvent_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "umEventJson", _m_umEventJson_xlua_st_);
            
            
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(XSocialWaper));
			
			Utils.EndClassRegister(typeof(XSocialWaper), L, translator);
        }
        
		[MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            
			try {
				// Accepts only a call with no arguments; passing anything leads to the
				// invalid-arguments error below.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					var gen_ret = new XSocialWaper();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            
            return LuaAPI.luaL_error(L, "invalid arguments to XSocialWaper constructor!");
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_directShare_xlua_st_(RealStatePtr L)
        {
		    // The translator is needed here only to turn the Lua callback in slot 6 into a
		    // delegate.
		    var translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
            
                // Slot 1 is an integer platform index, and slots 2 to 5 are strings for the user
                // id, title, content and image URL.
                int _platformIndex = LuaAPI.xlua_tointeger(L, 1);
                string _idioUserId = LuaAPI.lua_tostring(L, 2);
                string _title = LuaAPI.lua_tostring(L, 3);
                string _content = LuaAPI.lua_tostring(L, 4);
                string _imgUrl = LuaAPI.lua_tostring(L, 5);
                // The Lua function in slot 6 is wrapped as an Action<int, string>. Since this
                // wrapper returns 0, any outcome of the share reaches Lua only if
                // XSocialWaper.directShare invokes this delegate.
                System.Action<int, string> _finish = translator.GetDelegate<System.Action<int, string>>(L, 6);
                XSocialWaper.directShare( _platformIndex, _idioUserId, _title, _content, _imgUrl, _finish );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_openShareShare_xlua_st_(RealStatePtr L)
        {
		    try {
            
                // All four arguments are strings read with lua_tostring, so this wrapper does no
                // translator lookup.
                string _title = LuaAPI.lua_tostring(L, 1);
                string _content = LuaAPI.lua_tostring(L, 2);
                string _imgUrl = LuaAPI.lua_tostring(L, 3);
                string _appUrl = LuaAPI.lua_tostring(L, 4);
                
                XSocialWaper.openShareShare( _title, _content, _imgUrl, _appUrl );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_authorize_xlua_st_(RealStatePtr L)
        {
		    var translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
            
                // The platform index comes from slot 1, before the callback in slot 2.
                System.Int32 _platformIndex = LuaAPI.xlua_tointeger(L, 1);
                // The callback type is Action<LuaTable>, so whatever authorize reports comes back
                // to Lua as a single table argument.
                System.Action<LuaTable> _finish = translator.GetDelegate<System.Action<LuaTable>>(L, 2);
                XSocialWaper.authorize( _platformIndex, _finish );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_umUserLevel_xlua_st_(RealStatePtr L)
        {
		    try {
            
                // Reads one integer level from slot 1; further arguments are ignored.
                System.Int32 _level = LuaAPI.xlua_tointeger(L, 1);
                
                XSocialWaper.umUserLevel( _level );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_umStartDuplicate_xlua_st_(RealStatePtr L)
        {
		    try {
            
                // umStartDuplicate and umEndDuplicate each read only a name string from slot 1.
                string _dupName = LuaAPI.lua_tostring(L, 1);
                
                XSocialWaper.umStartDuplicate( _dupName );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_umEndDuplicate_xlua_st_(RealStatePtr L)
        {
		    try {
            
                string _dupName = LuaAPI.lua_tostring(L, 1);
                
                XSocialWaper.umEndDuplicate( _dupName );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_umEvent_xlua_st_(RealStatePtr L)
        {
		    try {
            
                // Only the event name in slot 1 is read; the umEventJson variant below adds a data
                // object in slot 2.
                string _event = LuaAPI.lua_tostring(L, 1);
                
                XSocialWaper.umEvent( _event );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_umEventJson_xlua_st_(RealStatePtr L)
        {
		    // This wrapper looks up the translator because slot 2 holds a C# object rather than a
		    // plain string or number.
		    var translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
            
                string _event = LuaAPI.lua_tostring(L, 1);
                // The data object is converted through the translator and cast to
                // Umeng.JSONObject, so Lua must pass an object of that type, not a Lua table.
                Umeng.JSONObject _data = (Umeng.JSONObject)translator.GetObject(L, 2, typeof(Umeng.JSONObject));
                
                XSocialWaper.umEventJson( _event, _data );
                
                
                
                return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
		
		
		
		
    }
}
