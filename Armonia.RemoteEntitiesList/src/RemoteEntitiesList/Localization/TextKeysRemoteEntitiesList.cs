/*
 * Localized text keys for the remote entities list, the self test and the network settings
 * screens, each exposed as a static property. Every property calls getKey with a fixed key string,
 * which goes through BaseTextKeys.GetKey against Helper.LocalizationSource, so all keys declared
 * here come from this assembly's table. The lookup runs on each read of a property, because
 * nothing is cached in this class.
 */
namespace Armonia.RemoteEntitiesList.Localization
{
    using DalroVio.Audio.Models.Localization;
    using DalroVio.Globalization;

    /// <summary>
    /// Abstract and made only of static members, so it serves as a holder of keys rather than
    /// something to instantiate. Deriving from TextKeysAudioModels lets callers reach the inherited
    /// keys through this same type name.
    /// </summary>
    public abstract class TextKeysRemoteEntitiesList : TextKeysAudioModels
    {
        // Self Test
        public static TextKey SelfTest => getKey("LABEL_SelfTest");
        public static TextKey UnsupportedDevicesUpdater => getKey("LABEL_UnsupportedDevicesUpdater");

        public static TextKey NetworkSettings => getKey("LABEL_NetworkSettings");

        /// <summary>
        /// A title and two description variants for the wrong-subnet case; this class only names
        /// them and does not choose between them.
        /// </summary>
        public static TextKey WrongSubnet => getKey("LABEL_WrongSubnet");
        public static TextKey WrongSubnetDescription => getKey("LABEL_WrongSubnetDescription");
        public static TextKey WrongSubnetDescriptionCanChange => getKey("LABEL_WrongSubnetDescriptionCanChange");

        /// <summary>
        /// GetReady, Test and Results each pair a label key with a matching SubText key.
        /// </summary>
        public static TextKey GetReady => getKey("LABEL_GetReady");
        public static TextKey GetReadySubText => getKey("LABEL_GetReadySubText");

        public static TextKey SelfTestFaults => getKey("MSG_SelfTestFaults");

        public static TextKey Test => getKey("LABEL_Test");
        public static TextKey TestSubText => getKey("LABEL_TestSubText");

        public static TextKey Results => getKey("LABEL_Results");
        public static TextKey ResultsSubText => getKey("LABEL_ResultsSubText");

        public static TextKey PowerSupply => getKey("LABEL_PowerSupply");
        public static TextKey InputsOutputs => getKey("LABEL_InputsOutputs");
        public static TextKey GPIOS => getKey("LABEL_GPIOS");
        public static TextKey OverallProgress => getKey("LABEL_OverallProgress");
        public static TextKey TestSucceededText => getKey("TEXT_TestSucceeded");
        public static TextKey TestFailedText => getKey("TEXT_TestFailed");
        public static TextKey StartTest => getKey("TEXT_StartTest");
        public static TextKey StopTest => getKey("TEXT_StopTest");
        public static TextKey TestPreparationDescription => getKey("TEXT_TestPreparationDescription");

        /// <summary>
        /// Key prefixes differ within this group, and a property name need not match its key:
        /// ModelAndIp reads ADDALL_ByModelAndIp, not a REMOTEENTITIES_ key.
        /// </summary>
        public static TextKey Offline => getKey("REMOTEENTITIES_Offline");
        public static TextKey Discovery => getKey("REMOTEENTITIES_Discovery");
        public static TextKey SortIp => getKey("REMOTEENTITIES_SortIp");
        public static TextKey SortModelSerial => getKey("REMOTEENTITIES_SortModelSerial");
        public static TextKey AddAll => getKey("REMOTEENTITIES_AddAll");
        public static TextKey ModelAndIp => getKey("ADDALL_ByModelAndIp");
        public static TextKey Unlink => getKey("REMOTEENTITIES_Unlink");
        public static TextKey Unmatch => getKey("REMOTEENTITIES_Unmatch");
        public static TextKey ClearAll => getKey("REMOTEENTITIES_ClearAll");
        public static TextKey ConnectionType => getKey("REMOTEENTITIES_ConnectionType");
        public static TextKey DeviceAddress => getKey("REMOTEENTITIES_DeviceAddress");
        public static TextKey AddAllByModelSerial => getKey("ADDALL_ByModelSerial");
        public static TextKey AddAllBySerial => getKey("ADDALL_BySerial");
        public static TextKey HasOutdated => getKey("REMOTEENTITIES_HasOutdated");
        public static TextKey HasUnsupported => getKey("REMOTEENTITIES_HasUnsupported");

        public static TextKey Click => getKey("REMOTEENTITIES_Click");
        public static TextKey ToUpgrade => getKey("REMOTEENTITIES_ToUpgrade");
        public static TextKey HasIncompatibleIp => getKey("REMOTEENTITIES_HasIncompatibleIp");
        public static TextKey ToConfigure => getKey("REMOTEENTITIES_ToConfigure");

        /// <summary>
        /// Singular and plural wording are separate keys (IsAlreadyRunningOutside and
        /// AreAlreadyRunningOutside, IsTooOldToUpdate and AreTooOldToUpdate), so the caller must
        /// pick the one that matches its count.
        /// </summary>
        public static TextKey AlreadyRunning => getKey("REMOTEENTITIES_AlreadyRunning");
        public static TextKey AreAlreadyRunningOutside => getKey("REMOTEENTITIES_AreAlreadyRunningOutside");
        public static TextKey IsAlreadyRunningOutside => getKey("REMOTEENTITIES_IsAlreadyRunningOutside");

        public static TextKey IsTooOldToUpdate => getKey("REMOTEENTITIES_IsTooOldToUpdate");
        public static TextKey AreTooOldToUpdate => getKey("REMOTEENTITIES_AreTooOldToUpdate");
        
        /// <summary>
        /// The key string must match the table entry character for character; changing it here
        /// without changing the table breaks the lookup, while renaming the property alone does
        /// not.
        /// </summary>
        public static TextKey RigthClickForManage => getKey("REMOTEENTITIES_RigthClickForManage");


        private static TextKey getKey(string keyName)
        {
            // Passing Helper.LocalizationSource binds every key here to this assembly's table.
            return BaseTextKeys.GetKey(keyName, Helper.LocalizationSource);
        }
    }
}
