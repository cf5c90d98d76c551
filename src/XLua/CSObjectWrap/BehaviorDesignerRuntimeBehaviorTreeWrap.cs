/*
 * Registers BehaviorDesigner.Runtime.BehaviorTree with xLua so Lua can reference the type and
 * construct it, but exposes no instance methods, getters or setters, as the zero counts passed to
 * BeginObjectRegister show. The class table holds only UnderlyingSystemType and the
 * __CreateInstance constructor.
 */
namespace XLua.CSObjectWrap
{
    using System;
	using UnityEngine;
    
    public class BehaviorDesignerRuntimeBehaviorTreeWrap
    {
        
        public BehaviorDesignerRuntimeBehaviorTreeWrap()
        {
        }
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(typeof(BehaviorDesigner.Runtime.BehaviorTree), L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(typeof(BehaviorDesigner.Runtime.BehaviorTree), L, translator, null, null, null, null, null);
            Utils.BeginClassRegister(typeof(BehaviorDesigner.Runtime.BehaviorTree), L, __CreateInstance, 1, 0, 0);
            Utils.RegisterObject(L, translator, -4, "UnderlyingSystemType", typeof(BehaviorDesigner.Runtime.BehaviorTree));
            Utils.EndClassRegister(typeof(BehaviorDesigner.Runtime.BehaviorTree), L, translator);
        }
        
        /// <summary>
        /// Builds a BehaviorTree only when the stack holds exactly one value, so any constructor
        /// argument from Lua leads to the invalid-arguments error; a C# exception during
        /// construction becomes a Lua error instead.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try
            {
                if ((XLua.LuaDLL.Lua.lua_gettop(L) == 1))
                {
                    BehaviorDesigner.Runtime.BehaviorTree gen_ret = new BehaviorDesigner.Runtime.BehaviorTree();
                    translator.Push(L, gen_ret);
                    return 1;
                }
            }
            catch (System.Exception gen_e) 
            {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + gen_e));
            }
            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to BehaviorDesigner.Runtime.BehaviorTree constructor!");
            
        }
		

		
    }
}
