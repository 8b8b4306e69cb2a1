/*
 * Exposes speakerable container component wrappers as a read-only list, with the count kept as a
 * separate property.
 */
using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideWsSpeakerableContainers
{
    IReadOnlyList<SpeakerableContainerComponentWrapper> SpeakerableContainerComponents { get; }

    int SpeakerableContainerComponentsCount { get; }
}
