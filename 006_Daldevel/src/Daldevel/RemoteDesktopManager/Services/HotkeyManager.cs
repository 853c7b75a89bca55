using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AppKit;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
	public static partial class HotkeyManager
	{
		// '----'
		private static readonly uint eventParamDirectObject = 757935405;
		/// <summary>
		/// Keyed by key code and Carbon modifiers, so two AppKit masks that convert to the same
		/// Carbon value count as one combination. The value is the ID used in hotKeyEvents, and
		/// entries are added to and removed from both dictionaries together.
		/// </summary>
		private static readonly Dictionary<(uint, uint), uint> hotKeyEventIDs = new Dictionary<(uint keyCode, uint modifiers), uint>();
		private static readonly Dictionary<uint, (IntPtr ref_, Action action)> hotKeyEvents = new Dictionary<uint, (IntPtr ref_, Action action)>();
		private static readonly uint keyboardEventSignature = 1380207949;
		/// <summary>
		/// Only these five modifiers survive conversion; any other AppKit flag is dropped.
		/// </summary>
		private static readonly (NSEventModifierMask eventMask, CarbonModifierMask carbonMask)[] modifierPairs = new (NSEventModifierMask eventMask, CarbonModifierMask carbonMask)[]
		{
			(NSEventModifierMask.CommandKeyMask, CarbonModifierMask.Command),
			(NSEventModifierMask.ShiftKeyMask, CarbonModifierMask.Shift),
			(NSEventModifierMask.AlphaShiftKeyMask, CarbonModifierMask.Alpha),
			(NSEventModifierMask.AlternateKeyMask, CarbonModifierMask.Option),
			(NSEventModifierMask.ControlKeyMask, CarbonModifierMask.Control)
		};
		// 'hkid'
		private static readonly uint typeEventHotKeyID = 1751869796;
		// Auto-incrementing ID of the next hotkey to add.
		private static uint currentHotKeyID = 1;
		/// <summary>
		/// Set by InstallEventHandler during the only initialization attempt.
		/// </summary>
		private static nint hotKeyEventHandler;
		// Kept alive for as long as the native handler may call it.
		private static readonly HotKeyEventHandler hotKeyEventCallback = OnHotKeyEvent;
		/// <summary>
		/// null means not attempted yet, true means installed, false means the install failed. Only
		/// one attempt is ever made, so after a failed install every later add and remove returns
		/// false.
		/// </summary>
		private static bool? hotKeyHandlingInitialized;
		// NSEventModifierMask's and Carbon's modifier constants are different values. For a reference to Carbon's constants,
		// see: https://developer.apple.com/library/archive/documentation/Carbon/Reference/Carbon_Event_Manager_Ref/Reference/reference.html#//apple_ref/doc/constant_group/Keyboard_Events.
		[Flags]
		private enum CarbonModifierMask : uint
		{
			None = 0,
			/// <summary>
			/// Example: Command+Shift converts to 256 | 512 = 768.
			/// </summary>
			Command = 256,
			Shift = 512,
			Alpha = 1024,
			Option = 2048,
			Control = 4096
		}

		/// <summary>
		/// The sequential layout gives two 32-bit fields in this order. RegisterEventHotKey
		/// receives it by value and GetEventParameter fills it, so reordering the fields changes
		/// what both see.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct EventHotKeyID
		{
			public uint signature;
			public uint id;
		}

		delegate int HotKeyEventHandler(nint handler, nint theEvent, nint userData);

		// Defines a system-level hotkey combination to activate an action.
		// - Parameters:
		//     - keyCode: Key code of the hotkey (e.g., 2 for D).
		//     - modifiers: Modifier combination of the hotkey.
		//     - action: Action for the global hotkey combination.
		// - Returns: `true` if the hotkey combination was successfully registered. To remove it later, call
		//     `RemoveHotKeyEvent`  with the same combination.
		public static bool AddHotKeyEvent(uint keyCode, NSEventModifierMask modifiers, Action action)
		{
			// The handler is installed before the first registration so that press events reach
			// OnHotKeyEvent.
			InitializeHotkeysHandling();
			if (hotKeyHandlingInitialized != true)
			{
				return false;
			}

			// Convert the modifier to the Carbon value since Carbon will not work with the Appkit modifier.
			uint carbonModifiers = (uint)GetCarbonModifiersFromEventModifiers(modifiers);

			// Ignore key combinations that are already registered.
			if (hotKeyEventIDs.ContainsKey((keyCode, carbonModifiers)))
			{
				return false;
			}

			// Register a Carbon hotkey event.
			if (RegisterEventHotKey(keyCode, carbonModifiers, new EventHotKeyID()
			{
				signature = keyboardEventSignature,
				id = currentHotKeyID
			}, GetEventDispatcherTarget(), 0, out var hotKeyEventRef) == 0 && hotKeyEventRef != IntPtr.Zero)
			{
				// The ID is consumed only on success, so a failed registration leaves no entry
				// behind. IDs are never reused after a removal.
				hotKeyEventIDs.Add((keyCode, carbonModifiers), currentHotKeyID);
				hotKeyEvents.Add(currentHotKeyID++, (hotKeyEventRef, action));
				return true;
			}
			return false;
		}

		// Undefines a previously-added hotkey combination.
		// - Parameters:
		//     - keyCode: Key code of the hotkey to remove (e.g., 2 for D).
		//     - modifiers: Modifier combination of the hotkey to remove.
		// - Returns: `true` if the hotkey combination was successfully removed.
		public static bool RemoveHotKeyEvent(uint keyCode, NSEventModifierMask modifiers)
		{
			// Convert the modifier to the Carbon value since Carbon will not work with the Appkit modifier.
			uint carbonModifiers = (uint)GetCarbonModifiersFromEventModifiers(modifiers);

			// Ignore key combinations that are not registered.
			if (!hotKeyEventIDs.ContainsKey((keyCode, carbonModifiers)))
			{
				// Removing a combination that was never added counts as success.
				return true;
			}

			// This is checked after the lookup, so removing an unknown combination never installs
			// the handler.
			InitializeHotkeysHandling();
			if (hotKeyHandlingInitialized != true)
			{
				return false;
			}

			// Both entries are dropped only after Carbon confirms the unregistration. On failure
			// they stay, so the call can be repeated.
			if (hotKeyEventIDs.TryGetValue((keyCode, carbonModifiers), out var hotKeyID) && hotKeyEvents.TryGetValue(hotKeyID, out var hotKeyEvent) && UnregisterEventHotKey(hotKeyEvent.ref_) == 0)
			{
				hotKeyEventIDs.Remove((keyCode, carbonModifiers));
				hotKeyEvents.Remove(hotKeyID);
				return true;
			}
			return false;
		}

		// The Carbon event dispatcher that is in charge of global hotkeys.
		[DllImport("/System/Library/Frameworks/Carbon.framework/Carbon", CallingConvention = CallingConvention.Cdecl)]
		private static extern nint GetEventDispatcherTarget();

		[DllImport("/System/Library/Frameworks/Carbon.framework/Carbon", CallingConvention = CallingConvention.Cdecl)]
		private static extern uint GetEventParameter(nint eventRef, uint name, uint desiredType, out uint actualType, ulong bufferSize, out uint actualSize, out EventHotKeyID data);

		// InstallEventHandler: https://developer.apple.com/library/archive/documentation/Carbon/Reference/Carbon_Event_Manager_Ref/Reference/reference.html#//apple_ref/c/func/InstallEventHandler
		[DllImport("/System/Library/Frameworks/Carbon.framework/Carbon", CallingConvention = CallingConvention.Cdecl)]
		private static extern uint InstallEventHandler(nint target, HotKeyEventHandler eventHandler, ulong numTypes, uint[] list, nint userData, out nint eventHandlerRef);

		// RegisterEventHotKey: https://developer.apple.com/library/archive/documentation/Carbon/Reference/Carbon_Event_Manager_Ref/Reference/reference.html#//apple_ref/c/func/RegisterEventHotKey
		// > Discussion: You can use this function to register a system-wide hot key.
		[DllImport("/System/Library/Frameworks/Carbon.framework/Carbon", CallingConvention = CallingConvention.Cdecl)]
		private static extern uint RegisterEventHotKey(uint hotKeyCode, uint hotKeyModifiers, EventHotKeyID hotKeyID,
			nint target, uint options, out nint hotKeyRef);

		// UnregisterEventHotKey: https://developer.apple.com/library/archive/documentation/Carbon/Reference/Carbon_Event_Manager_Ref/Reference/reference.html#//apple_ref/c/func/UnregisterEventHotKey
		[DllImport("/System/Library/Frameworks/Carbon.framework/Carbon", CallingConvention = CallingConvention.Cdecl)]
		private static extern uint UnregisterEventHotKey(nint hotKey);

		// Convert an NSEventModifierMask to its equivalent CarbonModifierMask.
		private static CarbonModifierMask GetCarbonModifiersFromEventModifiers(NSEventModifierMask modifiers)
		{
			// Starts empty, so a mask with none of the mapped flags yields None (0).
			var carbonModifiers = CarbonModifierMask.None;
			foreach (var modifierPair in modifierPairs)
			{
				if (modifiers.HasFlag(modifierPair.eventMask))
				{
					carbonModifiers |= modifierPair.carbonMask;
				}
			}

			return carbonModifiers;
		}

		private static void InitializeHotkeysHandling()
		{
			if (hotKeyHandlingInitialized.HasValue)
			{
				return;
			}

			// EventTypeSpec kEventClassKeyboard, kEventHotKeyPressed
			var hotKeyEventTypes = new uint[] { 1801812322, 5 };

			// Stores true only when the status is 0.
			hotKeyHandlingInitialized = InstallEventHandler(GetEventDispatcherTarget(), hotKeyEventCallback,
				1, hotKeyEventTypes, IntPtr.Zero, out hotKeyEventHandler) == 0;
		}

		// C# delegate to Carbon API requires int.
		private static int OnHotKeyEvent(IntPtr handler, IntPtr theEvent, IntPtr userData)
		{
			// The size of EventHotKeyID: 8 bytes for its two uints.
			var bufferSize = Marshal.SizeOf(typeof(EventHotKeyID));
			if (GetEventParameter(theEvent, eventParamDirectObject, typeEventHotKeyID, out var type, (ulong)bufferSize, out _, out var id) == 0)
			{
				// An ID with no entry, such as a removed hotkey, falls through to the nonzero
				// return.
				if (hotKeyEvents.TryGetValue(id.id, out var hotKeyEvent))
				{
					// A null action still returns 0, marking the event as handled.
					hotKeyEvent.action?.Invoke();
					return 0;
				}
			}

			// Any event that is not matched returns this nonzero status instead of 0.
			return -9874;
		}

		/// <summary>
		/// Each setter compares against its own current registration, so calling this again with
		/// unchanged options leaves registrations as they are.
		/// </summary>
		public static void ReinitializeGlobalHotkeys()
		{
			SetShowAllWindowHotkey(OptionManager.Options.EnableShowAllWindowsHotkey, OptionManager.Options.ShowAllWindowsHotkeyKeyCode, OptionManager.Options.ShowAllWindowsHotkeyModifiers);
			SetShowQuickFindWindowHotkey(OptionManager.Options.EnableShowQuickFindWindowsHotkey, OptionManager.Options.ShowQuickFindWindowHotkeyKeyCode, OptionManager.Options.ShowQuickFindWindowHotkeyModifiers);
		}

		/// <summary>
		/// Returns true only when this call registered a new hotkey. Unchanged, disabled and failed
		/// cases all return false.
		/// </summary>
		private static bool SetShowQuickFindWindowHotkey(bool enabled, int keyCode, NSEventModifierMask modifiers)
		{
			// First remove the old combination when the hotkey is disabled or changed. If the
			// removal fails, the old combination stays recorded and nothing new is added.
			if (showQuickFindWindowHotkey != null && (!enabled || showQuickFindWindowHotkey.Value.Item1 != keyCode || showQuickFindWindowHotkey.Value.Item2 != modifiers))
			{
				if (!RemoveHotKeyEvent(showQuickFindWindowHotkey.Value.Item1, showQuickFindWindowHotkey.Value.Item2))
				{
					return false;
				}
				showQuickFindWindowHotkey = null;
			}

			if (enabled && (showQuickFindWindowHotkey == null || showQuickFindWindowHotkey.Value.Item1 != keyCode || showQuickFindWindowHotkey.Value.Item2 != modifiers))
			{
				// Rejects negative key codes and combinations without modifiers, so a bare key is
				// never registered here.
				if (keyCode  < 0 || modifiers == 0)
				{
					return false;
				}

				if (AddHotKeyEvent((uint)keyCode, modifiers, ShowOrHideQuickFindWindow))
				{
					// If AddHotKeyEvent fails after a removal, the field stays null and no hotkey
					// is left for this action.
					showQuickFindWindowHotkey = (Convert.ToUInt32(keyCode), modifiers);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// null means this class holds no registration for the action.
		/// </summary>
		private static (uint, NSEventModifierMask)? showAllWindowHotkey;
		private static (uint, NSEventModifierMask)? showQuickFindWindowHotkey;

		/// <summary>
		/// Follows the same rules as SetShowQuickFindWindowHotkey, applied to the show-all-windows
		/// hotkey.
		/// </summary>
		private static bool SetShowAllWindowHotkey(bool enabled, int keyCode, NSEventModifierMask modifiers)
		{
			if (showAllWindowHotkey != null && (!enabled || showAllWindowHotkey.Value.Item1 != keyCode || showAllWindowHotkey.Value.Item2 != modifiers))
			{
				if (!RemoveHotKeyEvent(showAllWindowHotkey.Value.Item1, showAllWindowHotkey.Value.Item2))
				{
					return false;
				}
				showAllWindowHotkey = null;
			}

			if (enabled && (showAllWindowHotkey == null || showAllWindowHotkey.Value.Item1 != keyCode || showAllWindowHotkey.Value.Item2 != modifiers))
			{
				if (keyCode < 0 || modifiers == 0)
				{
					return false;
				}

				if (AddHotKeyEvent((uint)keyCode, modifiers, ShowOrHideAllWindows))
				{
					showAllWindowHotkey = (Convert.ToUInt32(keyCode), modifiers);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Toggles: a hidden app is brought to the front, and a visible one is hidden.
		/// </summary>
		private static void ShowOrHideAllWindows()
		{
			if (NSApplication.SharedApplication.Hidden)
			{
				NSApplication.SharedApplication.ActivateIgnoringOtherApps(true);
			}
			else
			{
				NSApplication.SharedApplication.Hide(Foundation.NSNull.Null);
			}
		}
	}
}
