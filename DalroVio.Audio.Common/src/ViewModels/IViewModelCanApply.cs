namespace DalroVio.Audio.Common.ViewModels
{
    /// <summary>
    /// Interface to support a control style of appliyng logic
    /// </summary>
    public interface IViewModelCanApply
    {
        /// <summary>
        /// States whether the value should be applied (in the case its is snap mode is necessary to
        /// request the user to move the control to the target in order to apply the new value)
        /// </summary>
        /// <returns>indicating whether the Apply action should be permitted</returns>
        bool ShouldApply();

        /// <summary>
        /// Applies the value (send the command request to the speaker)
        /// </summary>
        void Apply();
    }
}
