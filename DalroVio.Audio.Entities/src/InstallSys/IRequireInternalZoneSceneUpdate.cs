using DalroVio.Audio.Common.InstallSys.Statuses;

namespace DalroVio.Audio.Entities.InstallSys
{
	/// <summary>
	/// IRequireInternalZoneSceneUpdate only needed for classes ZoneSceneSpeakerSceneContainer and ZoneSceneZoneContainer,
	/// the methods Update{ZoneScene|SubZoneScene}Status and IsValid{ZoneScene|SubZoneScene}Status are allowed to be called exclusively by
	/// IRequireInternalZoneSceneUpdate implementing members.
	/// </summary>
	public interface IRequireInternalZoneSceneUpdate
	{
		/// <summary>
		/// Each update method has a matching IsValid check that should be called first.
		/// </summary>
		void UpdateZoneSceneStatus(ZoneSceneStatus status);
		bool IsValidZoneSceneStatus(ZoneSceneStatus status);
		/// <summary>
		/// Sub-zone statuses are handled separately from zone statuses, through their own pair of
		/// methods.
		/// </summary>
		void UpdateSubZoneSceneStatus(SubZoneSceneStatus status);
		bool IsValidSubZoneSceneStatus(SubZoneSceneStatus status);
	}
}
