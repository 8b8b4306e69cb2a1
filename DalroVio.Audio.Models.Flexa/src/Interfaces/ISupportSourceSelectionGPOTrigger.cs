namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    public interface ISupportSourceSelectionGPOTrigger
    {
        int NumberOfGpo { get; }
    }
}
