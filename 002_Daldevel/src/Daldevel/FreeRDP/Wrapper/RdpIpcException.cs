/*
 * Wraps a native NSException as a managed exception: the message joins the native name and reason,
 * and the stack trace gets the native call stack appended.
 */
using System;
using Foundation;

namespace Daldevel.FreeRDP.Wrapper;

public class RdpIpcException: Exception{
    private readonly NSException nativeException;

    public RdpIpcException(NSException nativeException){
        this.nativeException = nativeException;
    }

    public override string Message => $"{nativeException.Name}: {nativeException.Reason}";

    public string NativeStacktrace{
        get{
            if (nativeException.CallStackSymbols == null || nativeException.CallStackSymbols.Length < 1){
                return string.Empty;
            }

            return string.Join("\n", nativeException.CallStackSymbols);
        }
    }

    /// <summary>
    /// If this was never thrown, base.StackTrace is null, and string concatenation treats null as
    /// empty.
    /// </summary>
    public override string StackTrace => base.StackTrace + "\n\n\nNative stacktrace:\n\n" + NativeStacktrace;
}
