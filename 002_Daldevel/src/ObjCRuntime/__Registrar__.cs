/*
 * Translates between numeric ids and managed types for the Objective-C runtime, and dispatches
 * symbol ids to unmanaged function lookups. LookupType and LookupTypeId share one numbering from 0
 * to 7, so a type converted to an id and back comes out unchanged. ConstructNSObject builds
 * managed wrappers around native handles for the types it lists.
 */
using System;
using System.Collections.Generic;
using Foundation;
using CoreGraphics;
using AppKit;
using ObjCRuntime;
using Daldevel.FreeRDP.Wrapper;

namespace ObjCRuntime {
	public sealed partial class __Registrar__ : IManagedRegistrar {
		public __Registrar__ ()
		{
		}

		/// <summary>
		/// Routes ids in groups of ten: id 37 gives 37 / 10 = 3 and goes to the 30–39 helper. C#
		/// division truncates, so ids 0–9 and -1 to -9 take case 0. Ids of 100 or more, and -10 or
		/// below, fall to default, which also uses the 0–9 helper.
		/// </summary>
		static IntPtr LookupUnmanagedFunctionImpl (string symbol, int id)
		{
			switch (id / 10) {
			case 1: return LookupUnmanagedFunction_2_2__10_19__ (symbol, id);
			case 2: return LookupUnmanagedFunction_2_2__20_29__ (symbol, id);
			case 3: return LookupUnmanagedFunction_2_2__30_39__ (symbol, id);
			case 4: return LookupUnmanagedFunction_2_2__40_49__ (symbol, id);
			case 5: return LookupUnmanagedFunction_2_2__50_59__ (symbol, id);
			case 6: return LookupUnmanagedFunction_2_2__60_69__ (symbol, id);
			case 7: return LookupUnmanagedFunction_2_2__70_79__ (symbol, id);
			case 8: return LookupUnmanagedFunction_2_2__80_89__ (symbol, id);
			case 9: return LookupUnmanagedFunction_2_2__90_95__ (symbol, id);
			case 0:
			default: return LookupUnmanagedFunction_2_2__0_9__ (symbol, id);
			}
		}

		IntPtr IManagedRegistrar.LookupUnmanagedFunction (string symbol, int id)
		{
			return LookupUnmanagedFunctionImpl (symbol, id);
		}

		/// <summary>
		/// Id 0 and every unlisted id return FreeRDPClientProtocol, so this lookup never fails; any
		/// renumbering must be mirrored in LookupTypeId.
		/// </summary>
		RuntimeTypeHandle IManagedRegistrar.LookupType (uint id)
		{
			switch (id) {
			case 1: return typeof (FreeRDPClientWrapper).TypeHandle;
			case 2: return typeof (ModernFreeRDPClientWrapper).TypeHandle;
			case 3: return typeof (ModernFreeRDPProtocol).TypeHandle;
			case 4: return typeof (ModernRDMClientWrapper).TypeHandle;
			case 5: return typeof (ModernRDMProtocol).TypeHandle;
			case 6: return typeof (ServerCredential).TypeHandle;
			case 7: return typeof (ServerDrive).TypeHandle;
			case 0:
			default: return typeof (FreeRDPClientProtocol).TypeHandle;
			}
		}

		/// <summary>
		/// Unknown handles give uint.MaxValue, and passing that back to LookupType without a check
		/// would yield FreeRDPClientProtocol.
		/// </summary>
		uint IManagedRegistrar.LookupTypeId (RuntimeTypeHandle handle) {
			if (handle.Equals (typeof (FreeRDPClientProtocol).TypeHandle)) return 0;
			if (handle.Equals (typeof (FreeRDPClientWrapper).TypeHandle)) return 1;
			if (handle.Equals (typeof (ModernFreeRDPClientWrapper).TypeHandle)) return 2;
			if (handle.Equals (typeof (ModernFreeRDPProtocol).TypeHandle)) return 3;
			if (handle.Equals (typeof (ModernRDMClientWrapper).TypeHandle)) return 4;
			if (handle.Equals (typeof (ModernRDMProtocol).TypeHandle)) return 5;
			if (handle.Equals (typeof (ServerCredential).TypeHandle)) return 6;
			if (handle.Equals (typeof (ServerDrive).TypeHandle)) return 7;
			return uint.MaxValue;
		}

		/// <summary>
		/// Adds no entries to the dictionary it is given.
		/// </summary>
		void IManagedRegistrar.RegisterWrapperTypes (Dictionary<RuntimeTypeHandle, RuntimeTypeHandle> type)
		{
		}

		/// <summary>
		/// Covers six of the eight numbered types, each through its IntPtr constructor;
		/// ServerCredential, ServerDrive and any other type give null.
		/// </summary>
		INativeObject IManagedRegistrar.ConstructNSObject (RuntimeTypeHandle typeHandle, ObjCRuntime.NativeHandle nativeHandle)
		{
			if (typeHandle.Equals (typeof (FreeRDPClientWrapper).TypeHandle)) { return new FreeRDPClientWrapper ((IntPtr) nativeHandle); }
			if (typeHandle.Equals (typeof (ModernFreeRDPClientWrapper).TypeHandle)) { return new ModernFreeRDPClientWrapper ((IntPtr) nativeHandle); }
			if (typeHandle.Equals (typeof (ModernRDMClientWrapper).TypeHandle)) { return new ModernRDMClientWrapper ((IntPtr) nativeHandle); }
			if (typeHandle.Equals (typeof (FreeRDPClientProtocol).TypeHandle)) { return new FreeRDPClientProtocol ((IntPtr) nativeHandle); }
			if (typeHandle.Equals (typeof (ModernFreeRDPProtocol).TypeHandle)) { return new ModernFreeRDPProtocol ((IntPtr) nativeHandle); }
			if (typeHandle.Equals (typeof (ModernRDMProtocol).TypeHandle)) { return new ModernRDMProtocol ((IntPtr) nativeHandle); }
			return null;
		}

		/// <summary>
		/// Returns null for every type handle, native handle and owns value.
		/// </summary>
		INativeObject IManagedRegistrar.ConstructINativeObject (RuntimeTypeHandle typeHandle, ObjCRuntime.NativeHandle nativeHandle, bool owns)
{
return null;
		}

	}
}
