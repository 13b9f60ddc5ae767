/*
 * Initializes or activates the Facebook SDK when the component wakes, starts an analytics session,
 * and reports mission events to both Facebook app events and AnalyticsCommon. Each Send method
 * puts the caller's string under fb_success in a parameter dictionary, logs it, then passes the
 * same string to the matching AnalyticsCommon call.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;


public class FacebookController : MonoBehaviour {

	#region singleton
	/// <summary>
	/// Stays null until an instance wakes, and each Awake overwrites it, so the most recently woken
	/// component is the one returned.
	/// </summary>
	private static FacebookController _instance;

	public static FacebookController Instance {
		get{
			return _instance;
		}
	}
	#endregion


	public void Awake(){
		_instance = this;
		if(!FB.IsInitialized){
			FB.Init(InitCallback, OnHideUnity, null);
		}else{
			FB.ActivateApp();
		}
		AnalyticsCommon.startSession();
	}

	private void InitCallback(){
		// FB.Init calls this when initialization ends, and only a successful start activates the
		// app; a failure is just logged.
		if(FB.IsInitialized){
			FB.ActivateApp();
		}else{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	private void OnHideUnity(bool isGameShown){
	}
		
	public void SendMissionStart(string gender){
	
		var parameters = new Dictionary<string, object>();
		parameters["fb_content_id"] = "MissionStarted";
		parameters["fb_description"] = ("A mission was started, with what gender?");
		parameters["fb_success"] = (gender);

		FB.LogAppEvent("MissionStarted", null, parameters);
		AnalyticsCommon.GUAMissionStarted (gender);
	}


	public void SendMissionStats(string message){
		
		var parameters = new Dictionary<string, object>();
		parameters["fb_content_id"] = "MissionStats";
		parameters["fb_description"] = ("Stats generated at the end of the mission");
		parameters["fb_success"] = (message);

		// The logged event name is MissionFinished, while fb_content_id says MissionStats.
		FB.LogAppEvent("MissionFinished", null, parameters);
		AnalyticsCommon.GUAMissionStats (message);
	
	}

	public void SendMissionHistory(string history){
		
		var parameters = new Dictionary<string, object>();
		parameters["fb_content_id"] = "MissionHistory";
		parameters["fb_description"] = ("Stats generated at the end of the mission, 25 packed together");
		parameters["fb_success"] = (history);

		FB.LogAppEvent("MissionHistory", null, parameters);
		AnalyticsCommon.GUAMissionHistory (history);

	}




}
