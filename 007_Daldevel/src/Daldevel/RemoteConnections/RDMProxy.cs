/*
 * Receives events from a native RDP layer through exported Objective-C selectors and forwards each
 * one to a .NET delegate property. Each exported method checks whether its delegate is assigned.
 * When it is not, the method does nothing or returns a fixed default: null, false, true or 0.
 * Credential and PIN requests go through delegates with ref parameters, and their results are
 * wrapped as an NSDictionary or NSString for the native caller. The new-cursor path opens a shared
 * memory buffer named after the cursor id and passes its handle to the delegate.
 */
using System.Diagnostics.CodeAnalysis;

using CoreFoundation;

using Foundation;

using ObjCRuntime;

using Daldevel.Rdp.Native;

#nullable enable

namespace Daldevel.RemoteConnections
{
    public class RDMProxy : NSObject, IRDMProxy
    {
        /// <summary>
        /// Keys shared by both authentication dictionaries; being static, each call reuses the same
        /// NSString instances.
        /// </summary>
        private static readonly NSString usernameKey = new NSString("username");
        private static readonly NSString passwordKey = new NSString("password");
        private static readonly NSString domainKey = new NSString("domain");

        /// <summary>
        /// One delegate property per native event; a null property means that event is ignored or
        /// answered with the method's default.
        /// </summary>
        public OnAuthentication? AuthenticateCallback { get; set; }
        public OnServerClipboard? ClipboardUpdatedCallback { get; set; }
        public OnConnectionLost? ConnectionLostCallback { get; set; }
        public OnJumpMessageReceived? JumpMessageReceivedCallback { get; set; }
        public OnDisconnectionCompleted? DisconnectionCompletedCallback { get; set; }
        public OnError? ErrorCallback { get; set; }
        public OnAuthentication? GatewayAuthenticateCallback { get; set; }
        public OnGatewayMessage? GatewayMessageCallback { get; set; }
        public OnRegionUpdated? RegionUpdatedCallback { get; set; }
        public OnDesktopSizeChanged? DesktopSizeChangedCallback { get; set; }
        public OnVerifyCertificate? VerifyCertificateCallback { get; set; }
        public OnVerifyX509Certificate? VerifyX509CertificateCallback { get; set; }
        public OnNewCursor? NewCursorCallback { get; set; }
        public OnFreeCursor? FreeCursorCallback { get; set; }
        public OnSetCursor? SetCursorCallback { get; set; }
        public OnDefaultCursor? DefaultCursorCallback { get; set; }
        public OnClientConnected? ClientConnectedCallback { get; set; }
        public OnSurfaceCreated? OnSurfaceCreatedCallback { get; set; }
        public OnUserNotification? UserNotificationCallback { get; set; }
        public OnPinRequest? PinRequestCallback { get; set; }

        /// <summary>
        /// Native entry point for credential prompts. The delegate may rewrite all three strings
        /// through ref. Returning null tells the native side that no credentials were supplied;
        /// otherwise the possibly edited values are returned under the username, password and
        /// domain keys.
        /// </summary>
        [Export("onAuthenticationWithUsername:withPassword:withDomain:")]
        [return: NullAllowed]
        public NSDictionary? OnAuthentication(string username, string password, string domain)
        {
            if (!OnAuthentication(ref username, ref password, ref domain))
            {
                return null;
            }

            // FromObjectsAndKeys pairs values and keys by position, so these two arrays must keep
            // the same order.
            var dictionaryValues = new NSObject[] { new NSString(username), new NSString(password), new NSString(domain) };
            var dictionaryKeys = new NSObject[] { usernameKey, passwordKey, domainKey };

            return NSDictionary.FromObjectsAndKeys(dictionaryValues, dictionaryKeys);
        }

        /// <summary>
        /// Yields false when no delegate is set, so an unassigned callback declines authentication
        /// rather than echoing the incoming strings back.
        /// </summary>
        public bool OnAuthentication(ref string username, ref string password, ref string domain)
        {
            return AuthenticateCallback != null && AuthenticateCallback(ref username, ref password, ref domain);
        }

        [Export("onConnectionLost")]
        public void OnConnectionLost()
        {
            ConnectionLostCallback?.Invoke();
        }

        [Export("onJumpMessageReceivedWithChannelName:withData:")]
        public void OnJumpMessageReceived(string channelName, string data)
        {
            JumpMessageReceivedCallback?.Invoke(channelName, data);
        }

        [Export("onDisconnectionCompleted")]
        public void OnDisconnectionCompleted()
        {
            DisconnectionCompletedCallback?.Invoke();
        }

        [Export("onErrorWithCode:")]
        public void OnError(int code)
        {
            ErrorCallback?.Invoke(code);
        }

        /// <summary>
        /// Same flow as OnAuthentication, but it is driven by GatewayAuthenticateCallback, so
        /// gateway credentials get their own handler.
        /// </summary>
        [Export("onGatewayAuthenticationWithUsername:withPassword:withDomain:")]
        [return: NullAllowed]
        public NSDictionary? OnGatewayAuthentication(string username, string password, string domain)
        {
            if (!OnGatewayAuthentication(ref username, ref password, ref domain))
            {
                return null;
            }

            var dictionaryValues = new NSObject[] { new NSString(username), new NSString(password), new NSString(domain) };
            var dictionaryKeys = new NSObject[] { usernameKey, passwordKey, domainKey };

            return NSDictionary.FromObjectsAndKeys(dictionaryValues, dictionaryKeys);
        }

        public bool OnGatewayAuthentication(ref string username, ref string password, ref string domain)
        {
            return GatewayAuthenticateCallback != null && GatewayAuthenticateCallback(ref username, ref password, ref domain);
        }

        [Export("onGatewayMessageWithType:displayMandatory:consentMandatory:message:")]
        public bool OnGatewayMessage(uint type, bool displayMandatory, bool consentMandatory, string message)
        {
            // With no delegate the message counts as accepted, because the null from ?.Invoke
            // becomes true; certificate verification below defaults the other way.
            return GatewayMessageCallback?.Invoke(type, displayMandatory, consentMandatory, message) ?? true;
        }

        [Export("onRegionUpdatedWithX:withY:withWidth:withHeight:")]
        public void OnRegionUpdated(int x, int y, int width, int height)
        {
            RegionUpdatedCallback?.Invoke(x, y, width, height);
        }

        [Export("onDesktopSizeChangedWithWidth:withHeight:")]
        public void OnDesktopSizeChanged(int width, int height)
        {
            DesktopSizeChangedCallback?.Invoke(width, height);
        }

        [Export("onServerClipboardWithText:")]
        public void OnServerClipboard(string text)
        {
            ClipboardUpdatedCallback?.Invoke(text);
        }

        [Export("onVerifyCertificateWithSubject:withIssuer:withFingerprint:")]
        public bool OnVerifyCertificate(string subject, string issuer, string fingerprint)
        {
            // Defaults to false, so with no delegate set every certificate is rejected.
            return VerifyCertificateCallback != null && VerifyCertificateCallback(subject, issuer, fingerprint);
        }

        [Export("onVerifyX509CertificateWithData:withHostname:withPort:withFlags:")]
        public int OnVerifyX509Certificate(string data, string hostname, int port, uint flags)
        {
            if (VerifyX509CertificateCallback != null)
            {
                return VerifyX509CertificateCallback(data, hostname, port, flags);
            }

            // The default of 0 is returned when no delegate is set; this method does not define
            // what 0 means to the native caller.
            return 0;
        }

        [Export("onNewCursorWithId:withData:withX:withY:withW:withH:withHotX:withHotY:")]
        public void OnNewCursor(long id, long data, uint x, uint y, uint w, uint h, uint hotX, uint hotY)
        {
            if (NewCursorCallback != null)
            {
                // The buffer is opened for reading under the cursor id as its name, sized at four
                // bytes per pixel: a 32 by 32 cursor gives 32 * 32 * 4 = 4096 bytes. The w * h
                // product is computed as uint before the cast to int.
                IMemoryBuffer memBuffer = SharedMemoryBuffer.NewInstanceRead(id.ToString(), (int)(w * h) * 4);
                NewCursorCallback(id, memBuffer.Handle, x, y, w, h, hotX, hotY);
            }
        }

        [Export("onFreeCursorWithId:")]
        public long OnFreeCursor(long id)
        {
            if (FreeCursorCallback != null)
            {
                // The delegate's result goes straight back to the native caller; without a
                // delegate the answer is 0.
                return FreeCursorCallback(id);
            }

            return 0;
        }

        [Export("onSetCursorWithId:")]
        public void OnSetCursor(long id)
        {
            if (SetCursorCallback != null)
            {
                SetCursorCallback(id);
            }
        }

        [Export("onDefaultCursor")]
        public void OnDefaultCursor()
        {
            if (DefaultCursorCallback != null)
            {
                DefaultCursorCallback();
            }
        }

        [Export("onClientConnected")]
        public void OnClientConnected()
        {
            ClientConnectedCallback?.Invoke();
        }

        [Export("onSurfaceCreatedWithId:")]
        public void OnSurfaceCreated(uint csid)
        {
            OnSurfaceCreatedCallback?.Invoke(csid);
        }

        [Export("onUserNotificationWithCorrelationId:cancel:message:timeoutMs:notificationMessage:")]
        public void OnUserNotification(ulong correlationId, bool cancel, string message, uint timeoutMs, NativeRdp.UserNotificationMessage notificationMessage)
        {
            UserNotificationCallback?.Invoke(correlationId, cancel, message, timeoutMs, notificationMessage);
        }

        /// <summary>
        /// Native PIN request. The delegate starts from an empty string. Null is returned both when
        /// no delegate is set and when the delegate returns false, so the native side cannot tell
        /// these two cases apart.
        /// </summary>
        [Export("onPinRequest")]
        [return: NullAllowed]
        public NSString? OnPinRequestExport()
        {
            if (PinRequestCallback == null)
            {
                return null;
            }

            // Starting from an empty string means a delegate that returns true without assigning
            // pin yields an empty NSString, not null.
            string pin = string.Empty;

            if (!PinRequestCallback(ref pin))
            {
                return null;
            }

            return new NSString(pin);
        }

        /// <summary>
        /// Explicit interface implementation that lets .NET callers take the same path as the
        /// native side. It calls the exported method and unwraps its NSString. On null it returns
        /// false and leaves the caller's pin unchanged.
        /// </summary>
        bool IRDMProxy.OnPinRequest(ref string pin)
        {
            NSString? pinExport = OnPinRequestExport();

            if (pinExport == null)
            {
                return false;
            }

            // Assigned only on success, so the ref argument is overwritten only when a PIN was
            // actually produced.
            pin = pinExport.ToString();

            return true;
        }
    }
}
