/*
 * Tracks lock-key state as one bit mask for a remote session. Num, Kana and Scroll Lock live in a
 * static field that UpdateStates toggles, while Caps Lock is read from the macOS modifier flags
 * each time States is read.
 */
using AppKit;
using Daldevel.RemoteDesktopManager;

namespace Daldevel.RemoteConnections
{
    public class RDPKeyboardStateManager
    {
        private const short CAPS_LOCK = 4;
        private const short KANA_LOCK = 8;
        private const short NUM_LOCK = 2;
        private const short SCROLL_LOCK = 1;

        /// <summary>
        /// Starts with only Num Lock set (value 2), and the mask is shared by every caller.
        /// </summary>
        private static short states = NUM_LOCK;

        public static short States
        {
            get
            {
                // The Caps Lock bit is rewritten on every read, so it follows the real key. For
                // example, states 2 with Caps Lock on returns 6.
                if (CapsLockEnabled)
                {
                    states |= CAPS_LOCK;
                }
                else
                {
                    states &= (short) ~CAPS_LOCK;
                }

                return states;
            }
        }

        public static void UpdateStates(VirtualKeyCode keyCode)
        {
            switch (keyCode)
            {
                case VirtualKeyCode.NUMLOCK:
                {
                    states ^= NUM_LOCK;
                    break;
                }
                    
                case VirtualKeyCode.KANA:
                {
                    states ^= KANA_LOCK;
                    break;
                }
                    
                case VirtualKeyCode.SCROLL:
                {
                    states ^= SCROLL_LOCK;
                    break;
                }
            }
        }

        public static bool CapsLockEnabled
        {
            get
            {
                return(NSEvent.CurrentModifierFlags.HasFlag(NSEventModifierMask.AlphaShiftKeyMask));
            }
        }
    }
}
