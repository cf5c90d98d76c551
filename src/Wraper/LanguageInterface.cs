/*
 * Fills a Text once at Start with a string looked up by lanID through a global Lua function.
 */
using System;
using UnityEngine;
using XLua;

namespace Wraper {
    /// <summary>
    /// 简易版让文本直接读取语言表的接口，通过加载组件对应相应文本，显示语言文本，可以手动设置LanID给其他组件
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class LanguageInterface : MonoBehaviour {
        /// <summary>
        /// An ID of 0 or less skips the lookup and leaves the Text as it is.
        /// </summary>
        public int lanID;
        public UnityEngine.UI.Text lable;

        //加载当前语言表
        private LuaFunction luaGlobalFun_getLanguageStr;
        private LuaFunction luaGlobalFun_getLanguageName;

        /// <summary>
        /// Falls back to a Text on the same object when none is assigned.
        /// </summary>
        private void Awake()
        {
            if (lable == null)
            {
                lable = GetComponent<UnityEngine.UI.Text>();
            }
        }
        private void Start() {
            // Both Lua globals are fetched in Start; if one is missing it stays null and the
            // matching getter returns an empty string.
            luaGlobalFun_getLanguageStr = LuaEnvSingleton.Instance.Global.Get<LuaFunction>("GetLanguage_CsharpCall");
            luaGlobalFun_getLanguageName = LuaEnvSingleton.Instance.Global.Get<LuaFunction>("GetLanguageName_CsharpCall");
            if (lable && lanID > 0)
            {
                lable.text = GetLanguageByID(lanID);
            }
        }

        /// <summary>
        /// Returns the first Lua result converted to a string, or an empty string if the call gives
        /// none. The parameter hides the field of the same name.
        /// </summary>
        private string GetLanguageByID(int lanID)
        {
            if (luaGlobalFun_getLanguageStr != null) {
                object[] o = luaGlobalFun_getLanguageStr.Call(lanID);
                if (o != null && o.Length > 0) {
                    return Convert.ToString(o[0]);
                }
            }
            return string.Empty;
        }

        private string GetLanguageName()
        {
            if (luaGlobalFun_getLanguageName != null) {
                object[] o = luaGlobalFun_getLanguageName.Call(lanID);
                if (o != null && o.Length > 0) {
                    return Convert.ToString(o[0]);
                }
            }
            return string.Empty;
        }
    }
}
