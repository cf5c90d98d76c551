/*
 * Forwards single-finger touch phases to three Lua global functions looked up once by Init. Update
 * must run each frame after Init. It reads only the first touch and drops touches over UI
 * elements.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;


public class TouchManager{

	Vector3 lastPosition;

	public LuaFunction onTouchBegin_LuaFun; //开始触摸的Lua方法
	public LuaFunction onTouchMove_LuaFun;   //Lua滑动的Lua方法
	public LuaFunction onTouchEnd_LuaFun;   //手指离开后的Lua方法


	public void Init(){
		LuaEnv luaEnv = LuaEnvSingleton.Instance;
		onTouchBegin_LuaFun = luaEnv.Global.Get<LuaFunction> ("onTouchBegin_lua");
		onTouchMove_LuaFun = luaEnv.Global.Get<LuaFunction> ("onTouchMove_lua");
		onTouchEnd_LuaFun = luaEnv.Global.Get<LuaFunction> ("onTouchEnd_lua");
	}

	public void Update(){
		ProcessTouch();
	}
		

	//处理触摸事件    响应事件
	private void ProcessTouch() {

		int touchCount = GetTouchCount();
		//没有触摸 直接返回
		if (touchCount == 0)
		{
			return;
		}
		//获取触摸操作
		Touch touch = Input.GetTouch(0);
		// Touches over an EventSystem UI object go to the UI, not to Lua.
		if (EventSystem.current != null && EventSystem.current.IsPointerOverGameObject(touch.fingerId)) {
			return;
		}
		//监测手指是否正在移动（发动生成和结束）
		switch (touch.phase)
		{
		case TouchPhase.Began:
			OnTouchBegin(touch.position);
			break;
		case TouchPhase.Moved:
			OnTouchMove(touch.position);
			break;
		case TouchPhase.Ended:
			OnTouchEnd(touch.position);
			break;
		// Stationary and Canceled touches are ignored, so a canceled touch never reaches
		// onTouchEnd_lua.
		default:
			break;
		}
	}

	//获取触摸点数量
	public int GetTouchCount() {
		return Input.touchCount;
	}

	//开始触摸
	public void OnTouchBegin(Vector3 pos)
	{
		// The call is skipped while the field is null, as it is before Init.
		if (onTouchBegin_LuaFun != null) {
			onTouchBegin_LuaFun.Call (pos);
		}

		lastPosition = pos;
	}
	//确定滑动
	public void OnTouchMove(Vector3 pos)
	{
		if (onTouchMove_LuaFun != null) {
			onTouchMove_LuaFun.Call (pos);
		}

		lastPosition = pos;
	}
	//处理触摸点结束
	public void OnTouchEnd(Vector3 pos)
	{
		if (onTouchEnd_LuaFun != null) {
			onTouchEnd_LuaFun.Call (pos);
		}
	}
}
