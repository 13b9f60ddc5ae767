/*
 * Wraps one GoogleAnalyticsV3 tracker in static calls, so game code can report events, social
 * shares and mission data without holding a tracker reference. Event keys are string arrays read
 * as category, action, label. Social keys are read as network, action, target. startSession must
 * run first, because every logging method does nothing while the cached tracker is still null.
 */
using UnityEngine;

public class AnalyticsCommon{
	/// <summary>
	/// Stays null until startSession runs, so logging calls made before that are no-ops.
	/// </summary>
	private static GoogleAnalyticsV3 gua;
	//Event Falls gewisse Condition erfüllt wird
	public static string[] GUA_EV_GAME_START = new string[] { "Game", "Start" };
	public static string[] GUA_EV_GAME_RESTART = new string[] { "Game", "Restart" };
	public static string[] GUA_EV_GAME_QUIT = new string[] { "Game", "Quit" };
	public static string[] GUA_EV_GAME_OVER_LOST = new string[] { "Game", "GameOver", "Lost" };
	public static string[] GUA_EV_GAME_OVER_WON = new string[] { "Game", "GameOver", "Won" };
	public static string[] GUA_EV_GAME_OVER_TRUE_ENDING = new string[] { "Game", "GameOver", "TrueEnding" };
	public static string[] GUA_EV_GAME_PAUSE = new string[] { "Game", "Pause" };
	public static string[] GUA_EV_GAME_RESUME = new string[] { "Game", "Resume" };
	//Screen Event für HelpScreen.
	public static string[] GUA_EV_SCREEN_TUTORIAL = new string[] { "Screen", "Show", "Tutorial"};
	//Ereignissteuerung bei Website-Announcements
	public static string[] GUA_ANNOUNCEMENT_WEBSITE = new string[] { "Announcement", "Website"};

	//BillingUI: Ereignisse für das Tracking von IAPs
	public static string[] GUA_EV_IAP_SUPPORTED = new string[] { "IAP","Supported"};
	public static string[] GUA_EV_IAP_NOT_SUPPORTED = new string[] { "IAP","NotSupported"};
	/// <summary>
	/// Pseudo-screen keys report a screen view as an ordinary event, with category "Screen", action
	/// "Show" and the step name as label.
	/// </summary>
	public static string[] GUA_PSEUDOSCREEN_IAP_SHOW = new string[] { "Screen", "Show", "IAP_Show" };
	public static string[] GUA_PSEUDOSCREEN_IAP_CANCEL = new string[] { "Screen", "Show", "IAP_Cancel" };
	public static string[] GUA_PSEUDOSCREEN_IAP_TRIGGER = new string[] { "Screen", "Show", "IAP_Trigger" };
	public static string[] GUA_EV_IAP_SUCCESS = new string[] { "IAP","Buy","Success"};
	public static string[] GUA_EV_IAP_FAILURE = new string[] { "IAP","Buy","Failure"};
	//ADs:
	//Seitenaufruf simulieren ("Screen, Show, (name)")
	//EVENTS
	//Event Falls gewisse Condition erfüllt wird
	public static string[] GUA_EV_ADS_SUPPORTED = new string[] { "ADS", "Supported"};
	public static string[] GUA_EV_ADS_UNSUPPORTED = new string[] { "ADS", "NotSupported"};
	public static string[] GUA_PSEUDOSCREEN_AD_REQUEST = new string[] { "Screen", "Show", "Ad_Request" };
	public static string[] GUA_PSEUDOSCREEN_AD_NOT_READY = new string[] { "Screen", "Show", "Ad_Not_Ready" };
	public static string[] GUA_PSEUDOSCREEN_AD_SHOW = new string[] { "Screen", "Show", "Ad_Show" };
	public static string[] GUA_PSEUDOSCREEN_AD_CB_FINISHED = new string[] { "Screen", "Show", "Ad_CB_Finished" };
	public static string[] GUA_PSEUDOSCREEN_AD_CB_SKIPPED = new string[] { "Screen", "Show", "Ad_CB_Skipped" };
	public static string[] GUA_PSEUDOSCREEN_AD_CB_FAILED = new string[] { "Screen", "Show", "Ad_CB_Failed" };
	//Social
	public static string[] GUA_SMI_TWITTER_STATUS = new string[] { "Twitter","Tweet", "%target%"};
	public static string[] GUA_SMI_TWITTER_STATUS_OK = new string[] { "Twitter","Tweet", "success"};
	public static string[] GUA_SMI_TWITTER_STATUS_FAIL = new string[] { "Twitter" , "Tweet" , "fail"};
	public static string[] GUA_SMI_FB_STATUS = new string[] { "Facebook", "Share", "%target%" };
	//Custom Dimension / Metric
	public static CustomDimMet GUA_CUST_DIM_PLAYER_ALLIANCE = 
		new CustomDimMet("PlayerAlliance", 1);
	public static CustomDimMet GUA_CUST_MET_ENEMIES = 
		new CustomDimMet("NumCPUEnemies", 1);

	/// <summary>
	/// Fetches the shared tracker and starts its session, and must run before any logging.
	/// </summary>
	public static void startSession(){
		gua = GoogleAnalyticsV3.getInstance ();
		gua.StartSession ();
	}
	
	public static void GUAEventHit(string[] keyArray){		
		if (gua != null) {
			// Two-element keys such as GUA_EV_GAME_START get a null third entry, so they are
			// logged with no label. Array.Resize only swaps the local parameter for a new array,
			// so the shared static key arrays stay unchanged.
			if (keyArray.Length < 3) {
				System.Array.Resize<string> (ref keyArray, 3);
			}
			// Every event built here carries the value -1.
			gua.LogEvent (new EventHitBuilder ()
				      .SetEventCategory (keyArray [0])
				      .SetEventAction (keyArray [1])
				      .SetEventLabel (keyArray [2])
				      .SetEventValue (-1));
		}
	}
	
	/// <summary>
	/// Logs the given text as the action of a "MissionStats" event, with no label or value.
	/// </summary>
	public static void GUAMissionStats(string stats){
		
		if (gua != null) {
			gua.LogEvent (new EventHitBuilder ()
				      .SetEventCategory ("MissionStats")
					.SetEventAction (stats));
		}
	}

	public static void GUAMissionHistory(string stats){
		
		if (gua != null) {
			gua.LogEvent (new EventHitBuilder ()
				      .SetEventCategory ("MissionHistory")
					.SetEventAction (stats));
		}
	}


	/// <summary>
	/// Logs the argument as the action under category "MissionStarted".
	/// </summary>
	public static void GUAMissionStarted(string gender){
		if (gua != null) {
			gua.LogEvent(new EventHitBuilder()
					.SetEventCategory("MissionStarted")
					.SetEventAction(gender));
		}
	}
	
	/// <summary>
	/// keyArray needs at least three entries, because index 2 is read directly.
	/// </summary>
	public static void GUASocialHit(string[] keyArray, string target=""){
		if (gua != null) {
			string socialTarget = keyArray [2];
			// Only a non-empty target replaces the placeholder. With target "level3",
			// GUA_SMI_TWITTER_STATUS sends "level3", while GUA_SMI_TWITTER_STATUS_OK sends
			// "success" unchanged.
			if (target != string.Empty && socialTarget != null) {
				socialTarget = socialTarget.Replace ("%target%", target);
			}
			gua.LogSocial (new SocialHitBuilder ()
			   .SetSocialNetwork (keyArray [0])
			   .SetSocialAction (keyArray [1])
			   .SetSocialTarget (socialTarget));
		}
	}
}

public struct CustomDimMet{
	public string Key;
	public int Index;
	public CustomDimMet(string k, int i){
		Key = k;
		Index = i;
	}
}
