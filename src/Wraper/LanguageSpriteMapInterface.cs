/*
 * Picks a sprite on a SpriteMap once at Start, using the string a global Lua function returns for
 * lanID.
 */
using System;
using UnityEngine;
using XLua;
using UnityEngine.UI;

namespace Wraper
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class LanguageSpriteMapInterface : MonoBehaviour
    {
        /// <summary>
        /// An ID of 0 or less skips the lookup.
        /// </summary>
        public int lanID;
        public SpriteMap spriteMap;
        LuaFunction luaGlobalFun_getLanguageStr;
        LuaFunction luaGlobalFun_getLanguageName;

        /// <summary>
        /// Falls back to a SpriteMap on the same object when none is assigned.
        /// </summary>
        private void Awake()
        {
            if (spriteMap == null)
            {
                spriteMap = GetComponent<SpriteMap>();
            }
        }
        private void Start()
        {
            luaGlobalFun_getLanguageStr = LuaEnvSingleton.Instance.Global.Get<LuaFunction>("GetLanguage_CsharpCall");
            luaGlobalFun_getLanguageName = LuaEnvSingleton.Instance.Global.Get<LuaFunction>("GetLanguageName_CsharpCall");
            if (spriteMap && lanID > 0)
            {
                // The looked-up string, not lanID itself, is the key passed to SetSpriteByID. It
                // is empty if the Lua global is missing or returns nothing.
                spriteMap.SetSpriteByID(GetLanguageByID(lanID));
            }
        }

        /// <summary>
        /// Returns the first Lua result converted to a string, or an empty string otherwise.
        /// </summary>
        private string GetLanguageByID(int lanID)
        {
            if (luaGlobalFun_getLanguageStr != null)
            {
                object[] o = luaGlobalFun_getLanguageStr.Call(lanID);
                if (o != null && o.Length > 0)
                {
                    return Convert.ToString(o[0]);
                }
            }
            return string.Empty;
        }

        private string GetLanguageName()
        {
            if (luaGlobalFun_getLanguageName != null)
            {
                object[] o = luaGlobalFun_getLanguageName.Call(lanID);
                if (o != null && o.Length > 0)
                {
                    return Convert.ToString(o[0]);
                }
            }
            return string.Empty;
        }
    }
}
