/*
 * Supplies fixed localization key strings through named properties, so callers refer to text by a
 * compile-time member instead of a literal. Each property is expression-bodied and returns the
 * same string literal on every read. Nothing here holds state, caches values or resolves a key to
 * text; that happens wherever the returned string is passed.
 */
using System.ComponentModel.Composition;

namespace Armonia.RemoteEntitiesList.Localization
{
	/// <summary>
	/// Being static, the keys are read as TextKeys.Name with no instance. Only the returned string
	/// reaches a resource lookup, so a property can be renamed without breaking lookups, but
	/// editing a literal changes which entry is found.
	/// </summary>
	public static class TextKeys
	{
        public static string SelfTest => "LABEL_SelfTest";

        public static string ChangeIp => "LABEL_ChangeIp";

        public static string NetworkSettings => "LABEL_NetworkSettings";

        public static string WrongSubnet => "LABEL_WrongSubnet";

        public static string WrongSubnetDescription => "LABEL_WrongSubnetDescription";

        public static string WrongSubnetDescriptionCanChange => "LABEL_WrongSubnetDescriptionCanChange";

        public static string GetReady => "LABEL_GetReady";

        public static string GetReadySubText => "LABEL_GetReadySubText";

        /// <summary>
        /// This key uses the MSG_ prefix instead of LABEL_, so the matching resource entry must
        /// carry that exact prefix.
        /// </summary>
        public static string SelfTestFaults => "MSG_SelfTestFaults";

        public static string Test => "LABEL_Test";

        public static string TestSubText => "LABEL_TestSubText";

        public static string Results => "LABEL_Results";

        public static string ResultsSubText => "LABEL_ResultsSubText";

        public static string PowerSupply => "LABEL_PowerSupply";

        public static string InputsOutputs => "LABEL_InputsOutputs";

        public static string GPIOS => "LABEL_GPIOS";

        public static string OverallProgress => "LABEL_OverallProgress";

        /// <summary>
        /// The property name ends in Text, but the key does not: TestSucceededText returns
        /// "TEXT_TestSucceeded".
        /// </summary>
        public static string TestSucceededText => "TEXT_TestSucceeded";

        public static string TestFailedText => "TEXT_TestFailed";

        public static string StartTest => "TEXT_StartTest";

        public static string StopTest => "TEXT_StopTest";

        public static string TestPreparationDescription => "TEXT_TestPreparationDescription";

        /// <summary>
        /// From here on, keys use the REMOTEENTITIES_ or ADDALL_ prefix instead of LABEL_ or TEXT_.
        /// </summary>
        public static string Discovered => "REMOTEENTITIES_Discovered";
		public static string Offline => "REMOTEENTITIES_Offline";
		public static string Discovery => "REMOTEENTITIES_Discovery";
		public static string SortIp => "REMOTEENTITIES_SortIp";
		public static string SortModelSerial => "REMOTEENTITIES_SortModelSerial";
		public static string AddAll => "REMOTEENTITIES_AddAll";
		/// <summary>
		/// This key sits in the ADDALL_ group even though the property name has no AddAll part.
		/// </summary>
		public static string ModelAndIp => "ADDALL_ByModelAndIp";
		public static string Unlink => "REMOTEENTITIES_Unlink";
		public static string Unmatch => "REMOTEENTITIES_Unmatch";
		public static string ClearAll => "REMOTEENTITIES_ClearAll";
		public static string ConnectionType => "REMOTEENTITIES_ConnectionType";
		public static string DeviceAddress => "REMOTEENTITIES_DeviceAddress";

		/// <summary>
		/// These property names drop the prefix spelling: AddAllByIP returns "ADDALL_ByIP".
		/// </summary>
		public static string AddAllByName => "ADDALL_ByName";
		public static string AddAllByIP => "ADDALL_ByIP";
		public static string AddAllByModelSerial => "ADDALL_ByModelSerial";
		public static string AddAllBySerial => "ADDALL_BySerial";
		public static string AddAllSortBy => "ADDALL_SortBy";

        public static string HasOutdated => "REMOTEENTITIES_HasOutdated";
        public static string Click => "REMOTEENTITIES_Click";
        public static string ToUpgrade => "REMOTEENTITIES_ToUpgrade";

        public static string HasIncompatibleIp => "REMOTEENTITIES_HasIncompatibleIp";
        public static string ToConfigure => "REMOTEENTITIES_ToConfigure";

        public static string AlreadyRunning => "REMOTEENTITIES_AlreadyRunning";
        public static string StopRunning => "REMOTEENTITIES_StopRunning";
		public static string StopAllFromSameSystem => "REMOTEENTITIES_StopAllFromSameSystem";
		public static string AreAlreadyRunningOutside => "REMOTEENTITIES_AreAlreadyRunningOutside";
		/// <summary>
		/// The Is and Are forms are separate keys, so each needs its own resource entry.
		/// </summary>
		public static string IsAlreadyRunningOutside => "REMOTEENTITIES_IsAlreadyRunningOutside";
		public static string IsTooOldToUpdate => "REMOTEENTITIES_IsTooOldToUpdate";
		public static string AreTooOldToUpdate => "REMOTEENTITIES_AreTooOldToUpdate";

		/// <summary>
		/// The property name and the key share the spelling "Rigth", so the resource entry must use
		/// that same spelling.
		/// </summary>
		public static string RigthClickForManage => "REMOTEENTITIES_RigthClickForManage";
	}
}
