using DalroVio.Diagnostics.Logging;

namespace DalroVio.Audio.Entities.AutoTests
{
    /// <summary>
    /// Log sink used while automated tests run; IsVerbose can be switched during a run.
    /// </summary>
    public interface IAutoTestLogger
    {
        bool IsVerbose { get; set; }
        string LogPath { get; }
        /// <summary>
        /// Messages are logged at Debug level unless a type is given.
        /// </summary>
        void AddLog(string message, LogMessageType type = LogMessageType.Debug);
    }

    public enum AutoTestType
    {
        Discovery,
        /// <summary>
        /// Should Add all Entities in the CurrentProject list
        /// </summary>
        AddEntities,
        /// <summary>
        /// Should Add and show each entity in the currentproject list.
        /// </summary>
        ShowHide,
        SetEditableState,
        ReadEditableState,
        /// <summary>
        /// Removes all Selected Entities from Current Project
        /// </summary>
        RemoveEntities,
        /// <summary>
        /// Resets all Selected Entities
        /// </summary>
        ResetEntities,
        /// <summary>
        /// Set Static IP to all NetworkInterfaces in an Amplifier
        /// </summary>
        NetworkInterfacesStateManage,
        ShowHideDetails,
        SaveSettings,
        RestoreDefault,
        Restore,
        Verify,
        DisplayChannelProcessor,
        DynamicMatrixMixerTest,
        AutoTest,
        EqualizerAdvanced,
        InputOutputChange,
        ChangeUIPage
    }
    public interface ICanDoAutoTests
    {
        /// <summary>
        /// The meaning of parameter depends on testType; the return value reports the outcome to
        /// the caller.
        /// </summary>
        bool ExecuteAutoTest(AutoTestType testType, object parameter);
    }
}
