/*
 * Defines two Objective-C-visible model objects whose string properties native code reads and
 * writes by selector: a credential (hostname, domain, username, password) and a drive (name,
 * path). Each setter wraps its field assignment in WillChangeValue and DidChangeValue so key-value
 * observers see the change. Native calls reach the properties through static UnmanagedCallersOnly
 * entry points in each class's nested callback class. Each entry point maps the native pointer to
 * its managed object and converts between CFString handles and .NET strings. It stores any managed
 * exception in a GC handle rather than letting it unwind into native code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Foundation;
using CoreFoundation;

namespace Daldevel.FreeRDP.Wrapper
{
    /// <summary>
    /// Registered under the Objective-C class name ServerCredential; the registrar's type table
    /// maps this type to id 6.
    /// </summary>
    [Register("ServerCredential")]
    public class ServerCredential : NSObject
    {
        /// <summary>
        /// Backing fields; within this class they are written only through the property setters, so
        /// every change raises key-value notifications.
        /// </summary>
        string domain;

        string password;

        string serverHostname;

        string username;

        /// <summary>
        /// Assigns through the properties rather than the fields, so construction takes the same
        /// notification path as later updates. Values are stored as given, with no null or empty
        /// check, and hostName lands in ServerHostname.
        /// </summary>
        public ServerCredential(string hostName, string domain, string userName, string password)
        {
            ServerHostname = hostName;
            Domain = domain;
            Username = userName;
            Password = password;
        }

        /// <summary>
        /// Exported under the key serverHostname; the strings passed to WillChangeValue and
        /// DidChangeValue must match this key exactly, or observers of serverHostname are never
        /// notified.
        /// </summary>
        [Export("serverHostname")]
        public string ServerHostname
        {
            // DynamicDependency names the native entry point for this getter, so the trimmer keeps
            // callback_111 whenever the getter is kept; without it the entry point could be
            // removed while still exported.
            [DynamicDependency("callback_111_Daldevel_FreeRDP_Wrapper_ServerCredential_get_ServerHostname", typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential.__Registrar_Callbacks__))]
            get
            {
                return serverHostname;
            }
            [DynamicDependency("callback_112_Daldevel_FreeRDP_Wrapper_ServerCredential_set_ServerHostname", typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential.__Registrar_Callbacks__))]
            set
            {
                // Will must come before the assignment and Did after it: observers that want the
                // old value read it during WillChangeValue, and the change is announced only once
                // the field holds the new value.
                WillChangeValue("serverHostname");
                serverHostname = value;
                DidChangeValue("serverHostname");
            }
        }

        /// <summary>
        /// Exported as key username; the getter and setter pair with callback_113 and callback_114.
        /// </summary>
        [Export("username")]
        public string Username
        {
            [DynamicDependency("callback_113_Daldevel_FreeRDP_Wrapper_ServerCredential_get_Username", typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential.__Registrar_Callbacks__))]
            get
            {
                return username;
            }
            [DynamicDependency("callback_114_Daldevel_FreeRDP_Wrapper_ServerCredential_set_Username", typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential.__Registrar_Callbacks__))]
            set
            {
                WillChangeValue("username");
                username = value;
                DidChangeValue("username");
            }
        }

        /// <summary>
        /// Held as a plain managed string; each native read gets a newly created CFString built
        /// from it.
        /// </summary>
        [Export("password")]
        public string Password
        {
            [DynamicDependency("callback_115_Daldevel_FreeRDP_Wrapper_ServerCredential_get_Password", typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential.__Registrar_Callbacks__))]
            get
            {
                return password;
            }
            [DynamicDependency("callback_116_Daldevel_FreeRDP_Wrapper_ServerCredential_set_Password", typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential.__Registrar_Callbacks__))]
            set
            {
                WillChangeValue("password");
                password = value;
                DidChangeValue("password");
            }
        }

        /// <summary>
        /// Exported as key domain and paired with callback_117 and callback_118, following the same
        /// pattern as the other three properties.
        /// </summary>
        [Export("domain")]
        public string Domain
        {
            [DynamicDependency("callback_117_Daldevel_FreeRDP_Wrapper_ServerCredential_get_Domain", typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential.__Registrar_Callbacks__))]
            get
            {
                return domain;
            }
            [DynamicDependency("callback_118_Daldevel_FreeRDP_Wrapper_ServerCredential_set_Domain", typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential.__Registrar_Callbacks__))]
            set
            {
                WillChangeValue("domain");
                domain = value;
                DidChangeValue("domain");
            }
        }

        /// <summary>
        /// Native entry points for the four exported properties. Each one receives the receiver
        /// pointer pobj, the selector sel and a slot for an exception handle; setters also receive
        /// the new value as the native string handle p0.
        /// </summary>
        internal sealed class __Registrar_Callbacks__
        {
            /// <summary>
            /// The EntryPoint name must equal the name in the getter's DynamicDependency, so the
            /// trimmer's preservation and the exported symbol refer to the same method.
            /// </summary>
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_111_Daldevel_FreeRDP_Wrapper_ServerCredential_get_ServerHostname")]
            public static unsafe global::ObjCRuntime.NativeHandle callback_111_Daldevel_FreeRDP_Wrapper_ServerCredential_get_ServerHostname(System.IntPtr pobj, System.IntPtr sel, System.IntPtr* exception_gchandle)
            {
                // Any exception thrown here is caught below, because an exception must not unwind
                // out of an UnmanagedCallersOnly method into native code.
                try
                {
                    // GetNSObject maps pobj to the managed ServerCredential and passes along the
                    // getter's reflected handle. The plain GetMethod overload finds
                    // get_ServerHostname only because the property is public, and the empty type
                    // array selects the parameterless accessor.
                    global::Daldevel.FreeRDP.Wrapper.ServerCredential obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerCredential>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential).GetMethod("get_ServerHostname", new System.Type[] { } ).MethodHandle, true);
                    // CreateNative turns the managed string into a native CFString handle that
                    // becomes the Objective-C return value.
                    return CoreFoundation.CFString.CreateNative (obj.ServerHostname);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                    // The exception has been stored as a GC handle for the native side to pick up;
                    // a zero handle is returned as the result.
                    return default(global::ObjCRuntime.NativeHandle);
                }
            }

            /// <summary>
            /// Setter entry point: it returns nothing, so a failure is reported only through
            /// *exception_gchandle.
            /// </summary>
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_112_Daldevel_FreeRDP_Wrapper_ServerCredential_set_ServerHostname")]
            public static unsafe void callback_112_Daldevel_FreeRDP_Wrapper_ServerCredential_set_ServerHostname(System.IntPtr pobj, System.IntPtr sel, global::ObjCRuntime.NativeHandle p0, System.IntPtr* exception_gchandle)
            {
                try
                {
                    // typeof(string) in the parameter list selects the one-argument set accessor
                    // rather than the getter.
                    global::Daldevel.FreeRDP.Wrapper.ServerCredential obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerCredential>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential).GetMethod("set_ServerHostname", new System.Type[] { typeof(string), } ).MethodHandle, true);
                    // FromHandle converts the native string p0 to a .NET string. Assigning through
                    // the property, not the field, keeps the key-value notifications firing for
                    // native writes too.
                    obj.ServerHostname = CoreFoundation.CFString.FromHandle (p0);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                }
            }

            /// <summary>
            /// Same shape as the hostname getter, for the username key.
            /// </summary>
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_113_Daldevel_FreeRDP_Wrapper_ServerCredential_get_Username")]
            public static unsafe global::ObjCRuntime.NativeHandle callback_113_Daldevel_FreeRDP_Wrapper_ServerCredential_get_Username(System.IntPtr pobj, System.IntPtr sel, System.IntPtr* exception_gchandle)
            {
                try
                {
                    global::Daldevel.FreeRDP.Wrapper.ServerCredential obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerCredential>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential).GetMethod("get_Username", new System.Type[] { } ).MethodHandle, true);
                    // The conversion happens on every call, so native callers always see the
                    // current field value.
                    return CoreFoundation.CFString.CreateNative (obj.Username);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                    return default(global::ObjCRuntime.NativeHandle);
                }
            }

            /// <summary>
            /// Username setter entry point; failures surface only through *exception_gchandle.
            /// </summary>
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_114_Daldevel_FreeRDP_Wrapper_ServerCredential_set_Username")]
            public static unsafe void callback_114_Daldevel_FreeRDP_Wrapper_ServerCredential_set_Username(System.IntPtr pobj, System.IntPtr sel, global::ObjCRuntime.NativeHandle p0, System.IntPtr* exception_gchandle)
            {
                try
                {
                    global::Daldevel.FreeRDP.Wrapper.ServerCredential obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerCredential>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential).GetMethod("set_Username", new System.Type[] { typeof(string), } ).MethodHandle, true);
                    // Routed through the Username setter so observers are notified of native
                    // writes.
                    obj.Username = CoreFoundation.CFString.FromHandle (p0);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                }
            }

            /// <summary>
            /// Password getter entry point, paired with the DynamicDependency on get_Password.
            /// </summary>
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_115_Daldevel_FreeRDP_Wrapper_ServerCredential_get_Password")]
            public static unsafe global::ObjCRuntime.NativeHandle callback_115_Daldevel_FreeRDP_Wrapper_ServerCredential_get_Password(System.IntPtr pobj, System.IntPtr sel, System.IntPtr* exception_gchandle)
            {
                try
                {
                    global::Daldevel.FreeRDP.Wrapper.ServerCredential obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerCredential>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential).GetMethod("get_Password", new System.Type[] { } ).MethodHandle, true);
                    // The stored password crosses into native code as a new CFString on each read.
                    return CoreFoundation.CFString.CreateNative (obj.Password);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                    return default(global::ObjCRuntime.NativeHandle);
                }
            }

            /// <summary>
            /// Password setter entry point; like the others, it reports failures only through the
            /// exception handle.
            /// </summary>
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_116_Daldevel_FreeRDP_Wrapper_ServerCredential_set_Password")]
            public static unsafe void callback_116_Daldevel_FreeRDP_Wrapper_ServerCredential_set_Password(System.IntPtr pobj, System.IntPtr sel, global::ObjCRuntime.NativeHandle p0, System.IntPtr* exception_gchandle)
            {
                try
                {
                    global::Daldevel.FreeRDP.Wrapper.ServerCredential obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerCredential>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential).GetMethod("set_Password", new System.Type[] { typeof(string), } ).MethodHandle, true);
                    // Converted from the native handle and assigned through the property, which
                    // raises the password change notifications.
                    obj.Password = CoreFoundation.CFString.FromHandle (p0);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                }
            }

            /// <summary>
            /// Domain getter entry point, the last of the four getters, following the same lookup,
            /// conversion and catch steps.
            /// </summary>
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_117_Daldevel_FreeRDP_Wrapper_ServerCredential_get_Domain")]
            public static unsafe global::ObjCRuntime.NativeHandle callback_117_Daldevel_FreeRDP_Wrapper_ServerCredential_get_Domain(System.IntPtr pobj, System.IntPtr sel, System.IntPtr* exception_gchandle)
            {
                try
                {
                    global::Daldevel.FreeRDP.Wrapper.ServerCredential obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerCredential>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential).GetMethod("get_Domain", new System.Type[] { } ).MethodHandle, true);
                    // Converts the current domain string to a native handle for the caller.
                    return CoreFoundation.CFString.CreateNative (obj.Domain);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                    return default(global::ObjCRuntime.NativeHandle);
                }
            }

            /// <summary>
            /// Domain setter entry point, paired with the DynamicDependency on set_Domain.
            /// </summary>
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_118_Daldevel_FreeRDP_Wrapper_ServerCredential_set_Domain")]
            public static unsafe void callback_118_Daldevel_FreeRDP_Wrapper_ServerCredential_set_Domain(System.IntPtr pobj, System.IntPtr sel, global::ObjCRuntime.NativeHandle p0, System.IntPtr* exception_gchandle)
            {
                try
                {
                    global::Daldevel.FreeRDP.Wrapper.ServerCredential obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerCredential>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerCredential).GetMethod("set_Domain", new System.Type[] { typeof(string), } ).MethodHandle, true);
                    // The property setter wraps the assignment in the domain key-value
                    // notifications.
                    obj.Domain = CoreFoundation.CFString.FromHandle (p0);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                }
            }
        }
    }

    /// <summary>
    /// Registered under the Objective-C class name ServerDrive (type id 7 in the registrar); it
    /// holds a name string and a path string.
    /// </summary>
    [Register("ServerDrive")]
    public class ServerDrive : NSObject
    {
        string name;

        string path;

        /// <summary>
        /// Like ServerCredential, the constructor assigns through the setters, with no validation
        /// of either argument.
        /// </summary>
        public ServerDrive(string name, string path)
        {
            Name = name;
            Path = path;
        }

        /// <summary>
        /// Name has no access modifier, so it is private to C# callers. Export still exposes it to
        /// Objective-C under the key name, which is why the callbacks must search non-public
        /// members to find its accessors.
        /// </summary>
        [Export("name")]
        string Name
        {
            [DynamicDependency("callback_119_Daldevel_FreeRDP_Wrapper_ServerDrive_get_Name", typeof(global::Daldevel.FreeRDP.Wrapper.ServerDrive.__Registrar_Callbacks__))]
            get
            {
                return name;
            }
            [DynamicDependency("callback_120_Daldevel_FreeRDP_Wrapper_ServerDrive_set_Name", typeof(global::Daldevel.FreeRDP.Wrapper.ServerDrive.__Registrar_Callbacks__))]
            set
            {
                WillChangeValue("name");
                name = value;
                DidChangeValue("name");
            }
        }

        /// <summary>
        /// Path is private as well, exported as key path, and paired with callback_121 and
        /// callback_122.
        /// </summary>
        [Export("path")]
        string Path
        {
            [DynamicDependency("callback_121_Daldevel_FreeRDP_Wrapper_ServerDrive_get_Path", typeof(global::Daldevel.FreeRDP.Wrapper.ServerDrive.__Registrar_Callbacks__))]
            get
            {
                return path;
            }
            [DynamicDependency("callback_122_Daldevel_FreeRDP_Wrapper_ServerDrive_set_Path", typeof(global::Daldevel.FreeRDP.Wrapper.ServerDrive.__Registrar_Callbacks__))]
            set
            {
                WillChangeValue("path");
                path = value;
                DidChangeValue("path");
            }
        }

        /// <summary>
        /// Entry points for the two private properties. They are the same as ServerCredential's
        /// apart from the reflection flags.
        /// </summary>
        internal sealed class __Registrar_Callbacks__
        {
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_119_Daldevel_FreeRDP_Wrapper_ServerDrive_get_Name")]
            public static unsafe global::ObjCRuntime.NativeHandle callback_119_Daldevel_FreeRDP_Wrapper_ServerDrive_get_Name(System.IntPtr pobj, System.IntPtr sel, System.IntPtr* exception_gchandle)
            {
                try
                {
                    // Because Name is private, GetMethod needs BindingFlags.NonPublic | Instance.
                    // The public-only overload used for ServerCredential would return null here,
                    // and reading .MethodHandle on null throws into the catch.
                    global::Daldevel.FreeRDP.Wrapper.ServerDrive obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerDrive>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerDrive).GetMethod("get_Name", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null).MethodHandle, true);
                    // Converts the private name string to a native CFString handle for the
                    // Objective-C caller.
                    return CoreFoundation.CFString.CreateNative (obj.Name);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                    return default(global::ObjCRuntime.NativeHandle);
                }
            }

            /// <summary>
            /// Name setter entry point; a failed lookup or conversion is reported through the
            /// exception handle.
            /// </summary>
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_120_Daldevel_FreeRDP_Wrapper_ServerDrive_set_Name")]
            public static unsafe void callback_120_Daldevel_FreeRDP_Wrapper_ServerDrive_set_Name(System.IntPtr pobj, System.IntPtr sel, global::ObjCRuntime.NativeHandle p0, System.IntPtr* exception_gchandle)
            {
                try
                {
                    // The flags must track the property's visibility: if Name were made public,
                    // this NonPublic lookup would return null.
                    global::Daldevel.FreeRDP.Wrapper.ServerDrive obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerDrive>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerDrive).GetMethod("set_Name", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new System.Type[] { typeof(string), }, null).MethodHandle, true);
                    obj.Name = CoreFoundation.CFString.FromHandle (p0);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                }
            }

            /// <summary>
            /// Path getter entry point, using the same non-public lookup as the name accessors.
            /// </summary>
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_121_Daldevel_FreeRDP_Wrapper_ServerDrive_get_Path")]
            public static unsafe global::ObjCRuntime.NativeHandle callback_121_Daldevel_FreeRDP_Wrapper_ServerDrive_get_Path(System.IntPtr pobj, System.IntPtr sel, System.IntPtr* exception_gchandle)
            {
                try
                {
                    global::Daldevel.FreeRDP.Wrapper.ServerDrive obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerDrive>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerDrive).GetMethod("get_Path", global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null).MethodHandle, true);
                    return CoreFoundation.CFString.CreateNative (obj.Path);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                    // Returns a zero handle after recording the exception, so native code must
                    // check the exception slot and not rely on the result alone.
                    return default(global::ObjCRuntime.NativeHandle);
                }
            }

            /// <summary>
            /// Path setter entry point, the last exported accessor of ServerDrive.
            /// </summary>
            [System.Runtime.InteropServices.UnmanagedCallersOnly(EntryPoint = "callback_122_Daldevel_FreeRDP_Wrapper_ServerDrive_set_Path")]
            public static unsafe void callback_122_Daldevel_FreeRDP_Wrapper_ServerDrive_set_Path(System.IntPtr pobj, System.IntPtr sel, global::ObjCRuntime.NativeHandle p0, System.IntPtr* exception_gchandle)
            {
                try
                {
                    // Same non-public, instance-only search with a single string parameter, which
                    // selects set_Path.
                    global::Daldevel.FreeRDP.Wrapper.ServerDrive obj = global::ObjCRuntime.Runtime.GetNSObject<global::Daldevel.FreeRDP.Wrapper.ServerDrive>(pobj, sel, typeof(global::Daldevel.FreeRDP.Wrapper.ServerDrive).GetMethod("set_Path", System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new System.Type[] { typeof(string), }, null).MethodHandle, true);
                    obj.Path = CoreFoundation.CFString.FromHandle (p0);
                }
                catch (System.Exception exc)
                {
                    *exception_gchandle = global::ObjCRuntime.Runtime.AllocGCHandle (exc);
                }
            }
        }
    }
}
