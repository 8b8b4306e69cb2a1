namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// The part of the K preset-locking view that applies the general lock code typed by the user
    /// (the Lock button and Enter in the code box call it).
    /// </summary>
    public partial class PresetLocking
    {
        /// <summary>
        /// Sends the typed code to the amplifier's general locker: an empty code unlocks it, any
        /// other locks it (or re-locks it with the new code). The code box is then cleared.
        /// </summary>
        private void ApplyGeneralLock()
        {
            if (DataContext is KAmplifier amplifier)
            {
                SetLockCode(amplifier.GeneralLockCode, textBoxGeneralLock.Text);
                textBoxGeneralLock.Text = string.Empty;
                SetFocus();
            }
        }
    }
}
