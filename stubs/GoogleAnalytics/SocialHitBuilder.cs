// Stand-in for the Google Analytics plug-in's SocialHitBuilder: the network, action and target of one
// social hit, set by chained setters and read by GoogleAnalyticsV3.LogSocial.
public class SocialHitBuilder {
	private string socialNetwork;
	private string socialAction;
	private string socialTarget;

	public SocialHitBuilder SetSocialNetwork(string network) {
		socialNetwork = network;
		return this;
	}

	public SocialHitBuilder SetSocialAction(string action) {
		socialAction = action;
		return this;
	}

	public SocialHitBuilder SetSocialTarget(string target) {
		socialTarget = target;
		return this;
	}

	public string GetSocialNetwork() {
		return socialNetwork;
	}

	public string GetSocialAction() {
		return socialAction;
	}

	public string GetSocialTarget() {
		return socialTarget;
	}
}
