/*
 * Persistent singleton that captures a screenshot and shares it through UMSocial, either directly
 * to one platform or through a share board. It also starts authorization for a chosen platform. A
 * share request stores its sharing step in checkScreenshot and resets the timer. Update runs the
 * step once more than half a second has passed, then clears it. While a step is pending, new share
 * requests are logged and ignored.
 */
using System;
using Core;
using UnityEngine;

public class XSocialManager : PersistentSingleton<XSocialManager> {
    bool inited = false;
    public UMSocial.AuthDelegate authcallback;

    // 计时器，避免每帧都检查
    float recordTime;
    // 延迟截屏，避免界面没刷新
    Action checkScreenshot;

    string str = "result";

    public void init () {
        if (inited) return;
        inited = true;
    }

    void CaptureScreenshot (string name, Action captureOK) {
        // The sharing steps below join persistentDataPath with this same name.
        Application.CaptureScreenshot (name);
        checkScreenshot = captureOK;
    }

    // 直接分享 
    public void directShare (Platform plat, string intro, string pngName, string title, string target, Action < int, string > stCallback) {
        if (checkScreenshot != null) {
            XDebug.Log ("正在截屏中，稍等");
            return;
        }
        recordTime = 0;
        // Runs later from Update, at least half a second after this request.
        CaptureScreenshot (pngName, () => {
            UMSocial.ShareDelegate sharecallback = (Platform platform, int stCode, string errorMsg) => {
                // Only the status code and message reach the caller; the platform is dropped.
                stCallback (stCode, errorMsg);
            };
            UMSocial.DirectShare (plat, intro, Application.persistentDataPath + "/" + pngName, title, target, sharecallback);
        });
    }

    // 显示分享板块
    public void openShareShare (string intro, string pngName, string title, string target) {
        if (checkScreenshot != null) {
            XDebug.Log ("正在截屏中，稍等");
            return;
        }
        recordTime = 0;
        CaptureScreenshot (pngName, () => {
            Platform[] platform = {
                Platform.WEIXIN,
                Platform.WEIXIN_CIRCLE,
            };

            UMSocial.ShareBoardDismissDelegate dismisscallback = () => { UnityEngine.Debug.Log ("面板分享失败"); };

            UMSocial.ShareDelegate callback = (Platform platform1, int stCode, string errorMsg) => {
                // Code 200 is logged as success; any other code is logged as failure with its
                // message.
                if (stCode == 200) {
                    UnityEngine.Debug.Log ("面板分享 success");
                } else {
                    UnityEngine.Debug.Log ("面板分享失败" + errorMsg);
                }
            };

            UMSocial.setDismissDelegate (dismisscallback);
            UMSocial.OpenShareWithImagePath (platform, intro, Application.persistentDataPath + "/" + pngName, title, target, callback);
        });
    }

    // 获得用户信息
    public void authorize (int type) {
        // Only type 2 (WeChat) and type 7 (Facebook) go on to UMSocial, and the result goes to
        // authcallback.
        Platform platform = Platform.WEIXIN;
        if (type == 2) {
            platform = Platform.WEIXIN;
        } else if (type == 7) {
            platform = Platform.FACEBOOK;
        } else {
            return;
        }
        UMSocial.Authorize (platform, authcallback);
    }

    void Update () {
        recordTime += Time.deltaTime;
        // The timer also runs with no step pending, so only a share request's reset delays its
        // step.
        if (recordTime > 0.5f) {
            recordTime = 0;
            // 截屏 - 分享
            if (checkScreenshot != null) {
                checkScreenshot ();
                checkScreenshot = null;
            }
        }
    }
}
