/*
 * Reads Foundation's exported NSString constants at runtime: the framework is opened with dlopen,
 * the named symbol is read, and the handle is closed again. Each constant is resolved on first
 * access through Lazy and cached, so later reads return the same NSString.
 */
using Foundation;
using ObjCRuntime;

namespace Daldevel.RemoteConnections;

internal static class FoundationConstants
{
    private static readonly Lazy<NSString> connectionDidDieNotification =
        new Lazy<NSString>(() => GetConstant("NSConnectionDidDieNotification", "/System/Library/Frameworks/Foundation.framework/Foundation"));
    private static readonly Lazy<NSString> fileHandleNotificationDataItem =
        new Lazy<NSString>(() => GetConstant("NSFileHandleNotificationDataItem", "/System/Library/Frameworks/Foundation.framework/Foundation"));

    public static NSString NSConnectionDidDieNotification => connectionDidDieNotification.Value;
    public static NSString NSFileHandleNotificationDataItem => fileHandleNotificationDataItem.Value;

    private static NSString GetConstant(string constantName, string libraryPath = "/System/Library/Frameworks/Foundation.framework/Foundation")
    {
        // Mode 0 is passed to dlopen, and the handle is closed right after the one lookup.
        var handle = Dlfcn.dlopen(libraryPath, 0);
        var result = Dlfcn.GetStringConstant(handle, constantName);
        Dlfcn.dlclose(handle);

        return result;
    }
}
