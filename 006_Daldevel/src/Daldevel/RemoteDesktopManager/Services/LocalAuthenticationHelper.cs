/*
 * Wraps LocalAuthentication so callers get a plain result object. CanEvaluatePolicy checks
 * synchronously whether a policy can be used, while EvaluatePolicy prompts the user and blocks
 * until the asynchronous reply arrives. Both pick the biometrics-only policy or the general
 * device-owner policy from a flag and use a new LAContext on each call. They copy any NSError into
 * a LocalAuthenticationPolicyEvaluationResult, whose error fields stay 0 and empty strings when no
 * error is given.
 */
using System.Threading;

using Foundation;

using LocalAuthentication;

namespace Daldevel.RemoteDesktopManager.Services;

public static class LocalAuthenticationHelper
{
    public static LocalAuthenticationPolicyEvaluationResult CanEvaluatePolicy(bool withBiometrics)
    {
        LAPolicy authenticationPolicy = withBiometrics ? LAPolicy.DeviceOwnerAuthenticationWithBiometrics : LAPolicy.DeviceOwnerAuthentication;
        LAContext contextForAuthentication = new LAContext();

        bool canEvaluatePolicy = contextForAuthentication.CanEvaluatePolicy(authenticationPolicy, out NSError error);
        bool returnedError = false;
        int errorCode = 0;
        string localizedFailureReason = string.Empty;
        string localizedDescription = string.Empty;
        
        // The error is recorded separately from the boolean, so a result can carry both a false
        // flag and error details.
        if (error is not null)
        {
            returnedError = true;
            errorCode = (int)error.Code;
            localizedFailureReason = error.LocalizedFailureReason;
            localizedDescription = error.LocalizedDescription;
        }
        
        return new LocalAuthenticationPolicyEvaluationResult(canEvaluatePolicy, returnedError, errorCode, localizedFailureReason, localizedDescription);
    }

    public static LocalAuthenticationPolicyEvaluationResult EvaluatePolicy(bool withBiometrics, string localizedReason, string localizedFallbackTitle = null)
    {
        LAPolicy authenticationPolicy = withBiometrics ? LAPolicy.DeviceOwnerAuthenticationWithBiometrics : LAPolicy.DeviceOwnerAuthentication;
        LAContext contextForAuthentication = new LAContext();
        // A null title leaves the context's default fallback button text unchanged.
        if (localizedFallbackTitle is not null)
        {
            contextForAuthentication.LocalizedFallbackTitle = localizedFallbackTitle;
        }

        bool hasSucceeded = false;
        bool returnedError = false;
        int errorCode = 0;
        string localizedFailureReason = string.Empty;
        string localizedDescription = string.Empty;
        
        // Wait until the authentication process is done before returning the result
        ManualResetEvent waitHandler = new ManualResetEvent(false);
        // The callback writes into captured locals. Set must be its last step so that WaitOne only
        // returns after every value is written.
        contextForAuthentication.EvaluatePolicy(authenticationPolicy, localizedReason, (success, error) =>
		{
			hasSucceeded = success;
			
			if (error is not null)
			{
				returnedError = true;
				errorCode = (int)error.Code;
				localizedFailureReason = error.LocalizedFailureReason;
				localizedDescription = error.LocalizedDescription;
			}
			
			waitHandler.Set();
		});
        // Blocks the calling thread, with no timeout, until the callback signals.
        waitHandler.WaitOne();
        
        return new LocalAuthenticationPolicyEvaluationResult(hasSucceeded, returnedError, errorCode, localizedFailureReason, localizedDescription);
    }
}

/// <summary>
/// Immutable snapshot of one check or evaluation. HasSucceeded holds CanEvaluatePolicy's answer or
/// the evaluation's success, and ReturnedError tells whether the other three values came from an
/// NSError.
/// </summary>
public class LocalAuthenticationPolicyEvaluationResult
{
    private readonly int errorCode;
    private readonly bool hasSucceeded;
    private readonly string localizedDescription;
    private readonly string localizedFailureReason;
    private readonly bool returnedError;

    public LocalAuthenticationPolicyEvaluationResult(bool hasSucceeded, bool returnedError, int errorCode, string localizedFailureReason, string localizedDescription)
    {
        this.hasSucceeded = hasSucceeded;
        this.returnedError = returnedError;
        this.errorCode = errorCode;
        this.localizedFailureReason = localizedFailureReason;
        this.localizedDescription = localizedDescription;
    }

    public int ErrorCode
    {
        get { return errorCode; }
    }

    public bool HasSucceeded
    {
        get { return hasSucceeded; }
    }

    public string LocalizedDescription
    {
        get { return localizedDescription; }
    }

    public string LocalizedFailureReason
    {
        get { return localizedFailureReason; }
    }

    public bool ReturnedError
    {
        get { return returnedError; }
    }
}
