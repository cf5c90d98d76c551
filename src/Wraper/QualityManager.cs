/*
 * Persistent singleton that applies one of two quality levels with a fixed frame rate and can
 * restore the screen size seen at start.
 */
using UnityEngine;

namespace Wraper
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class QualityManager : Core.PersistentSingleton<QualityManager>
    {
        public int targetFrameRate = 30;
        /// <summary>
        /// These default sizes are overwritten with the real screen size in Start.
        /// </summary>
        [HideInInspector]
        public int DefaultScreenWidth = 1334;
        [HideInInspector]
        public int DefaultScreenHeight = 750;
        public int DesignWidth = 960;
        public int DesignHeight = 540;

        // Use this for initialization
        void Start()
        {
            DefaultScreenWidth = Screen.width;
            DefaultScreenHeight = Screen.height;
        }

        /// <summary>
        /// Index 0 selects quality level 3 and any other index selects level 2, both positions in
        /// the project's Quality settings list; the frame rate is the same either way.
        /// </summary>
        public void SetQuality(int index)
        {
            if (index == 0)
            {
                Application.targetFrameRate = targetFrameRate;
                QualitySettings.SetQualityLevel(3);
            }
            else
            {
                Application.targetFrameRate = targetFrameRate;
                QualitySettings.SetQualityLevel(2);

            }
        }
        /// <summary>
        /// 设置默认值
        /// </summary>
        public void SetDefaultResolution()
        {
            // Applies the size recorded in Start, keeping the current fullscreen mode.
            Screen.SetResolution(DefaultScreenWidth, DefaultScreenHeight, Screen.fullScreen);
        }
    }
}
