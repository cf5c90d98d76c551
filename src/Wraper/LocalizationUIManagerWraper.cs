/*
 * Hands a GameObject's LocalizationSpriteMap to the LocalizationUIManager singleton.
 */
using UnityEngine;

namespace Wraper
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class LocalizationUIManagerWraper : MonoBehaviour
    {
        public static void SetLocalizationSprite(GameObject obj)
        {
            LocalizationSpriteMap sprites = obj.GetComponent<LocalizationSpriteMap>();
            // Without the component, the manager keeps whatever spriteMap it already had.
            if (sprites)
            {
                LocalizationUIManager.Instance.spriteMap = sprites;
            }
        }
    }
}
