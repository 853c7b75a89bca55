// Stand-in for macOS's LocalAuthentication framework (host): a policy (Touch ID, the device password) is refused
// unless the run sets what the user answers. Only the members that the project's files call.
using Foundation;

namespace LocalAuthentication
{
	public enum LAPolicy
	{
		DeviceOwnerAuthenticationWithBiometrics = 1,
		DeviceOwnerAuthentication = 2,
	}

	public class LAContext : NSObject
	{
		/// <summary>What the user answers to every policy: null (the default) refuses with "not available".</summary>
		public static bool? UserAnswer { get; set; }

		public string LocalizedFallbackTitle { get; set; }

		NSError Refusal => UserAnswer == null ? new NSError(-6, "Authentication is not available on this computer.") : new NSError(-2, "The user cancelled.");

		public bool CanEvaluatePolicy(LAPolicy policy, out NSError error)
		{
			error = UserAnswer == null ? Refusal : null;
			return error == null;
		}

		public void EvaluatePolicy(LAPolicy policy, string localizedReason, Action<bool, NSError> reply)
		{
			bool success = UserAnswer == true;
			NSError error = success ? null : Refusal;
			Task.Run(() => reply(success, error));
		}
	}
}
