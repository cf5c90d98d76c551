/*
 * Tracks outstanding pings and reports each one's address and round-trip time to its own callback.
 * pingServer starts a ping and records when it began. progress must be called repeatedly to poll
 * them, finishing those that are done or older than pingTimeout. isPinging tells callers whether
 * any ping is still tracked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core;

public class PingServerManager : PersistentSingleton<PingServerManager> {
	/// <summary>
	/// Each Ping maps to its callback. An entry stays here until its ping reports done, or for
	/// pingTimeout seconds, after which its callback gets time -1.
	/// </summary>
	private Dictionary<Ping, Action<string,int>> pingList = new Dictionary<Ping, Action<string,int>> ();
	private Dictionary<Ping, float> pingStartTime = new Dictionary<Ping, float> ();
	private float pingTimeout = 3f;
	private ArrayList willRemovePing=new ArrayList();
	private ArrayList willRemoveCallback=new ArrayList ();
	public bool isPinging;
	private Action<string,int> pingCallback;

	public void progress ()
	{
		// Finished pings are collected first and removed afterwards, since removing from pingList
		// while enumerating its keys would throw.
		foreach (Ping ping in pingList.Keys) {
			if (ping.isDone || Time.unscaledTime - pingStartTime[ping] > pingTimeout) {
				willRemovePing.Add (ping);
				willRemoveCallback.Add (pingList[ping]);
			}
		}
		Ping removePing = null;
		for (int i = 0; i < willRemovePing.Count; i++) {
			removePing = (Ping)willRemovePing [i];
			pingCallback = (Action<string,int>)willRemoveCallback [i];
			XDebug.Log("ping通："+removePing.ip+"  "+removePing.time);
			pingCallback (removePing.ip,removePing.time);
			removePing.DestroyPing ();
			pingList.Remove (removePing);
			pingStartTime.Remove (removePing);
		}
		if(willRemovePing.Count>0){
			XDebug.Log("ping 清理：");
			willRemovePing.Clear ();
			willRemoveCallback.Clear ();
			// isPinging is recomputed only after a removal, while pingServer sets it true.
			isPinging = pingList.Count > 0;
		}
		
	}


	public void pingServer (string ip,Action<string,int> callback)
	{
		XDebug.Log("ping："+ip);
		isPinging = true;
		Ping ping = new Ping (ip);
		pingList.Add (ping, callback);
		pingStartTime.Add (ping, Time.unscaledTime);
	}
		

}
