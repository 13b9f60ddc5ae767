// Stand-in for the Prime31 Etcetera plug-in's Android class (Prime31.EtceteraAndroid): no rating
// prompt is shown. askForReview is recorded in EtceteraAndroid.ReviewRequests and printed to stderr.
using System;
using System.Collections.Generic;

namespace Prime31 {
	public static class EtceteraAndroid {

		/// <summary>What one askForReview call carried.</summary>
		public class ReviewRequest {
			public int LaunchesUntilPrompt;
			public int Size1;
			public int Size2;
			public string Title;
			public string Message;
			public bool Flag;

			public override string ToString() {
				return "EtceteraAndroid.askForReview launches=" + LaunchesUntilPrompt + " sizes=" + Size1 + "," + Size2
					+ " title=\"" + Title + "\" message=\"" + Message + "\" flag=" + Flag;
			}
		}

		public static readonly List<ReviewRequest> ReviewRequests = new List<ReviewRequest>();

		public static void askForReview(int launchesUntilPrompt, int size1, int size2, string title, string message, bool flag) {
			ReviewRequest request = new ReviewRequest {
				LaunchesUntilPrompt = launchesUntilPrompt,
				Size1 = size1,
				Size2 = size2,
				Title = title,
				Message = message,
				Flag = flag
			};
			ReviewRequests.Add(request);
			Console.Error.WriteLine(request.ToString());
		}

		public static void Reset() {
			ReviewRequests.Clear();
		}
	}
}
