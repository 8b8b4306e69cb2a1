namespace DalroVio.Audio.Models.DSP4.UI
{
    /// <summary>
    /// The part of the DSP4 preset-locking view that applies the lock codes typed by the user (the
    /// Lock buttons and Enter in the code boxes call these).
    /// </summary>
    public partial class PresetLocking
    {
        /// <summary>
        /// Sends the "Lock all" code to the three lockers (source, output EQ and channel), so they
        /// all share one code, which is what the global unlock view expects. The code box is then
        /// cleared.
        /// </summary>
        private void ApplyGlobalLock()
        {
            if (DataContext is DSP4 amplifier)
            {
                string password = textBoxGlobalLock.Text;
                SetLockCode(amplifier.SourceLockCode, password);
                SetLockCode(amplifier.OutputEqLockCode, password);
                SetLockCode(amplifier.ChannelLockCode, password);
                textBoxGlobalLock.Text = string.Empty;
                SetFocus();
            }
        }

        /// <summary>
        /// Sends the typed code to the amplifier's source locker: an empty code unlocks it, any
        /// other locks it (or re-locks it with the new code). The code box is then cleared.
        /// </summary>
        private void ApplySourceLock()
        {
            if (DataContext is DSP4 amplifier)
            {
                SetLockCode(amplifier.SourceLockCode, textBoxSourceLock.Text);
                textBoxSourceLock.Text = string.Empty;
                SetFocus();
            }
        }

        /// <summary>
        /// The same for the output EQ locker.
        /// </summary>
        private void ApplyOutputEqLock()
        {
            if (DataContext is DSP4 amplifier)
            {
                SetLockCode(amplifier.OutputEqLockCode, textBoxOutputEqLock.Text);
                textBoxOutputEqLock.Text = string.Empty;
                SetFocus();
            }
        }

        /// <summary>
        /// The same for the channel locker.
        /// </summary>
        private void ApplyChannelLock()
        {
            if (DataContext is DSP4 amplifier)
            {
                SetLockCode(amplifier.ChannelLockCode, textBoxChannelLock.Text);
                textBoxChannelLock.Text = string.Empty;
                SetFocus();
            }
        }
    }
}
