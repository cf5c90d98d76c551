/*
 * Runs a Game Center sign-in that reports once through a stored callback. Authentication failure
 * reports at once, while success waits for one of the verify methods to deliver the outcome.
 */
using System;
using UnityEngine;
using Core;

public class GameCenterManager : PersistentSingleton<GameCenterManager> {
	private Action<bool,string> loginCallBack;



	public void authenticateAndVerify(Action<bool,string> callback)
	{
		// A new call replaces any callback still waiting, so only the latest caller hears the
		// result.
		loginCallBack=callback;
		Social.localUser.Authenticate(HandleAuthenticated);
	}

	void HandleAuthenticated(bool success)
	{
		XDebug.Log("gamecenter 授权： "+success);
		if(!success){
			if(loginCallBack!=null){
				loginCallBack(false,"授权失败");
				loginCallBack=null;
			}
		}
	}


	public void IOSGameGameCenterVerifyInfo(string info)
	{
		XDebug.Log("gamecenter 核对返回信息：：："+info);
		if(loginCallBack!=null){
			loginCallBack(true,info);
			loginCallBack=null;
		}
	}
	public void IOSGameGameCenterVerifyFail(string errorMsg)
	{
		XDebug.Log("gamecenter 核对结果失败："+errorMsg);
		if(loginCallBack!=null){
			loginCallBack(false,errorMsg);
			loginCallBack=null;
		}
	}

	public void IOSGameGameCenterVerifySuccess(string result)
	{
		XDebug.Log("gamecenter 核对成功"+result);
		if(loginCallBack!=null){
			loginCallBack(true,result);
			loginCallBack=null;
		}
	}

}
