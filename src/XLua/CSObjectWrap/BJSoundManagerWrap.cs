/*
 * Exposes BJ.SoundManager to Lua through xLua. __Register fills the instance method, getter and
 * setter tables and the class table; every other static function here is a lua_CSFunction callback
 * that xLua invokes when Lua uses the type. Each callback looks up the ObjectTranslator for the
 * state L, reads the SoundManager receiver from stack slot 1, converts the remaining slots to C#
 * values, calls the matching SoundManager member and pushes any result back. C# exceptions become
 * Lua errors carrying the exception text, and argument shapes that match no overload raise an
 * "invalid arguments" Lua error.
 */
namespace XLua.CSObjectWrap
{
    using System;
	using UnityEngine;
    
    /// <summary>
    /// Holds only static callbacks and keeps no state between calls; all state lives in the
    /// SoundManager objects and the Lua state.
    /// </summary>
    public class BJSoundManagerWrap
    {
        
        public BJSoundManagerWrap()
        {
        }
        
        /// <summary>
        /// Must be given the same Lua state the callbacks later run on, because each callback finds
        /// its translator by L. The counts passed to BeginObjectRegister (0 metamethods, 7 methods,
        /// 5 getters, 4 setters) equal the RegisterFunc calls that follow, so adding or removing a
        /// registration means changing the matching count too.
        /// </summary>
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(typeof(BJ.SoundManager), L, translator, 0, 7, 5, 4, -1);
            // Index -3 is the method table, -2 the getter table and -1 the setter table left on
            // the stack by BeginObjectRegister; because these are separate tables, a name such as
            // MusicOn can appear as both a getter and a setter.
            Utils.RegisterFunc(L, -3, "PlayBackgroundMusic", _m_PlayBackgroundMusic);
            Utils.RegisterFunc(L, -3, "StopBackgroundMusic", _m_StopBackgroundMusic);
            Utils.RegisterFunc(L, -3, "OnMusic", _m_OnMusic);
            Utils.RegisterFunc(L, -3, "OnSound", _m_OnSound);
            Utils.RegisterFunc(L, -3, "PlaySound2", _m_PlaySound2);
            Utils.RegisterFunc(L, -3, "PlaySound", _m_PlaySound);
            Utils.RegisterFunc(L, -3, "PlaySoundNotDestory", _m_PlaySoundNotDestory);
            // backgroundMusic has a getter entry but no setter entry, so from Lua it can be read
            // but not assigned through this wrapper.
            Utils.RegisterFunc(L, -2, "backgroundMusic", _g_get_backgroundMusic);
            Utils.RegisterFunc(L, -2, "MusicOn", _g_get_MusicOn);
            Utils.RegisterFunc(L, -2, "SfxOn", _g_get_SfxOn);
            Utils.RegisterFunc(L, -2, "MusicVolume", _g_get_MusicVolume);
            Utils.RegisterFunc(L, -2, "SfxVolume", _g_get_SfxVolume);
            Utils.RegisterFunc(L, -1, "MusicOn", _s_set_MusicOn);
            Utils.RegisterFunc(L, -1, "SfxOn", _s_set_SfxOn);
            Utils.RegisterFunc(L, -1, "MusicVolume", _s_set_MusicVolume);
            Utils.RegisterFunc(L, -1, "SfxVolume", _s_set_SfxVolume);
            Utils.EndObjectRegister(typeof(BJ.SoundManager), L, translator, null, null, null, null, null);
            // The class table gets one field, UnderlyingSystemType, registered at -4, and
            // __CreateInstance becomes the constructor Lua calls for BJ.SoundManager.
            Utils.BeginClassRegister(typeof(BJ.SoundManager), L, __CreateInstance, 1, 0, 0);
            Utils.RegisterObject(L, translator, -4, "UnderlyingSystemType", typeof(BJ.SoundManager));
            Utils.EndClassRegister(typeof(BJ.SoundManager), L, translator);
        }
        
        /// <summary>
        /// The MonoPInvokeCallback attribute marks the static method as callable from native Lua
        /// code under AOT builds. Only a call with exactly one stack value builds a SoundManager,
        /// so any constructor argument passed from Lua falls through to the invalid-arguments
        /// error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
                if ((XLua.LuaDLL.Lua.lua_gettop(L) == 1))
                {
                    BJ.SoundManager gen_ret = new BJ.SoundManager();
                    translator.Push(L, gen_ret);
                    return 1;
                }
            }
            catch (System.Exception gen_e) 
            {
                // luaL_error raises a Lua error rather than returning normally, so this int return
                // only satisfies the lua_CSFunction signature; the message is "c# exception:"
                // followed by the exception's text.
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to BJ.SoundManager constructor!");
            
        }
        
        /// <summary>
        /// Reads the receiver at slot 1 and an AudioSource at slot 2 without first checking the
        /// argument count or type, so any failure during conversion or the call reaches the catch
        /// and surfaces as a Lua error. Returns 0 because nothing is pushed.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_PlayBackgroundMusic(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
            try
            {				
			
                UnityEngine.AudioSource gen_arg1 = (UnityEngine.AudioSource)translator.GetObject(L, 2, typeof(UnityEngine.AudioSource));
                
                
                    gen_to_be_invoked.PlayBackgroundMusic( gen_arg1 );
                    
                return 0;
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
        }
        
        /// <summary>
        /// Uses only the receiver; extra Lua arguments are neither checked nor read.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_StopBackgroundMusic(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
            try
            {				
			
                
                    gen_to_be_invoked.StopBackgroundMusic(  );
                    
                return 0;
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_OnMusic(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
            try
            {				
			
                // lua_toboolean follows Lua truthiness: nil, false or a missing argument give
                // false, and any other value, including the number 0, gives true, so sm:OnMusic(0)
                // passes true.
                bool gen_arg1 = XLua.LuaDLL.Lua.lua_toboolean(L, 2);
                
                
                    gen_to_be_invoked.OnMusic( gen_arg1 );
                    
                return 0;
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_OnSound(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
            try
            {				
			
                // Same truthiness rule as OnMusic: sm:OnSound() with no argument passes false.
                bool gen_arg1 = XLua.LuaDLL.Lua.lua_toboolean(L, 2);
                
                
                    gen_to_be_invoked.OnSound( gen_arg1 );
                    
                return 0;
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
        }
        
        /// <summary>
        /// Picks an overload by exact stack size, counting the receiver: sm:PlaySound2(src, pos,
        /// 0.5) gives 4 slots and calls the three-argument form, while sm:PlaySound2(src, pos)
        /// gives 3 and calls the two-argument form. Any other count, or slots that fail the type
        /// checks, skip both branches and reach the invalid-arguments error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_PlaySound2(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
			int gen_param_count = XLua.LuaDLL.Lua.lua_gettop(L);
            try
            {				
			
            // Slot 4 must be an actual Lua number; a numeric string such as "0.5" has type string
            // and fails this check, so the call falls to the error even though lua_tonumber could
            // have converted it.
            if(gen_param_count == 4&& (translator.Assignable<UnityEngine.AudioSource>(L, 2)) && (translator.Assignable<UnityEngine.Vector3>(L, 3)) && XLua.LuaDLL.Lua.lua_type(L, 4) == LuaTypes.LUA_TNUMBER) 
            {
                UnityEngine.AudioSource gen_arg1 = (UnityEngine.AudioSource)translator.GetObject(L, 2, typeof(UnityEngine.AudioSource));
                // Vector3 is a struct, so it is read through translator.Get into an out variable
                // after Assignable has accepted slot 3.
                UnityEngine.Vector3 gen_arg2;translator.Get(L, 3, out gen_arg2);
                // The Lua double is narrowed to float here, so the value passed on has float
                // precision.
                float gen_arg3 = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 4);
                
                UnityEngine.AudioSource gen_ret = gen_to_be_invoked.PlaySound2( gen_arg1, gen_arg2, gen_arg3 );
                // The returned AudioSource is pushed as the single result, matching the return of
                // 1.
                translator.Push(L, gen_ret);
                    
                return 1;
            }
            // Reached only when the four-slot branch did not return; since each branch demands an
            // exact count, at most one of them can match a given call.
            if(gen_param_count == 3&& (translator.Assignable<UnityEngine.AudioSource>(L, 2)) && (translator.Assignable<UnityEngine.Vector3>(L, 3))) 
            {
                UnityEngine.AudioSource gen_arg1 = (UnityEngine.AudioSource)translator.GetObject(L, 2, typeof(UnityEngine.AudioSource));
                UnityEngine.Vector3 gen_arg2;translator.Get(L, 3, out gen_arg2);
                
                UnityEngine.AudioSource gen_ret = gen_to_be_invoked.PlaySound2( gen_arg1, gen_arg2 );
                translator.Push(L, gen_ret);
                    
                return 1;
            }
            
			}
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to BJ.SoundManager.PlaySound2!");
        }
        
        /// <summary>
        /// Same dispatch as PlaySound2: four slots with a numeric fourth call PlaySound(source,
        /// position, number), three slots call PlaySound(source, position), and anything else
        /// raises the invalid-arguments error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_PlaySound(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
			int gen_param_count = XLua.LuaDLL.Lua.lua_gettop(L);
            try
            {				
			
            // The four-argument form is tried first, but since the counts differ the order of the
            // two checks does not change which overload runs.
            if(gen_param_count == 4&& (translator.Assignable<UnityEngine.AudioSource>(L, 2)) && (translator.Assignable<UnityEngine.Vector3>(L, 3)) && XLua.LuaDLL.Lua.lua_type(L, 4) == LuaTypes.LUA_TNUMBER) 
            {
                UnityEngine.AudioSource gen_arg1 = (UnityEngine.AudioSource)translator.GetObject(L, 2, typeof(UnityEngine.AudioSource));
                UnityEngine.Vector3 gen_arg2;translator.Get(L, 3, out gen_arg2);
                float gen_arg3 = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 4);
                
                UnityEngine.AudioSource gen_ret = gen_to_be_invoked.PlaySound( gen_arg1, gen_arg2, gen_arg3 );
                translator.Push(L, gen_ret);
                    
                return 1;
            }
            if(gen_param_count == 3&& (translator.Assignable<UnityEngine.AudioSource>(L, 2)) && (translator.Assignable<UnityEngine.Vector3>(L, 3))) 
            {
                UnityEngine.AudioSource gen_arg1 = (UnityEngine.AudioSource)translator.GetObject(L, 2, typeof(UnityEngine.AudioSource));
                UnityEngine.Vector3 gen_arg2;translator.Get(L, 3, out gen_arg2);
                
                UnityEngine.AudioSource gen_ret = gen_to_be_invoked.PlaySound( gen_arg1, gen_arg2 );
                translator.Push(L, gen_ret);
                    
                return 1;
            }
            
			}
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to BJ.SoundManager.PlaySound!");
        }
        
        /// <summary>
        /// Same overload selection as PlaySound and PlaySound2, forwarding to PlaySoundNotDestory
        /// and pushing the AudioSource it returns.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_PlaySoundNotDestory(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
			int gen_param_count = XLua.LuaDLL.Lua.lua_gettop(L);
            try
            {				
			
            if(gen_param_count == 4&& (translator.Assignable<UnityEngine.AudioSource>(L, 2)) && (translator.Assignable<UnityEngine.Vector3>(L, 3)) && XLua.LuaDLL.Lua.lua_type(L, 4) == LuaTypes.LUA_TNUMBER) 
            {
                UnityEngine.AudioSource gen_arg1 = (UnityEngine.AudioSource)translator.GetObject(L, 2, typeof(UnityEngine.AudioSource));
                UnityEngine.Vector3 gen_arg2;translator.Get(L, 3, out gen_arg2);
                float gen_arg3 = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 4);
                
                UnityEngine.AudioSource gen_ret = gen_to_be_invoked.PlaySoundNotDestory( gen_arg1, gen_arg2, gen_arg3 );
                translator.Push(L, gen_ret);
                    
                return 1;
            }
            if(gen_param_count == 3&& (translator.Assignable<UnityEngine.AudioSource>(L, 2)) && (translator.Assignable<UnityEngine.Vector3>(L, 3))) 
            {
                UnityEngine.AudioSource gen_arg1 = (UnityEngine.AudioSource)translator.GetObject(L, 2, typeof(UnityEngine.AudioSource));
                UnityEngine.Vector3 gen_arg2;translator.Get(L, 3, out gen_arg2);
                
                UnityEngine.AudioSource gen_ret = gen_to_be_invoked.PlaySoundNotDestory( gen_arg1, gen_arg2 );
                translator.Push(L, gen_ret);
                    
                return 1;
            }
            
			}
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to BJ.SoundManager.PlaySoundNotDestory!");
        }
        
        /// <summary>
        /// Getter callbacks push exactly one value and return 1; translator.Push chooses the Lua
        /// representation of backgroundMusic from its runtime value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_backgroundMusic(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
			
                BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.backgroundMusic);
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_MusicOn(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
			
                BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
                // The C# bool is pushed as a Lua boolean, so Lua sees true or false rather than a
                // number.
                XLua.LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.MusicOn);
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_SfxOn(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
			
                BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
                XLua.LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.SfxOn);
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_MusicVolume(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
			
                BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
                // The volume is pushed as a Lua number; widening float to double loses nothing.
                XLua.LuaDLL.Lua.lua_pushnumber(L, gen_to_be_invoked.MusicVolume);
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_SfxVolume(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
			
                BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
                XLua.LuaDLL.Lua.lua_pushnumber(L, gen_to_be_invoked.SfxVolume);
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        
        /// <summary>
        /// Setter callbacks find the object at slot 1 and the assigned value at slot 2, and push
        /// nothing, hence the return of 0.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_MusicOn(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
			
                BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
                // Truthiness applies here too: sm.MusicOn = 0 stores true and sm.MusicOn = nil
                // stores false.
                gen_to_be_invoked.MusicOn = XLua.LuaDLL.Lua.lua_toboolean(L, 2);
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_SfxOn(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
			
                BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.SfxOn = XLua.LuaDLL.Lua.lua_toboolean(L, 2);
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_MusicVolume(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
			
                BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
                // lua_tonumber yields 0 for a value that is neither a number nor a numeric string,
                // so sm.MusicVolume = "loud" stores 0 instead of raising an error; no range check
                // is made here.
                gen_to_be_invoked.MusicVolume = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 2);
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_SfxVolume(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
			
                BJ.SoundManager gen_to_be_invoked = (BJ.SoundManager)translator.FastGetCSObj(L, 1);
                // Same conversion as MusicVolume: a string "0.25" converts to 0.25 and is narrowed
                // to float, and a non-numeric value stores 0.
                gen_to_be_invoked.SfxVolume = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 2);
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
		

		
    }
}
