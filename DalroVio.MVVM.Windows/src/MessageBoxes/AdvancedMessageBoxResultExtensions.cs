namespace DalroVio.MVVM.Windows.MessageBoxes
{
    /// <summary>
    /// Results are flags, so one result can carry several values, such as an answer combined with
    /// DoNotAskMeAgain.
    /// </summary>
    public static class AdvancedMessageBoxResultExtensions
    {
        /// <summary>
        /// Returns true if the result contains the value
        /// </summary>
        /// <param name="result"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool Contains(this AdvancedMessageBoxResult result, AdvancedMessageBoxResult value)
        {
            // This is true when any bit is shared. Passing None always gives false.
            return (result & value) != AdvancedMessageBoxResult.None;
        }
    }
}
