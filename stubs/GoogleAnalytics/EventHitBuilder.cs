// Stand-in for the Google Analytics plug-in's EventHitBuilder: the category, action, label and value
// of one event hit, set by chained setters and read by GoogleAnalyticsV3.LogEvent.
public class EventHitBuilder {
	private string eventCategory;
	private string eventAction;
	private string eventLabel;
	private long eventValue;

	public EventHitBuilder SetEventCategory(string category) {
		eventCategory = category;
		return this;
	}

	public EventHitBuilder SetEventAction(string action) {
		eventAction = action;
		return this;
	}

	public EventHitBuilder SetEventLabel(string label) {
		eventLabel = label;
		return this;
	}

	public EventHitBuilder SetEventValue(long value) {
		eventValue = value;
		return this;
	}

	public string GetEventCategory() {
		return eventCategory;
	}

	public string GetEventAction() {
		return eventAction;
	}

	public string GetEventLabel() {
		return eventLabel;
	}

	public long GetEventValue() {
		return eventValue;
	}
}
