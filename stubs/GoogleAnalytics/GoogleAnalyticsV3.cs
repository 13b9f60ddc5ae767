// Stand-in for the Google Analytics plug-in's GoogleAnalyticsV3 tracker: no hit is sent anywhere.
// getInstance() gives the one tracker; StartSession, LogEvent and LogSocial are recorded in
// GoogleAnalyticsV3.Hits and printed to stderr.
using System;
using System.Collections.Generic;

public class GoogleAnalyticsV3 {

	/// <summary>One recorded call: its kind (StartSession, Event, Social) and what it carried.</summary>
	public class Hit {
		public string Kind;
		public string Category;
		public string Action;
		public string Label;
		public long Value;
		public string SocialNetwork;
		public string SocialAction;
		public string SocialTarget;

		public override string ToString() {
			if (Kind == "Event") {
				return "GoogleAnalytics event: category=" + Show(Category) + " action=" + Show(Action) + " label=" + Show(Label) + " value=" + Value;
			}
			if (Kind == "Social") {
				return "GoogleAnalytics social: network=" + Show(SocialNetwork) + " action=" + Show(SocialAction) + " target=" + Show(SocialTarget);
			}
			return "GoogleAnalytics " + Kind;
		}

		private static string Show(string s) {
			return s == null ? "(none)" : s;
		}
	}

	public static readonly List<Hit> Hits = new List<Hit>();

	private static GoogleAnalyticsV3 instance;

	public static GoogleAnalyticsV3 getInstance() {
		if (instance == null) instance = new GoogleAnalyticsV3();
		return instance;
	}

	public void StartSession() {
		Record(new Hit { Kind = "StartSession" });
	}

	public void LogEvent(EventHitBuilder builder) {
		Record(new Hit {
			Kind = "Event",
			Category = builder.GetEventCategory(),
			Action = builder.GetEventAction(),
			Label = builder.GetEventLabel(),
			Value = builder.GetEventValue()
		});
	}

	public void LogSocial(SocialHitBuilder builder) {
		Record(new Hit {
			Kind = "Social",
			SocialNetwork = builder.GetSocialNetwork(),
			SocialAction = builder.GetSocialAction(),
			SocialTarget = builder.GetSocialTarget()
		});
	}

	/// <summary>Back to the state before any call (no tracker, nothing recorded).</summary>
	public static void Reset() {
		instance = null;
		Hits.Clear();
	}

	private static void Record(Hit hit) {
		Hits.Add(hit);
		Console.Error.WriteLine(hit.ToString());
	}
}
