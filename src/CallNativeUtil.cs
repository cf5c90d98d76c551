/*
 * A persistent singleton that asks the current Android activity for locale information by calling
 * its Java method u3d_getinfo, then logs and returns the string.
 */
using Core;
using System;
using UnityEngine;

public class CallNativeUtil : PersistentSingleton<CallNativeUtil>
{
    public string getLocaleInfo()
    {
        XDebug.Log("调用获取区域方法");
        // The using blocks dispose of both Java references once the call returns.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) //得到java对象
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            string locale_info = jo.Call<String>("u3d_getinfo");
            XDebug.Log("c#(java)返回本地：" + locale_info);
            return locale_info;
        }
    }
}
