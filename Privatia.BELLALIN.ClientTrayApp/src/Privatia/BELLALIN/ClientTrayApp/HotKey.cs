/*
 * Registers system-wide keyboard shortcuts through user32 and remembers which Action each
 * modifier-and-key combination triggers. RegisterHotKey attempts the system registration, logs
 * success or failure, then stores the mapping either way. GetActionFromCode looks up a code packed
 * the same way and returns Action.None when nothing matches.
 */
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Privatia.BELLALIN.ClientTrayApp
{
    public class HotKey
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers fsModifiers, Keys vk);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        [Flags]
        public enum KeyModifiers
        {
            None = 0,
            Alt = 1,
            Control = 2,
            Shift = 4,
            Windows = 8
        }

        /// <summary>
        /// Shared by all instances; each registration pre-increments it, so the first hotkey gets
        /// id 101.
        /// </summary>
        private static int id = 100;
        private IntPtr handle_;
        private Hashtable actionFromCode = new Hashtable();

        public HotKey(IntPtr handle)
        {
            handle_ = handle;
        }

        internal void RegisterHotKey(IntPtr handle, Action action, KeyModifiers keyModifiers, Keys key)
        {
            bool registered;
            try
            {
                registered = RegisterHotKey(handle, ++id, keyModifiers, key);
            }
            catch (EntryPointNotFoundException)
            {
                // No user32 off Windows (Mono): the hotkey counts as not registered.
                registered = false;
            }

            if (registered)
            {
                Logger.Instance.WriteLine(DebugLevelType.Info, string.Format("keyModifiers '{0}' + Key '{1}' were successfully registered", keyModifiers.ToString(), key.ToString()));
            }
            else
            {
                Logger.Instance.WriteLine(DebugLevelType.Err, string.Format("keyModifiers '{0}' + Key '{1}' were not registered", keyModifiers.ToString(), key.ToString()));
            }

            // Packs the key into the high 16 bits and the modifiers into the low ones, e.g.
            // Control (2) with Keys.F (70) gives 70*65536+2 = 4587522. Hashtable.Add throws if
            // that combination is already stored.
            actionFromCode.Add((int)keyModifiers + ((int)key) * 0x10000, action);
        }

        internal Action GetActionFromCode(int code)
        {
            if (actionFromCode.ContainsKey(code))
            {
                return (Action)actionFromCode[code];
            }
            // Unknown codes map to Action.None rather than failing.
            return Action.None;
        }
    }
}
