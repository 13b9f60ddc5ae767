// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): no Facebook service is reached. Each
// call is recorded in FB.Calls and printed to stderr; Init marks the SDK initialized and calls its
// callback at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity {
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB {

		/// <summary>One recorded call: the method, the event name (LogAppEvent), its value to sum and
		/// its parameters.</summary>
		public class Call {
			public string Method;
			public string Event;
			public float? ValueToSum;
			public Dictionary<string, object> Parameters;

			public override string ToString() {
				string text = "FB." + Method;
				if (Event != null) text += " event=" + Event;
				if (ValueToSum.HasValue) text += " valueToSum=" + ValueToSum.Value;
				if (Parameters != null && Parameters.Count > 0) {
					text += " parameters={" + string.Join(", ", Parameters.Select(p => p.Key + "=" + p.Value)) + "}";
				}
				return text;
			}
		}

		public static readonly List<Call> Calls = new List<Call>();

		private static bool initialized;

		public static bool IsInitialized {
			get { return initialized; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null) {
			Record(new Call { Method = "Init" });
			initialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() {
			Record(new Call { Method = "ActivateApp" });
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) {
			Record(new Call {
				Method = "LogAppEvent",
				Event = logEvent,
				ValueToSum = valueToSum,
				Parameters = parameters == null ? null : new Dictionary<string, object>(parameters)
			});
		}

		/// <summary>Back to the state before any call (not initialized, nothing recorded).</summary>
		public static void Reset() {
			initialized = false;
			Calls.Clear();
		}

		private static void Record(Call call) {
			Calls.Add(call);
			Console.Error.WriteLine(call.ToString());
		}
	}
}
