/*
 * Exposes BitWaper to Lua through xLua: objects get no members, while the class table gets a
 * static function named xor plus UnderlyingSystemType, which is why BeginClassRegister receives a
 * field count of 2. Lua calls BitWaper.xor(a, b) through _m_xor_xlua_st_, which converts both
 * arguments to C# ints and pushes the int result.
 */
namespace XLua.CSObjectWrap
{
    using System;
	using UnityEngine;
    
    public class BitWaperWrap
    {
        
        public BitWaperWrap()
        {
        }
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(typeof(BitWaper), L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(typeof(BitWaper), L, translator, null, null, null, null, null);
            Utils.BeginClassRegister(typeof(BitWaper), L, __CreateInstance, 2, 0, 0);
            Utils.RegisterFunc(L, -4, "xor", _m_xor_xlua_st_);
            Utils.RegisterObject(L, translator, -4, "UnderlyingSystemType", typeof(BitWaper));
            Utils.EndClassRegister(typeof(BitWaper), L, translator);
        }
        
        /// <summary>
        /// Only a call with exactly one stack value creates a BitWaper; extra constructor arguments
        /// lead to the invalid-arguments error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
                if ((XLua.LuaDLL.Lua.lua_gettop(L) == 1))
                {
                    BitWaper gen_ret = new BitWaper();
                    translator.Push(L, gen_ret);
                    return 1;
                }
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to BitWaper constructor!");
            
        }
        
        /// <summary>
        /// As a static function it has no receiver, so the operands sit at slots 1 and 2, and
        /// calling it with colon syntax would shift the class table into slot 1. The stack size is
        /// not checked, so arguments beyond the second are ignored.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_xor_xlua_st_(System.IntPtr L)
        {
            try
            {
			
                
                {
                    int gen_arg1 = XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    int gen_arg2 = XLua.LuaDLL.Lua.xlua_tointeger(L, 2);
                    
                    int gen_ret = BitWaper.xor( gen_arg1, gen_arg2 );
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);
                    
                    
                    return 1;
                }
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
        }
		
		
    }
}
