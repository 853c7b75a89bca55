using System;
using System.Runtime.InteropServices;

namespace API {
	static class Messaging {
		/// <summary>
		/// Absolute path of the Objective-C runtime library on Apple platforms; every binding in
		/// this class loads objc_msgSend and objc_msgSendSuper from it. It is a const and not a
		/// static readonly field because DllImport takes its library name as an attribute argument,
		/// and attribute arguments have to be compile-time constants. Because the path is absolute,
		/// the loader does not search application directories or a library search path, so a
		/// same-named file shipped beside the app is never picked up in its place. Changing this
		/// value retargets all the imports at once. Each import is bound lazily the first time it
		/// is called, so a wrong path surfaces as a DllNotFoundException at that first call, not
		/// when the class is loaded. A missing symbol surfaces the same way as an
		/// EntryPointNotFoundException.
		/// </summary>
		internal const string LIBOBJC_DYLIB = "/usr/lib/libobjc.dylib";
		/// <summary>
		/// Set once, while the static fields of Messaging are initialized, to the assembly this
		/// class is compiled into. typeof(Messaging).Assembly depends only on where the type is
		/// defined. It therefore names this library even when the code that first touches Messaging
		/// lives in another assembly, unlike GetCallingAssembly or GetExecutingAssembly queried
		/// from that other code. The field is internal and not readonly, so code in the same
		/// assembly can store a different value after initialization, and every later read sees
		/// whatever was stored last.
		/// </summary>
		internal static System.Reflection.Assembly this_assembly = typeof (Messaging).Assembly;

		// nint objc_msgSend (nint receiever, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static nint IntPtr_objc_msgSend (nint receiever, nint selector);

		// nint objc_msgSendSuper (nint receiever, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static nint IntPtr_objc_msgSendSuper (nint receiever, nint selector);

		// nint objc_msgSend (nint receiever, nint selector, nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static nint IntPtr_objc_msgSend_IntPtr (nint receiever, nint selector, nint arg1);

		// nint objc_msgSendSuper (nint receiever, nint selector, nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static nint IntPtr_objc_msgSendSuper_IntPtr (nint receiever, nint selector, nint arg1);

		// nuint objc_msgSend (nint receiver, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static nuint UIntPtr_objc_msgSend (nint receiver, nint selector);

		// nuint objc_msgSendSuper (nint receiver, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static nuint UIntPtr_objc_msgSendSuper (nint receiver, nint selector);

		// void objc_msgSend (nint receiver, nint selector, nuint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UIntPtr (nint receiver, nint selector, nuint arg1);

		// void objc_msgSendSuper (nint receiver, nint selector, nuint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UIntPtr (nint receiver, nint selector, nuint arg1);

		// void objc_msgSend (nint receiver, nint selector, nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr (nint receiver, nint selector, nint arg1);

		// void objc_msgSendSuper (nint receiver, nint selector, nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr (nint receiver, nint selector, nint arg1);

		// bool objc_msgSend (nint receiver, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend (nint receiver, nint selector);

		// bool objc_msgSendSuper (nint receiver, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper (nint receiver, nint selector);

		// void objc_msgSend (nint receiver, nint selector, bool arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_bool (nint receiver, nint selector, [MarshalAs (UnmanagedType.I1)] bool arg1);

		// void objc_msgSendSuper (nint receiver, nint selector, bool arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_bool (nint receiver, nint selector, [MarshalAs (UnmanagedType.I1)] bool arg1);

		// void objc_msgSend (nint receiver, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend (nint receiver, nint selector);

		// void objc_msgSendSuper (nint receiver, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper (nint receiver, nint selector);

		// void objc_msgSend (nint receiver, nint selector, ushort arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UInt16 (nint receiver, nint selector, ushort arg1);

		// void objc_msgSendSuper (nint receiver, nint selector, ushort arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UInt16 (nint receiver, nint selector, ushort arg1);

		// void objc_msgSend (nint receiver, nint selector, ushort arg1, ushort arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UInt16_UInt16 (nint receiver, nint selector, ushort arg1, ushort arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, ushort arg1, ushort arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UInt16_UInt16 (nint receiver, nint selector, ushort arg1, ushort arg2);

		// bool objc_msgSend (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_int (nint receiver, nint selector, int arg1);

		// bool objc_msgSendSuper (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_int (nint receiver, nint selector, int arg1);

		// int objc_msgSend (nint receiver, nint selector, int arg1, bool arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int_bool (nint receiver, nint selector, int arg1, [MarshalAs (UnmanagedType.I1)] bool arg2);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1, bool arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int_bool (nint receiver, nint selector, int arg1, [MarshalAs (UnmanagedType.I1)] bool arg2);

		// int objc_msgSend (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int (nint receiver, nint selector, int arg1);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int (nint receiver, nint selector, int arg1);

		// int objc_msgSend (nint receiver, nint selector, int arg1, int arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int_int (nint receiver, nint selector, int arg1, int arg2);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1, int arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int_int (nint receiver, nint selector, int arg1, int arg2);

		// uint objc_msgSend (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static uint UInt32_objc_msgSend_int (nint receiver, nint selector, int arg1);

		// uint objc_msgSendSuper (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static uint UInt32_objc_msgSendSuper_int (nint receiver, nint selector, int arg1);

		// int objc_msgSend (nint receiver, nint selector, int arg1, uint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int_UInt32 (nint receiver, nint selector, int arg1, uint arg2);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1, uint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int_UInt32 (nint receiver, nint selector, int arg1, uint arg2);

		// ulong objc_msgSend (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static ulong UInt64_objc_msgSend_int (nint receiver, nint selector, int arg1);

		// ulong objc_msgSendSuper (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static ulong UInt64_objc_msgSendSuper_int (nint receiver, nint selector, int arg1);

		// int objc_msgSend (nint receiver, nint selector, int arg1, ulong arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int_UInt64 (nint receiver, nint selector, int arg1, ulong arg2);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1, ulong arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int_UInt64 (nint receiver, nint selector, int arg1, ulong arg2);

		// nint objc_msgSend (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static nint IntPtr_objc_msgSend_int (nint receiver, nint selector, int arg1);

		// nint objc_msgSendSuper (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static nint IntPtr_objc_msgSendSuper_int (nint receiver, nint selector, int arg1);

		// int objc_msgSend (nint receiver, nint selector, int arg1, nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int_IntPtr (nint receiver, nint selector, int arg1, nint arg2);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1, nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int_IntPtr (nint receiver, nint selector, int arg1, nint arg2);

		// void objc_msgSend (nint receiver, nint selector, nint arg1, nint arg2, nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr_IntPtr_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3);

		// void objc_msgSendSuper (nint receiver, nint selector, nint arg1, nint arg2, nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr_IntPtr_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3);

		// nuint objc_msgSend (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static nuint UIntPtr_objc_msgSend_ref_IntPtr (nint receiver, nint selector, ref nint arg1);

		// nuint objc_msgSendSuper (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static nuint UIntPtr_objc_msgSendSuper_ref_IntPtr (nint receiver, nint selector, ref nint arg1);

		// void objc_msgSend (nint receiver, nint selector, nuint arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UIntPtr_ref_IntPtr (nint receiver, nint selector, nuint arg1, ref nint arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, nuint arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UIntPtr_ref_IntPtr (nint receiver, nint selector, nuint arg1, ref nint arg2);

		// nint objc_msgSend (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static nint IntPtr_objc_msgSend_ref_IntPtr (nint receiver, nint selector, ref nint arg1);

		// nint objc_msgSendSuper (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static nint IntPtr_objc_msgSendSuper_ref_IntPtr (nint receiver, nint selector, ref nint arg1);

		// void objc_msgSend (nint receiver, nint selector, nint arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr_ref_IntPtr (nint receiver, nint selector, nint arg1, ref nint arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, nint arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr_ref_IntPtr (nint receiver, nint selector, nint arg1, ref nint arg2);

		// bool objc_msgSend (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_ref_IntPtr (nint receiver, nint selector, ref nint arg1);

		// bool objc_msgSendSuper (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_ref_IntPtr (nint receiver, nint selector, ref nint arg1);

		// void objc_msgSend (nint receiver, nint selector, bool arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_bool_ref_IntPtr (nint receiver, nint selector, [MarshalAs (UnmanagedType.I1)] bool arg1, ref nint arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, bool arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_bool_ref_IntPtr (nint receiver, nint selector, [MarshalAs (UnmanagedType.I1)] bool arg1, ref nint arg2);

		// void objc_msgSend (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_ref_IntPtr (nint receiver, nint selector, ref nint arg1);

		// void objc_msgSendSuper (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_ref_IntPtr (nint receiver, nint selector, ref nint arg1);

		// void objc_msgSend (nint receiver, nint selector, ushort arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UInt16_ref_IntPtr (nint receiver, nint selector, ushort arg1, ref nint arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, ushort arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UInt16_ref_IntPtr (nint receiver, nint selector, ushort arg1, ref nint arg2);

		// void objc_msgSend (nint receiver, nint selector, ushort arg1, ushort arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UInt16_UInt16_ref_IntPtr (nint receiver, nint selector, ushort arg1, ushort arg2, ref nint arg3);

		// void objc_msgSendSuper (nint receiver, nint selector, ushort arg1, ushort arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UInt16_UInt16_ref_IntPtr (nint receiver, nint selector, ushort arg1, ushort arg2, ref nint arg3);

		// bool objc_msgSend (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// bool objc_msgSendSuper (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// int objc_msgSend (nint receiver, nint selector, int arg1, bool arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int_bool_ref_IntPtr (nint receiver, nint selector, int arg1, [MarshalAs (UnmanagedType.I1)] bool arg2, ref nint arg3);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1, bool arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int_bool_ref_IntPtr (nint receiver, nint selector, int arg1, [MarshalAs (UnmanagedType.I1)] bool arg2, ref nint arg3);

		// int objc_msgSend (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// int objc_msgSend (nint receiver, nint selector, int arg1, int arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int_int_ref_IntPtr (nint receiver, nint selector, int arg1, int arg2, ref nint arg3);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1, int arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int_int_ref_IntPtr (nint receiver, nint selector, int arg1, int arg2, ref nint arg3);

		// uint objc_msgSend (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static uint UInt32_objc_msgSend_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// uint objc_msgSendSuper (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static uint UInt32_objc_msgSendSuper_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// int objc_msgSend (nint receiver, nint selector, int arg1, uint arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int_UInt32_ref_IntPtr (nint receiver, nint selector, int arg1, uint arg2, ref nint arg3);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1, uint arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int_UInt32_ref_IntPtr (nint receiver, nint selector, int arg1, uint arg2, ref nint arg3);

		// ulong objc_msgSend (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static ulong UInt64_objc_msgSend_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// ulong objc_msgSendSuper (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static ulong UInt64_objc_msgSendSuper_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// int objc_msgSend (nint receiver, nint selector, int arg1, ulong arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int_UInt64_ref_IntPtr (nint receiver, nint selector, int arg1, ulong arg2, ref nint arg3);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1, ulong arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int_UInt64_ref_IntPtr (nint receiver, nint selector, int arg1, ulong arg2, ref nint arg3);

		// nint objc_msgSend (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static nint IntPtr_objc_msgSend_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// nint objc_msgSendSuper (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static nint IntPtr_objc_msgSendSuper_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// int objc_msgSend (nint receiver, nint selector, int arg1, nint arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_int_IntPtr_ref_IntPtr (nint receiver, nint selector, int arg1, nint arg2, ref nint arg3);

		// int objc_msgSendSuper (nint receiver, nint selector, int arg1, nint arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_int_IntPtr_ref_IntPtr (nint receiver, nint selector, int arg1, nint arg2, ref nint arg3);

		// void objc_msgSend (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr_IntPtr_IntPtr_ref_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4);

		// void objc_msgSendSuper (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr_IntPtr_IntPtr_ref_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4);

		// int objc_msgSend (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_ref_IntPtr (nint receiver, nint selector, ref nint arg1);

		// int objc_msgSendSuper (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_ref_IntPtr (nint receiver, nint selector, ref nint arg1);

		// void objc_msgSend (nint receiver, nint selector, nint arg1, nint arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr_IntPtr_ref_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, ref nint arg3);

		// void objc_msgSendSuper (nint receiver, nint selector, nint arg1, nint arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr_IntPtr_ref_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, ref nint arg3);

		// bool objc_msgSend (nint receiver, nint selector, short arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_short_ref_IntPtr (nint receiver, nint selector, short arg1, ref nint arg2);

		// bool objc_msgSendSuper (nint receiver, nint selector, short arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_short_ref_IntPtr (nint receiver, nint selector, short arg1, ref nint arg2);

		// void objc_msgSend (nint receiver, nint selector, int arg1, uint arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_int_UInt32_ref_IntPtr (nint receiver, nint selector, int arg1, uint arg2, ref nint arg3);

		// void objc_msgSendSuper (nint receiver, nint selector, int arg1, uint arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_int_UInt32_ref_IntPtr (nint receiver, nint selector, int arg1, uint arg2, ref nint arg3);

		// bool objc_msgSend (nint receiver, nint selector, uint arg1, uint arg2, uint arg3, uint arg4, ref nint arg5)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_UInt32_UInt32_UInt32_UInt32_ref_IntPtr (nint receiver, nint selector, uint arg1, uint arg2, uint arg3, uint arg4, ref nint arg5);

		// bool objc_msgSendSuper (nint receiver, nint selector, uint arg1, uint arg2, uint arg3, uint arg4, ref nint arg5)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_UInt32_UInt32_UInt32_UInt32_ref_IntPtr (nint receiver, nint selector, uint arg1, uint arg2, uint arg3, uint arg4, ref nint arg5);

		// void objc_msgSend (nint receiver, nint selector, int arg1, int arg2, int arg3, ref nint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_int_int_int_ref_IntPtr (nint receiver, nint selector, int arg1, int arg2, int arg3, ref nint arg4);

		// void objc_msgSendSuper (nint receiver, nint selector, int arg1, int arg2, int arg3, ref nint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_int_int_int_ref_IntPtr (nint receiver, nint selector, int arg1, int arg2, int arg3, ref nint arg4);

		// bool objc_msgSend (nint receiver, nint selector, uint arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_UInt32_ref_IntPtr (nint receiver, nint selector, uint arg1, ref nint arg2);

		// bool objc_msgSendSuper (nint receiver, nint selector, uint arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_UInt32_ref_IntPtr (nint receiver, nint selector, uint arg1, ref nint arg2);

		// void objc_msgSend (nint receiver, nint selector, char arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_char_ref_IntPtr (nint receiver, nint selector, [MarshalAs (UnmanagedType.U2)] char arg1, ref nint arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, char arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_char_ref_IntPtr (nint receiver, nint selector, [MarshalAs (UnmanagedType.U2)] char arg1, ref nint arg2);

		// int objc_msgSend (nint receiver, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend (nint receiver, nint selector);

		// int objc_msgSendSuper (nint receiver, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper (nint receiver, nint selector);

		// void objc_msgSend (nint receiver, nint selector, nint arg1, nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr_IntPtr (nint receiver, nint selector, nint arg1, nint arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, nint arg1, nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr_IntPtr (nint receiver, nint selector, nint arg1, nint arg2);

		// bool objc_msgSend (nint receiver, nint selector, short arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_short (nint receiver, nint selector, short arg1);

		// bool objc_msgSendSuper (nint receiver, nint selector, short arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_short (nint receiver, nint selector, short arg1);

		// void objc_msgSend (nint receiver, nint selector, int arg1, uint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_int_UInt32 (nint receiver, nint selector, int arg1, uint arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, int arg1, uint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_int_UInt32 (nint receiver, nint selector, int arg1, uint arg2);

		// bool objc_msgSend (nint receiver, nint selector, uint arg1, uint arg2, uint arg3, uint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_UInt32_UInt32_UInt32_UInt32 (nint receiver, nint selector, uint arg1, uint arg2, uint arg3, uint arg4);

		// bool objc_msgSendSuper (nint receiver, nint selector, uint arg1, uint arg2, uint arg3, uint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_UInt32_UInt32_UInt32_UInt32 (nint receiver, nint selector, uint arg1, uint arg2, uint arg3, uint arg4);

		// void objc_msgSend (nint receiver, nint selector, int arg1, int arg2, int arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_int_int_int (nint receiver, nint selector, int arg1, int arg2, int arg3);

		// void objc_msgSendSuper (nint receiver, nint selector, int arg1, int arg2, int arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_int_int_int (nint receiver, nint selector, int arg1, int arg2, int arg3);

		// bool objc_msgSend (nint receiver, nint selector, uint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_UInt32 (nint receiver, nint selector, uint arg1);

		// bool objc_msgSendSuper (nint receiver, nint selector, uint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_UInt32 (nint receiver, nint selector, uint arg1);

		// void objc_msgSend (nint receiver, nint selector, char arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_char (nint receiver, nint selector, [MarshalAs (UnmanagedType.U2)] char arg1);

		// void objc_msgSendSuper (nint receiver, nint selector, char arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_char (nint receiver, nint selector, [MarshalAs (UnmanagedType.U2)] char arg1);

		// nint objc_msgSend (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static nint IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr_ref_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4);

		// nint objc_msgSendSuper (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static nint IntPtr_objc_msgSendSuper_IntPtr_IntPtr_IntPtr_ref_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4);

		// void objc_msgSend (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, int arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_int_ref_IntPtr (nint receiver, nint selector, int arg1, ref nint arg2);

		// bool objc_msgSend (nint receiver, nint selector, uint arg1, bool arg2, bool arg3, nint arg4, ref nint arg5)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_UInt32_bool_bool_IntPtr_ref_IntPtr (nint receiver, nint selector, uint arg1, [MarshalAs (UnmanagedType.I1)] bool arg2, [MarshalAs (UnmanagedType.I1)] bool arg3, nint arg4, ref nint arg5);

		// bool objc_msgSendSuper (nint receiver, nint selector, uint arg1, bool arg2, bool arg3, nint arg4, ref nint arg5)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_UInt32_bool_bool_IntPtr_ref_IntPtr (nint receiver, nint selector, uint arg1, [MarshalAs (UnmanagedType.I1)] bool arg2, [MarshalAs (UnmanagedType.I1)] bool arg3, nint arg4, ref nint arg5);

		// void objc_msgSend (nint receiver, nint selector, int arg1, int arg2, int arg3, int arg4, ref nint arg5)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_int_int_int_int_ref_IntPtr (nint receiver, nint selector, int arg1, int arg2, int arg3, int arg4, ref nint arg5);

		// void objc_msgSendSuper (nint receiver, nint selector, int arg1, int arg2, int arg3, int arg4, ref nint arg5)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_int_int_int_int_ref_IntPtr (nint receiver, nint selector, int arg1, int arg2, int arg3, int arg4, ref nint arg5);

		// void objc_msgSend (nint receiver, nint selector, int arg1, int arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_int_int_ref_IntPtr (nint receiver, nint selector, int arg1, int arg2, ref nint arg3);

		// void objc_msgSendSuper (nint receiver, nint selector, int arg1, int arg2, ref nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_int_int_ref_IntPtr (nint receiver, nint selector, int arg1, int arg2, ref nint arg3);

		// bool objc_msgSend (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_IntPtr_IntPtr_IntPtr_ref_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4);

		// bool objc_msgSendSuper (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_IntPtr_IntPtr_IntPtr_ref_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3, ref nint arg4);

		// int objc_msgSend (nint receiver, nint selector, nint arg1, nint arg2, int arg3, uint arg4, ref nint arg5)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_IntPtr_IntPtr_int_UInt32_ref_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, int arg3, uint arg4, ref nint arg5);

		// int objc_msgSendSuper (nint receiver, nint selector, nint arg1, nint arg2, int arg3, uint arg4, ref nint arg5)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_IntPtr_IntPtr_int_UInt32_ref_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, int arg3, uint arg4, ref nint arg5);

		// void objc_msgSend (nint receiver, nint selector, long arg1, long arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7, uint arg8, ref nint arg9)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_Int64_Int64_UInt32_UInt32_UInt32_UInt32_UInt32_UInt32_ref_IntPtr (nint receiver, nint selector, long arg1, long arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7, uint arg8, ref nint arg9);

		// void objc_msgSendSuper (nint receiver, nint selector, long arg1, long arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7, uint arg8, ref nint arg9)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_Int64_Int64_UInt32_UInt32_UInt32_UInt32_UInt32_UInt32_ref_IntPtr (nint receiver, nint selector, long arg1, long arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7, uint arg8, ref nint arg9);

		// void objc_msgSend (nint receiver, nint selector, ulong arg1, bool arg2, nint arg3, uint arg4, int arg5, ref nint arg6)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UInt64_bool_IntPtr_UInt32_int_ref_IntPtr (nint receiver, nint selector, ulong arg1, [MarshalAs (UnmanagedType.I1)] bool arg2, nint arg3, uint arg4, int arg5, ref nint arg6);

		// void objc_msgSendSuper (nint receiver, nint selector, ulong arg1, bool arg2, nint arg3, uint arg4, int arg5, ref nint arg6)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UInt64_bool_IntPtr_UInt32_int_ref_IntPtr (nint receiver, nint selector, ulong arg1, [MarshalAs (UnmanagedType.I1)] bool arg2, nint arg3, uint arg4, int arg5, ref nint arg6);

		// void objc_msgSend (nint receiver, nint selector, ulong arg1, bool arg2, nint arg3, uint arg4, int arg5)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UInt64_bool_IntPtr_UInt32_int (nint receiver, nint selector, ulong arg1, [MarshalAs (UnmanagedType.I1)] bool arg2, nint arg3, uint arg4, int arg5);

		// void objc_msgSendSuper (nint receiver, nint selector, ulong arg1, bool arg2, nint arg3, uint arg4, int arg5)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UInt64_bool_IntPtr_UInt32_int (nint receiver, nint selector, ulong arg1, [MarshalAs (UnmanagedType.I1)] bool arg2, nint arg3, uint arg4, int arg5);

		// long objc_msgSend (nint receiver, nint selector, long arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static long Int64_objc_msgSend_Int64_ref_IntPtr (nint receiver, nint selector, long arg1, ref nint arg2);

		// long objc_msgSendSuper (nint receiver, nint selector, long arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static long Int64_objc_msgSendSuper_Int64_ref_IntPtr (nint receiver, nint selector, long arg1, ref nint arg2);

		// void objc_msgSend (nint receiver, nint selector, long arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_Int64_ref_IntPtr (nint receiver, nint selector, long arg1, ref nint arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, long arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_Int64_ref_IntPtr (nint receiver, nint selector, long arg1, ref nint arg2);

		// void objc_msgSend (nint receiver, nint selector, uint arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UInt32_ref_IntPtr (nint receiver, nint selector, uint arg1, ref nint arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, uint arg1, ref nint arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UInt32_ref_IntPtr (nint receiver, nint selector, uint arg1, ref nint arg2);

		// nint objc_msgSend (nint receiver, nint selector, nint arg1, nint arg2, nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static nint IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3);

		// nint objc_msgSendSuper (nint receiver, nint selector, nint arg1, nint arg2, nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static nint IntPtr_objc_msgSendSuper_IntPtr_IntPtr_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3);

		// void objc_msgSend (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_int (nint receiver, nint selector, int arg1);

		// void objc_msgSendSuper (nint receiver, nint selector, int arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_int (nint receiver, nint selector, int arg1);

		// bool objc_msgSend (nint receiver, nint selector, uint arg1, bool arg2, bool arg3, nint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_UInt32_bool_bool_IntPtr (nint receiver, nint selector, uint arg1, [MarshalAs (UnmanagedType.I1)] bool arg2, [MarshalAs (UnmanagedType.I1)] bool arg3, nint arg4);

		// bool objc_msgSendSuper (nint receiver, nint selector, uint arg1, bool arg2, bool arg3, nint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_UInt32_bool_bool_IntPtr (nint receiver, nint selector, uint arg1, [MarshalAs (UnmanagedType.I1)] bool arg2, [MarshalAs (UnmanagedType.I1)] bool arg3, nint arg4);

		// void objc_msgSend (nint receiver, nint selector, int arg1, int arg2, int arg3, int arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_int_int_int_int (nint receiver, nint selector, int arg1, int arg2, int arg3, int arg4);

		// void objc_msgSendSuper (nint receiver, nint selector, int arg1, int arg2, int arg3, int arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_int_int_int_int (nint receiver, nint selector, int arg1, int arg2, int arg3, int arg4);

		// void objc_msgSend (nint receiver, nint selector, int arg1, int arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_int_int (nint receiver, nint selector, int arg1, int arg2);

		// void objc_msgSendSuper (nint receiver, nint selector, int arg1, int arg2)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_int_int (nint receiver, nint selector, int arg1, int arg2);

		// bool objc_msgSend (nint receiver, nint selector, nint arg1, nint arg2, nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSend_IntPtr_IntPtr_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3);

		// bool objc_msgSendSuper (nint receiver, nint selector, nint arg1, nint arg2, nint arg3)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		[return: MarshalAs (UnmanagedType.I1)]
		public extern static bool bool_objc_msgSendSuper_IntPtr_IntPtr_IntPtr (nint receiver, nint selector, nint arg1, nint arg2, nint arg3);

		// int objc_msgSend (nint receiver, nint selector, nint arg1, nint arg2, int arg3, uint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend_IntPtr_IntPtr_int_UInt32 (nint receiver, nint selector, nint arg1, nint arg2, int arg3, uint arg4);

		// int objc_msgSendSuper (nint receiver, nint selector, nint arg1, nint arg2, int arg3, uint arg4)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper_IntPtr_IntPtr_int_UInt32 (nint receiver, nint selector, nint arg1, nint arg2, int arg3, uint arg4);

		// void objc_msgSend (nint receiver, nint selector, long arg1, long arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7, uint arg8)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_Int64_Int64_UInt32_UInt32_UInt32_UInt32_UInt32_UInt32 (nint receiver, nint selector, long arg1, long arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7, uint arg8);

		// void objc_msgSendSuper (nint receiver, nint selector, long arg1, long arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7, uint arg8)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_Int64_Int64_UInt32_UInt32_UInt32_UInt32_UInt32_UInt32 (nint receiver, nint selector, long arg1, long arg2, uint arg3, uint arg4, uint arg5, uint arg6, uint arg7, uint arg8);

		// long objc_msgSend (nint receiver, nint selector, long arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static long Int64_objc_msgSend_Int64 (nint receiver, nint selector, long arg1);

		// long objc_msgSendSuper (nint receiver, nint selector, long arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static long Int64_objc_msgSendSuper_Int64 (nint receiver, nint selector, long arg1);

		// void objc_msgSend (nint receiver, nint selector, long arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_Int64 (nint receiver, nint selector, long arg1);

		// void objc_msgSendSuper (nint receiver, nint selector, long arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_Int64 (nint receiver, nint selector, long arg1);

		// void objc_msgSend (nint receiver, nint selector, uint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_UInt32 (nint receiver, nint selector, uint arg1);

		// void objc_msgSendSuper (nint receiver, nint selector, uint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_UInt32 (nint receiver, nint selector, uint arg1);

		// uint objc_msgSend (nint receiver, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static uint UInt32_objc_msgSend (nint receiver, nint selector);

		// uint objc_msgSendSuper (nint receiver, nint selector)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static uint UInt32_objc_msgSendSuper (nint receiver, nint selector);

		// uint objc_msgSend (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static uint UInt32_objc_msgSend_ref_IntPtr (nint receiver, nint selector, ref nint arg1);

		// uint objc_msgSendSuper (nint receiver, nint selector, ref nint arg1)
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static uint UInt32_objc_msgSendSuper_ref_IntPtr (nint receiver, nint selector, ref nint arg1);
	}
}
