/*
 * Exposes wrapped component containers as a sequence and a separate count. Nothing here ties the
 * count to the length of the sequence.
 */
namespace DalroVio.Audio.Common.Interfaces
{
	using System.Collections.Generic;

	using DalroVio.Audio.Common.Wrappers;

	public interface IProvideWsSpeakerableContainers
	{
		IEnumerable<SpeakerableContainerComponentWrapper> SpeakerableContainerComponents { get; }
		int SpeakerableContainerComponentsCount { get; }
	}
}
