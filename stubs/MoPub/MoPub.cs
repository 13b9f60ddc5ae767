// Stand-in for the MoPub ads plug-in's MoPub class: no ad service is reached. reportApplicationOpen is
// recorded in MoPub.Calls and printed to stderr.
using System;
using System.Collections.Generic;

public static class MoPub {

	/// <summary>Each recorded call, as "method(argument)".</summary>
	public static readonly List<string> Calls = new List<string>();

	public static void reportApplicationOpen(string appId = null) {
		Record("reportApplicationOpen(" + (appId == null ? "null" : appId) + ")");
	}

	public static void Reset() {
		Calls.Clear();
	}

	private static void Record(string call) {
		Calls.Add(call);
		Console.Error.WriteLine("MoPub." + call);
	}
}
