using System.Runtime.InteropServices;
using System.Windows.Input;

namespace DalroVio.Windows.Input
{
    /// <summary>
    /// Keyboard helpers that read the modifier keys from the system, so they are right also while WPF does not
    /// report the keyboard (during a drag and drop, or before the window has the keyboard focus).
    /// </summary>
    public static class Keyboard
    {
        private const int VK_SHIFT = 0x10;
        private const int VK_CONTROL = 0x11;
        private const int VK_MENU = 0x12;
        private const int VK_LWIN = 0x5B;
        private const int VK_RWIN = 0x5C;

        [DllImport("user32.dll")]
        private static extern short GetKeyState(int virtualKey);

        /// <summary>
        /// The modifier keys held down now.
        /// </summary>
        public static ModifierKeys Modifiers
        {
            get
            {
                var modifiers = ModifierKeys.None;
                if (isDown(VK_CONTROL))
                    modifiers |= ModifierKeys.Control;
                if (isDown(VK_SHIFT))
                    modifiers |= ModifierKeys.Shift;
                if (isDown(VK_MENU))
                    modifiers |= ModifierKeys.Alt;
                if (isDown(VK_LWIN) || isDown(VK_RWIN))
                    modifiers |= ModifierKeys.Windows;
                return modifiers;
            }
        }

        private static bool isDown(int virtualKey)
        {
            // The high-order bit of the key state is set while the key is down.
            return (GetKeyState(virtualKey) & 0x8000) != 0;
        }
    }
}
