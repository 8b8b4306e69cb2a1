/*
 * Holds one status entity as the clipboard payload; it is set at construction and read-only
 * afterwards.
 */
using DalroVio.Audio.Entities.Status;

namespace DalroVio.Audio.Windows.Status;

public class EntityContainerClipboardData
{
    public AudioSystemStatusEntity StatusData { get;}
    
    public EntityContainerClipboardData(AudioSystemStatusEntity statusData)
    {
        StatusData = statusData;
    }
}
