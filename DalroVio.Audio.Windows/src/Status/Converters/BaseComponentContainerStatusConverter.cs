/*
 * Base type for converters that turn a status entity into the status a destination expects.
 */
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Status.Converters;

public abstract class BaseComponentContainerStatusConverter
{
    public abstract BaseStatus Convert(AudioSystemStatusEntity entry);
}
