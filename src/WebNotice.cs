/*
 * Shows one web page in a UniWebView at a given screen rectangle. Messages from the page reach a
 * Lua callback as a path and a table of string arguments. closeNotice hides and destroys the
 * view's GameObject.
 */
using UnityEngine;
using System;
using Core;
using XLua;
public class WebNotice : PersistentSingleton<WebNotice> {

	private UniWebView webView;
	private GameObject webViewGO;

	public void openNotice(int x,int y,int w, int h, string url,Action<string,LuaTable> callback){
		// A notice still open is closed first, so its view is not left behind.
		closeNotice();
		webViewGO = new GameObject ("UniWebView");
		webView = webViewGO.AddComponent<UniWebView>();
		webView.OnPageFinished += (web_view, statusCode, web_url) => {
		};
		// Returning true lets the view close itself, and webViewGO is kept so that closeNotice
		// still destroys it.
		webView.OnShouldClose += (view) => {
			webView = null;
			return true;
		};
		webView.OnMessageReceived += (view,message) => {
			LuaTable lt=CsMain.GetInstance().luaEnv.NewTable();
			foreach(System.Collections.Generic.KeyValuePair<string,string> kv in  message.Args){
				lt.Set(kv.Key, kv.Value);
			}
			callback(message.Path,lt);
		};
		webView.Frame=new Rect(x,y,w,h);
		webView.Load(url,false);
		webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}
	public void closeNotice(){
		if(webView!=null){
			webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
		}
		if(webViewGO!=null){
			webViewGO.SetActive (false);
			GameObject.DestroyObject (webViewGO);
			webViewGO=null;
			webView = null;
		}
	}

}
