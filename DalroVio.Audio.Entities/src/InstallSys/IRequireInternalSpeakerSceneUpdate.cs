using DalroVio.Audio.Common.InstallSys.Statuses;

namespace DalroVio.Audio.Entities.InstallSys
{
	/// <summary>
	/// IRequireInternalSpeakerSceneUpdate only needed for class SpeakerSceneAmplifierContainer,
	/// the method UpdateSpeakerSceneStatus is allowed to be called exclusively by
	/// IRequireInternalSpeakerSceneUpdate implementing members.
	/// </summary>
	public interface IRequireInternalSpeakerSceneUpdate
	{
		/// <summary>
		/// Callers should check IsValidSpeakerSceneStatus before applying a status.
		/// </summary>
		void UpdateSpeakerSceneStatus(SpeakerSceneStatus status);
		bool IsValidSpeakerSceneStatus(SpeakerSceneStatus status);
	}
}
