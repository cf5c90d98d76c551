/*
 * Forwards 2D trigger enter, stay and exit events to Lua. Each callback field names a Lua global
 * function. When that name is non-empty and the other collider's tag equals targetTag, the
 * function is looked up and called with the other GameObject.
 */
using UnityEngine;
using XLua;

namespace brarevel.ExComponent {
    public class TriggerHandler : MonoBehaviour
    {
        public string onTriggerEnter2D = string.Empty;
        public string onTriggerStay2D = string.Empty;
        public string onTriggerExit2D = string.Empty;

        public string targetTag = "_";

        private void Awake()
        {
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // An empty name turns that event off. string.Compare is case-sensitive here, so a tag
            // of player does not match a targetTag of Player.
            if (onTriggerEnter2D == string.Empty || string.Compare(other.gameObject.tag, targetTag)!=0){
                return;
            }
            // The function is fetched on every event rather than cached, so reassigning the global
            // in Lua takes effect on the next contact.
            XLua.LuaFunction fun = LuaEnvSingleton.Instance.Global.Get<XLua.LuaFunction>(onTriggerEnter2D);
            fun.Call(other.gameObject);
        }
        void OnTriggerStay2D(Collider2D other)
        {
            if (onTriggerStay2D == string.Empty || string.Compare(other.gameObject.tag, targetTag) != 0)
            {
                return;
            }
            // Runs on every physics step while the colliders overlap, so the lookup and call
            // repeat each step.
            XLua.LuaFunction fun = LuaEnvSingleton.Instance.Global.Get<XLua.LuaFunction>(onTriggerStay2D);
            fun.Call(other.gameObject);
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (onTriggerExit2D == string.Empty || string.Compare(other.gameObject.tag, targetTag) != 0)
            {
                return;
            }
            XLua.LuaFunction fun = LuaEnvSingleton.Instance.Global.Get<XLua.LuaFunction>(onTriggerExit2D);
            fun.Call(other.gameObject);
        }
    }

}
