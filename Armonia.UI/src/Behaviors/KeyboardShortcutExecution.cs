namespace Armonia.UI.Behaviors
{
    /// <summary>
    /// How often a held key chord runs the command of a <see cref="KeyboardShortcutBehavior"/> (Armonia.Workspace's rooms navigator
    /// names Once; no value is given by the sources).
    /// </summary>
    public enum KeyboardShortcutExecution
    {
        /// <summary>
        /// Once per key press: the key repeats of a held chord are ignored.
        /// </summary>
        Once
    }
}
